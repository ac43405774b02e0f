using System.Collections.Generic;
using TabPage = TD.SandDock.TabPage;

namespace AISDataHandler
{
    /// <summary>
    /// One subset of a bar graph: a value per caption and the axis titles.
    /// </summary>
    public class GraphInformation
    {
        public string SubsetName { get; set; }
        public double[] Values { get; set; }
        public List<string> Captions { get; } = new List<string>();
        public string XAxisLabel { get; set; }
        public string YAxisLabel { get; set; }
    }

    /// <summary>
    /// One bar graph: its subsets, its title and the tab page it is drawn on.
    /// </summary>
    public class GraphObject
    {
        public List<GraphInformation> GraphData { get; } = new List<GraphInformation>();
        public string MainTitle { get; set; }
        public TabPage ActiveTabPage { get; set; }
    }
}

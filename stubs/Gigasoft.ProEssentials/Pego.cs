// Stands in for the ProEssentials graph control (Pego): a plain control that keeps what the add-in sets
// on it (subsets, points, labels, values, colours, plot settings) and draws nothing.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gigasoft.ProEssentials.Enums;

namespace Gigasoft.ProEssentials.Enums
{
    /// <summary>
    /// How the subsets are plotted.
    /// </summary>
    public enum GraphPlottingMethod
    {
        Line,
        Bar
    }

    /// <summary>
    /// The colour scheme of the graph.
    /// </summary>
    public enum QuickStyle
    {
        None,
        LightShadow
    }
}

namespace Gigasoft.ProEssentials.Styles
{
    /// <summary>
    /// Keeps the namespace the add-in imports; nothing of it is used.
    /// </summary>
    internal static class StylesNamespace
    {
    }
}

namespace Gigasoft.ProEssentials
{
    #region Pego
    /// <summary>
    /// The graph control: its settings grouped as the add-in sets them.
    /// </summary>
    public class Pego : Control
    {
        public PeData PeData { get; } = new PeData();
        public PeString PeString { get; } = new PeString();
        public PePlot PePlot { get; } = new PePlot();
        public PeColor PeColor { get; } = new PeColor();
        public PeFunction PeFunction { get; } = new PeFunction();
    }
    #endregion

    #region Property objects
    /// <summary>
    /// Values set by index (a point, a subset, or a subset and a point); an unset one reads as the default.
    /// </summary>
    public class PeArray<T>
    {
        private readonly Dictionary<Point, T> m_aValues = new Dictionary<Point, T>();

        public T this[int i]
        {
            get { return this[0, i]; }
            set { this[0, i] = value; }
        }

        public T this[int i, int j]
        {
            get
            {
                T pValue;
                m_aValues.TryGetValue(new Point(i, j), out pValue);
                return pValue;
            }
            set { m_aValues[new Point(i, j)] = value; }
        }
    }

    /// <summary>
    /// The graph's size and its values, Yii[subset, point].
    /// </summary>
    public class PeData
    {
        public int Subsets { get; set; }
        public int Points { get; set; }
        public bool UsingYDataii { get; set; }
        public PeArray<double> Yii { get; } = new PeArray<double>();
    }

    /// <summary>
    /// The graph's titles and labels.
    /// </summary>
    public class PeString
    {
        public PeArray<string> PointLabels { get; } = new PeArray<string>();
        public PeArray<string> SubsetLabels { get; } = new PeArray<string>();
        public string XAxisLabel { get; set; }
        public string YAxisLabel { get; set; }
        public string MainTitle { get; set; }
        public string SubTitle { get; set; }
    }

    /// <summary>
    /// The plotting method and its options.
    /// </summary>
    public class PePlot
    {
        public GraphPlottingMethod Method { get; set; }
        public PePlotOption Option { get; } = new PePlotOption();
    }

    /// <summary>
    /// Bar and line options.
    /// </summary>
    public class PePlotOption
    {
        public int GradientBars { get; set; }
        public bool LineShadows { get; set; }
    }

    /// <summary>
    /// The colour settings and each subset's colour.
    /// </summary>
    public class PeColor
    {
        public bool BitmapGradientMode { get; set; }
        public QuickStyle QuickStyle { get; set; }
        public PeArray<Color> SubsetColors { get; } = new PeArray<Color>();
    }

    /// <summary>
    /// Actions on the graph.
    /// </summary>
    public class PeFunction
    {
        /// <summary>
        /// Rebuilds the image from the settings; the stand-in draws nothing, so nothing to do.
        /// </summary>
        public void ReinitializeResetImage()
        {
        }
    }
    #endregion
}

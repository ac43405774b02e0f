/*
 * Drives the AIS tools add-in through an MxApplication opened on tests/data/sample.gdb. One test
 * checks that the toolbar carries the add-in's button and tool, that a click opens a single owned
 * tools window, and which datasets each combo lists. The other draws an area of interest with the
 * area tool and checks that it is stored, drawn and then removed. Field, Click, OpenTools and Draw
 * come from AddInHost through the static import.
 */
namespace Tests.Start
{
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Geometry;
    using UIToolbox35;
    using Xunit;
    using static Tests.AddInHost;

    /// <summary>
    /// The start (job A1) and the area tool (A9) through the host stand-in on tests/data/sample.gdb: the host loads
    /// the built add-in package through the framework's entry points and passes clicks and map panel events.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Flattens a combo's items into "text index" strings, so one array checks both the dataset
        /// name and the image key chosen for its kind.
        /// </summary>
        private static string[] Items(frmAISTools pTools, string sCombo)
        {
            return Field<ImageComboBox>(pTools, sCombo).Items.Cast<ImageComboBoxItem>().Select(p => p.Text + " " + p.ImageIndex).ToArray();
        }

        private static MxApplication OpenHost()
        {
            return AddInHost.OpenHost(Path.Combine(Root, "tests/data/sample.gdb"));
        }

        [Fact]
        public void A1_HostLoadsTheButtonWhoseClickOpensTheToolsWindowWithTheMapsDatasetsByKind()
        {
            using (MxApplication pHost = OpenHost())
            {
                Assert.Equal(new[] { "AIS Data Handler", "Create Area" }, pHost.Toolbar.Items.Cast<ToolStripItem>().Select(p => p.Text));
                frmAISTools pTools = OpenTools(pHost);
                Assert.True(pTools.Visible);
                Assert.Same(pHost, pTools.Owner);
                // A second open returns the same window rather than a new one.
                Assert.Same(pTools, OpenTools(pHost));
                // imgTools keys: 0 geodatabase, 1 point, 2 line, 3 polygon, 4 empty, 5 table.
                string[] aAll = { "sample.gdb\\Broadcast_Tracks 2", "sample.gdb\\Broadcast 1", "sample.gdb\\AttributeUnits 5", "sample.gdb\\Vessel 5", "sample.gdb\\Voyage 5" };
                Assert.Equal(aAll, Items(pTools, "cmbCleanLayers"));
                Assert.Equal(aAll, Items(pTools, "cmbQueryLayers"));
                Assert.Equal(aAll, Items(pTools, "cmbStatistics"));
                // The filter, density and AOI combos list only the first two datasets, the line
                // and point feature classes; the three tables are left out.
                Assert.Equal(aAll.Take(2), Items(pTools, "cmbFilterLayer"));
                Assert.Equal(aAll.Take(2), Items(pTools, "cmbDensityInput"));
                Assert.Equal(aAll.Take(2), Items(pTools, "cmbAOILayers"));
                // Only the point dataset is offered as a voyage track.
                Assert.Equal(new[] { "sample.gdb\\Broadcast 1" }, Items(pTools, "cmbVoyageTrack"));
                // The aggregation combos list just the geodatabase itself, with key 0.
                Assert.Equal(new[] { "sample.gdb 0" }, Items(pTools, "cmbAgg1"));
                Assert.Equal(new[] { "sample.gdb 0" }, Items(pTools, "cmbAgg2"));
                pTools.Close();
            }
        }

        [Fact]
        public void A9_AreaToolDrawsTheAreaTheTimerEnablesRemoveAndRemoveClearsIt()
        {
            using (MxApplication pHost = OpenHost())
            {
                frmAISTools pTools = OpenTools(pHost);
                Click(pTools, "optUserAOI");
                Click(pTools, "cmdDraw");
                // The draw button makes the area tool the host's current tool and checks its
                // toolbar button, which is item 1 after the AIS Data Handler button.
                Assert.Equal("GarveTec_AISDataHandler_CreateArea", ((CommandItem)pHost.CurrentTool).Id);
                Assert.True(((ToolStripButton)pHost.Toolbar.Items[1]).Checked);

                // The panel shows the map's extent, x 1000..3000 and y 1000..4000: clicks at three corners, the last a double-click.
                Draw(pHost, 1000, 4000, 3000, 4000, 3000, 1000);
                // Corners (1000,4000), (3000,4000) and (3000,1000) give an envelope of x
                // 1000..3000 and y 1000..4000; the same polygon instance is kept in
                // clsStatic.g_pAnalyzePolygon and is the first graphic on the focus map.
                IPolygon pPolygon = (IPolygon)clsStatic.g_pAnalyzePolygon;
                IEnvelope e = pPolygon.Envelope;
                Assert.Equal(new double[] { 1000, 1000, 3000, 4000 }, new[] { e.XMin, e.YMin, e.XMax, e.YMax });
                IGraphicsContainer pGraphics = (IGraphicsContainer)((IMxDocument)pHost.Document).FocusMap;
                pGraphics.Reset();
                Assert.Same(pPolygon, pGraphics.Next().Geometry);

                Button btnRemoveAOI = Field<Button>(pTools, "btnRemoveAOI");
                // Remove is enabled by a timer whose ticks only run while messages are pumped, so
                // the loop calls DoEvents and waits up to 50 times 100 ms, about 5 seconds.
                for (int i = 0; i < 50 && !btnRemoveAOI.Enabled; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.True(btnRemoveAOI.Enabled);
                // Removing clears the static polygon, disables the button again and empties the
                // map's graphics, so Next returns null.
                Click(pTools, "btnRemoveAOI");
                Assert.Null(clsStatic.g_pAnalyzePolygon);
                Assert.False(btnRemoveAOI.Enabled);
                pGraphics.Reset();
                Assert.Null(pGraphics.Next());
                pTools.Close();
            }
        }
    }
}

namespace Tests.Analyze
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using Gigasoft.ProEssentials;
    using Xunit;
    using static Tests.AddInHost;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Query (A6), statistics as tables (A7) and graphs (A8) and the area of interest (A9) through the tools window on a
    /// copy of tests/data/sample.gdb: 6 broadcast points of two voyages/vessels, 2 tracks, 3 voyages and 3 vessels.
    /// </summary>
    public class AnalyzeTests
    {
        public AnalyzeTests() { Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; }

        #region Helpers
        /// <summary>
        /// Ticks the query panel's box, then the code in the dialog its Options button opens, and presses OK.
        /// </summary>
        private static void Pick(frmAISTools pTools, string sPanel, string sCode)
        {
            Panel pPanel = Field<Panel>(pTools, sPanel);
            pPanel.Controls.OfType<CheckBox>().Single().Checked = true;
            Choose(() => Raise(pPanel.Controls.OfType<Button>().Single(), "OnClick", EventArgs.Empty),
                c => c.SetItemChecked(c.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(sCode + " - ")), true));
        }

        /// <summary>
        /// Selects each dataset on the Statistics tab, ticks every option offered for it, presses Analyze and returns
        /// the results window's pages by title; no error message may appear.
        /// </summary>
        private static TabPage[] Analyze(frmAISTools pTools, params string[] aDatasets)
        {
            ComboBox cmbStatistics = Field<ComboBox>(pTools, "cmbStatistics");
            foreach (string s in aDatasets)
            {
                Select(cmbStatistics, s);
                foreach (CheckBox c in cmbStatistics.Parent.Controls.OfType<CheckBox>()) c.Checked = c.Enabled;
            }
            frmAnalyzeResults pResults = null;
            TD.SandDock.TabControl pTabs = null;
            using (Timer pTimer = new Timer { Interval = 10 })
            {
                pTimer.Tick += (o, e) =>
                {
                    pResults = pResults ?? Application.OpenForms.OfType<frmAnalyzeResults>().FirstOrDefault();
                    // Once a page shows, the pages are taken off the window, which is disposed when it closes.
                    if (pTabs == null && pResults != null && pResults.Visible && Field<TD.SandDock.TabControl>(pResults, "tabResults").SelectedTab.Visible)
                    {
                        pTabs = Field<TD.SandDock.TabControl>(pResults, "tabResults");
                        pResults.Controls.Remove(pTabs);
                    }
                };
                pTimer.Start();
                Assert.Equal("Analysis Results \n", Dialogs(() => Click(pTools, "btnAnalyze")));
            }
            Assert.NotNull(pTabs);
            return pTabs.TabPages.Cast<TabPage>().ToArray();
        }

        /// <summary>
        /// A grid's column names, then its rows: the label, then each dataset's column.
        /// </summary>
        private static string[] Rows(TabPage pPage)
        {
            DataGridView pGrid = pPage.Controls.OfType<DataGridView>().Single();
            return new[] { string.Join(" | ", pGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name)) }.Concat(pGrid.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)))).ToArray();
        }

        /// <summary>
        /// A page's bar graphs by title: each subset with its non-empty bars in point order.
        /// </summary>
        private static string[] Graphs(TabPage pPage)
        {
            Pego[] aGraphs = pPage.Controls.OfType<Pego>().ToArray();
            Assert.All(aGraphs, g => Assert.Equal(Gigasoft.ProEssentials.Enums.GraphPlottingMethod.Bar, g.PePlot.Method));
            return aGraphs.Select(g => g.PeString.MainTitle + " (" + g.PeString.XAxisLabel + ")" + string.Concat(Enumerable.Range(0, g.PeData.Subsets).Select(s =>
                " " + g.PeString.SubsetLabels[s] + ":" + string.Concat(Enumerable.Range(0, g.PeData.Points).Where(p => g.PeData.Yii[s, p] != 0)
                .Select(p => " " + g.PeString.PointLabels[p] + "=" + g.PeData.Yii[s, p].ToString("0.##"))))))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        #endregion

        [Fact]
        public void A6_ApplyQuerySetsEachListedDatasetsExpressionWhichSearchesHonourAndClearRemovesIt()
        {
            string sData = CopyData();
            using (MxApplication pHost = OpenHost(sData))
            {
                frmAISTools pTools = OpenTools(pHost);
                ComboBox cmbQueryLayers = Field<ComboBox>(pTools, "cmbQueryLayers");
                Button btnClearQuery = Field<Button>(pTools, "btnClearQuery");
                Select(cmbQueryLayers, "Broadcast");
                Pick(pTools, "pnlQueryStatus", "5");
                Select(cmbQueryLayers, "Vessel");
                Pick(pTools, "pnlQueryVesselType", "80");
                Assert.False(btnClearQuery.Enabled);

                Click(pTools, "btnQuery");
                IFeatureLayer pBroadcast = clsStatic.GetLayerFromMap(sData, "Broadcast");
                ITable pVessel = (ITable)clsStatic.GetTableFromMap(sData, "Vessel"), pVoyage = (ITable)clsStatic.GetTableFromMap(sData, "Voyage");
                Assert.Equal("Status IN (5)", ((IFeatureLayerDefinition)pBroadcast).DefinitionExpression);
                Assert.Equal("VesselType IN (80)", ((ITableDefinition)pVessel).DefinitionExpression);
                Assert.Equal(new[] { 2, 1, 3 }, new[] { ((ITable)pBroadcast).RowCount(null), pVessel.RowCount(null), pVoyage.RowCount(null) });
                Assert.True(btnClearQuery.Enabled);

                // The button follows the selected dataset's expression.
                Select(cmbQueryLayers, "Voyage");
                Assert.False(btnClearQuery.Enabled);
                Select(cmbQueryLayers, "Broadcast");
                Assert.True(btnClearQuery.Enabled);
                Click(pTools, "btnClearQuery");
                Assert.Equal("", ((IFeatureLayerDefinition)pBroadcast).DefinitionExpression);
                Assert.Equal(6, ((ITable)pBroadcast).RowCount(null));
                pTools.Close();
            }
        }

        /// <summary>
        /// The expression for each kind of dataset with country 366, status 5, cargo 80 and vessel type 80 checked, and
        /// with every list switched on but nothing checked; a search with it keeps the rows counted.
        /// </summary>
        [Theory]
        [InlineData("Broadcast", true, "((MMSI >= 366000000 AND MMSI <= 366999999)) AND Status IN (5)", 2)]
        [InlineData("Broadcast_Tracks", true, "((MMSI >= 366000000 AND MMSI <= 366999999)) AND Cargo IN (80)", 1)]
        [InlineData("Voyage", true, "((MMSI >= 366000000 AND MMSI <= 366999999)) AND Cargo IN (80)", 1)]
        [InlineData("Vessel", true, "((MMSI >= 366000000 AND MMSI <= 366999999)) AND VesselType IN (80)", 1)]
        [InlineData("Vessel", false, "", 3)]
        public void QueryExpressionPerKindOfDataset(string sDataset, bool bChecked, string sExpected, int iRows)
        {
            Func<System.Collections.Generic.List<StatusValue>, string, System.Collections.Generic.List<StatusValue>> Tick =
                (a, sCode) => a.Select(v => { v.Checked = bChecked && v.Code == sCode; return v; }).ToList();
            LayerQuery pQuery = new LayerQuery { QueryCountryCode = true, QueryBroadcastStatus = true, QueryVoyageCargo = true, QueryVesselType = true };
            pQuery.QueryCountryCodeItems = Tick(pQuery.QueryCountryCodeItems, "366");
            pQuery.QueryBroadcastStatusItems = Tick(pQuery.QueryBroadcastStatusItems, "5");
            pQuery.QueryVoyageCargoItems = Tick(pQuery.QueryVoyageCargoItems, "80");
            pQuery.QueryVesselTypeItems = Tick(pQuery.QueryVesselTypeItems, "80");
            ITable pTable = clsStatic.GetTable(clsStatic.OpenWorkspace(Path.Combine(Root, "tests/data/sample.gdb")), sDataset);
            string sQuery = pTable is IFeatureClass ? pQuery.GetQueryDefinition((IFeatureLayer)new FeatureLayerClass { FeatureClass = (IFeatureClass)pTable }) : pQuery.GetQueryDefinition(pTable);
            Assert.Equal(sExpected, sQuery);
            Assert.Equal(iRows, pTable.RowCount(new QueryFilterClass { WhereClause = sQuery }));
        }

        [Fact]
        public void A7_TabularStatisticsCountAverageWithUnitsShareByCodedValueAndSumDistance()
        {
            using (MxApplication pHost = OpenHost(CopyData()))
            {
                frmAISTools pTools = OpenTools(pHost);
                TabPage[] aPages = Analyze(pTools, "Broadcast_Tracks", "Broadcast", "Vessel", "Voyage");
                Assert.Equal(new[] { "Broadcast", "Voyage", "Vessel" }, aPages.Select(p => p.Text));
                // The points' voyages and vessels (2 of 3 each) come through BroadcastHasVoyage and BroadcastHasVessel.
                Assert.Equal(new[] { "Statistic | sample.gdb\\Broadcast", "Average Draught (1/10 Meters) | 110.00", "Average Length (Meters) | 150.00",
                    "Average SOG (Knots) | 7.00", "Average Width (Meters) | 25.00", "Cargo: Cargo | 50.00 %", "Cargo: Tanker | 50.00 %", "Position Points | 6",
                    "Status: Moored | 33.33 %", "Status: Under way using engine | 66.67 %", "VesselType: Cargo | 50.00 %", "VesselType: Tanker | 50.00 %" }, Rows(aPages[0]));
                Assert.Equal(new[] { "Statistic | sample.gdb\\Broadcast_Tracks | sample.gdb\\Voyage", "Average Draught (1/10 Meters) | 110.00 | 103.33",
                    "Cargo: Cargo | 50.00 % | 66.67 %", "Cargo: Tanker | 50.00 % | 33.33 %", "Total Distance | 3,000 | ", "Voyage Tracks | 2 | " }, Rows(aPages[1]));
                Assert.Equal(new[] { "Statistic | sample.gdb\\Vessel", "Average Length (Meters) | 120.00", "Average Width (Meters) | 20.00",
                    "VesselType: Cargo | 66.67 %", "VesselType: Tanker | 33.33 %" }, Rows(aPages[2]));
                pTools.Close();
            }
        }

        /// <summary>
        /// With all data used each layer is analysed over its own extent, and a layer's statistics follow its query:
        /// point 7 (moored) lies outside the tracks' extent, and Moored keeps points 4, 5 and 7.
        /// </summary>
        [Fact]
        public void StatisticsOfAFeatureLayerFollowItsQueryOverItsOwnExtent()
        {
            string sData = CopyData();
            File.AppendAllText(Path.Combine(sData, "Broadcast.txt"), "7\tPOINT (9000 9000)\t366000002\t2012-01-01 00:30:00\t0\t0\t0\t0\t5\t2\n");
            using (MxApplication pHost = OpenHost(sData))
            {
                frmAISTools pTools = OpenTools(pHost);
                Select(Field<ComboBox>(pTools, "cmbQueryLayers"), "Broadcast");
                Pick(pTools, "pnlQueryStatus", "5");
                Click(pTools, "btnQuery");
                TabPage[] aPages = Analyze(pTools, "Broadcast_Tracks", "Broadcast");
                Assert.Subset(Rows(aPages[0]).ToHashSet(), new[] { "Position Points | 3", "Average SOG (Knots) | 0.00", "Status: Moored | 100.00 %" }.ToHashSet());
                Assert.Contains("Voyage Tracks | 2", Rows(aPages[1]));
                pTools.Close();
            }
        }

        [Fact]
        public void A8_GraphicalStatisticsDrawBarsFromTheBinsTablesAndCodedValuesOnEachKindsPage()
        {
            using (MxApplication pHost = OpenHost(CopyData()))
            {
                frmAISTools pTools = OpenTools(pHost);
                Click(pTools, "optGraph");
                TabPage[] aPages = Analyze(pTools, "Broadcast", "Vessel");
                Assert.Equal(new[] { "Broadcast Graphs", "Vessel Graphs" }, aPages.Select(p => p.Text));
                Assert.Equal(new[] { "Cargo Type Distribution (Cargo Type Distribution) sample.gdb\\Broadcast: Tanker=50 Cargo=50",
                    "Draught (Voyage Draught (1/10 m)) sample.gdb\\Broadcast: 100-119=1 120-149=1",
                    "SOG (Speed Over Ground (knots)) sample.gdb\\Broadcast: < 1=2 5-9=1 10-14=3",
                    "Status Distribution (Status Distribution) sample.gdb\\Broadcast: Under way using engine=66.67 Moored=33.33",
                    "Vessel Lengths (Vessel Length (m)) sample.gdb\\Broadcast: 100-149=1 200-299=1",
                    "Vessel Type Distribution (Vessel Type Distribution) sample.gdb\\Broadcast: Tanker=50 Cargo=50",
                    "Vessel Widths (Vessel Width (m)) sample.gdb\\Broadcast: 20-29=1 30-39=1" }, Graphs(aPages[0]));
                Assert.Equal(new[] { "Vessel Lengths (Vessel Length (m)) sample.gdb\\Vessel: 50-99=1 100-149=1 200-299=1",
                    "Vessel Type Distribution (Vessel Type Distribution) sample.gdb\\Vessel: Tanker=33.33 Cargo=66.67",
                    "Vessel Widths (Vessel Width (m)) sample.gdb\\Vessel: 10-19=1 20-29=1 30-39=1" }, Graphs(aPages[1]));
                pTools.Close();
            }
        }

        /// <summary>
        /// A length below every LengthBins row (-5) is counted in no bar: 3 of the 4 vessels are drawn.
        /// </summary>
        [Fact]
        public void ValueOutsideEveryBinIsInNoBar()
        {
            string sData = CopyData();
            File.AppendAllText(Path.Combine(sData, "Vessel.txt"), "4\t366000004\t9000004\tWDDD\tDELTA\t80\t-5\t10\t0,0,5,5\n");
            using (MxApplication pHost = OpenHost(sData))
            {
                frmAISTools pTools = OpenTools(pHost);
                Click(pTools, "optGraph");
                Assert.Contains("Vessel Lengths (Vessel Length (m)) sample.gdb\\Vessel: 50-99=1 100-149=1 200-299=1", Graphs(Analyze(pTools, "Vessel")[0]));
                pTools.Close();
            }
        }

        /// <summary>
        /// Point 7 has no speed and its voyage 4 no cargo: the speed bars stay those of points 1-6 and the voyage
        /// without a cargo is a share of its own. Over an area without points every graph is drawn without bars.
        /// </summary>
        [Fact]
        public void GraphsLeaveOutAMissingSpeedShowAMissingCodeAndDrawEmptySubsets()
        {
            string sData = CopyData();
            File.AppendAllText(Path.Combine(sData, "Broadcast.txt"), "7\tPOINT (2000 2000)\t366000003\t2012-01-02 00:00:00\t<Null>\t0\t0\t0\t0\t4\n");
            File.AppendAllText(Path.Combine(sData, "Voyage.txt"), "4\t4\tSTOCKTON\t<Null>\t90\t2012-01-04 00:00:00\t2012-01-02 00:00:00\t2012-01-02 01:00:00\t366000003\n");
            using (MxApplication pHost = OpenHost(sData))
            {
                frmAISTools pTools = OpenTools(pHost);
                Click(pTools, "optGraph");
                string[] aGraphs = Graphs(Analyze(pTools, "Broadcast")[0]);
                Assert.Contains("SOG (Speed Over Ground (knots)) sample.gdb\\Broadcast: < 1=2 5-9=1 10-14=3", aGraphs);
                Assert.Contains("Cargo Type Distribution (Cargo Type Distribution) sample.gdb\\Broadcast: Tanker=33.33 =33.33 Cargo=33.33", aGraphs);

                EnvelopeClass pAway = new EnvelopeClass();
                pAway.PutCoords(5000, 5000, 6000, 6000);
                ((IMxDocument)pHost.Document).ActiveView.Extent = pAway;
                Click(pTools, "optMapAOI");
                Pego[] aEmpty = Analyze(pTools, "Broadcast")[0].Controls.OfType<Pego>().ToArray();
                Assert.Equal(7, aEmpty.Length);
                Assert.All(aEmpty, g => Assert.Equal(0, g.PeData.Points));
                pTools.Close();
            }
        }

        [Fact]
        public void A9_AnalysisSelectsTheFeaturesThatIntersectTheDrawnArea()
        {
            using (MxApplication pHost = OpenHost(CopyData()))
            {
                frmAISTools pTools = OpenTools(pHost);
                // A triangle on the map's top left corner holds points 4-6 (SOG 0, 0, 6; two moored) and the second track
                // (1,000 long); points 1-3 and the first track lie outside.
                Click(pTools, "optUserAOI");
                Click(pTools, "cmdDraw");
                Draw(pHost, 1000, 4000, 1000, 2500, 2000, 4000);
                TabPage[] aPages = Analyze(pTools, "Broadcast_Tracks", "Broadcast");
                Assert.Subset(Rows(aPages[0]).ToHashSet(), new[] { "Position Points | 3", "Average SOG (Knots) | 2.00", "Status: Moored | 66.67 %" }.ToHashSet());
                Assert.Subset(Rows(aPages[1]).ToHashSet(), new[] { "Voyage Tracks | 1", "Total Distance | 1,000", "Average Draught (1/10 Meters) | 120.00" }.ToHashSet());
                pTools.Close();
            }
        }

        /// <summary>
        /// With the map zoomed away from the data nothing is selected: the count is 0 and the average over the empty
        /// selection adds no row. A layer's extent takes all its features; the layer list is rebuilt on a map change.
        /// </summary>
        [Theory]
        [InlineData("optMapAOI", 0)]
        [InlineData("optLayerAOI", 6)]
        public void AreaOfInterestIsTheMapExtentOrALayersExtent(string sOption, int iPoints)
        {
            using (MxApplication pHost = OpenHost(CopyData()))
            {
                frmAISTools pTools = OpenTools(pHost);
                EnvelopeClass pZoom = new EnvelopeClass();
                pZoom.PutCoords(5000, 5000, 6000, 6000);
                ((IMxDocument)pHost.Document).ActiveView.Extent = pZoom;
                // Removing and adding back the top layer rebuilds the layer list rather than adding to it.
                IMap pMap = ((IMxDocument)pHost.Document).FocusMap;
                ILayer pTop = pMap.get_Layer(0);
                pMap.DeleteLayer(pTop);
                pMap.AddLayer(pTop);
                ComboBox cmbAOILayers = Field<ComboBox>(pTools, "cmbAOILayers");
                Assert.Equal(2, cmbAOILayers.Items.Count);
                Click(pTools, sOption);
                Select(cmbAOILayers, "Broadcast");
                string[] aRows = Rows(Analyze(pTools, "Broadcast")[0]);
                Assert.Contains("Position Points | " + iPoints, aRows);
                Assert.Equal(iPoints > 0, aRows.Contains("Average SOG (Knots) | 7.00"));
                Assert.Equal(iPoints > 0 ? 12 : 2, aRows.Length);
                pTools.Close();
            }
        }
    }
}

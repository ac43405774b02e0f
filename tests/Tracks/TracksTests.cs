namespace Tests.Tracks
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Geometry;
    using Xunit;
    using static Tests.AddInHost;

    /// <summary>
    /// Density (A10), voyage tracks (A11) and filter (A12) through the tools window, and the track rules, on copies of
    /// tests/data/tracks.gdb. Its Broadcast points lie 1000 m and 10 minutes apart: vessel 366000001 at y 0 (10 kn, a
    /// 40 minute gap after 00:20), 366000002 at y 1000 (0, 6, 8, 1, 0.5, 0 kn) and 366000003 at y 2000 (two points at
    /// 9 kn, no voyage row); Broadcast2011_Tracks is one line from (0 3000) to (2000 3000); Harbour an L-shaped area
    /// over x 0..2000, y 2000..4000 without the square x 1000..2000, y 3000..4000.
    /// </summary>
    public class TracksTests
    {
        #region Helpers
        private static string[] Layers(MxApplication pHost)
        {
            IMap pMap = ((IMxDocument)pHost.Document).FocusMap;
            return Enumerable.Range(0, pMap.LayerCount).Select(i => pMap.get_Layer(i).Name).ToArray();
        }

        private static void Set(frmAISTools pTools, string sControl, string sText)
        {
            Control p = Field<Control>(pTools, sControl);
            if (p is ComboBox) { Select((ComboBox)p, sText); }
            else if (p is CheckBox) { ((CheckBox)p).Checked = true; }
            else if (p is RadioButton) { ((RadioButton)p).Checked = true; }
            else { p.Text = sText; }
        }

        private static IGeometry Square(double x, double y, double dSize)
        {
            IPointCollection p = new PolygonClass();
            object pMissing = Type.Missing;
            foreach (double[] v in new[] { new[] { x, y }, new[] { x, y + dSize }, new[] { x + dSize, y + dSize }, new[] { x + dSize, y } })
            {
                p.AddPoint(new PointClass { X = v[0], Y = v[1] }, ref pMissing, ref pMissing);
            }
            ((IPolygon)p).Close();
            return (IGeometry)p;
        }

        /// <summary>
        /// The tracks the method makes on a fresh copy, as "MMSI: line".
        /// </summary>
        private static string[] Tracks(VoyageTrack pOptions)
        {
            pOptions.Workspace = CopyData("tracks.gdb");
            pOptions.Layername = "Broadcast";
            Assert.Equal("Broadcast_Tracks", new clsTracks().CreateTracks(pOptions).Name);
            return Rows(pOptions.Workspace, "Broadcast_Tracks").Select(r => r.Last() + ": " + r[1]).ToArray();
        }
        #endregion

        [Fact]
        public void A10_DensityToolSavesKernelPointAndLineSurfacesForEachAreaOfInterestAndNeedsACellSize()
        {
            string sGdb = CopyData("tracks.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Set(pTools, "cmbDensityInput", "Broadcast");
                Set(pTools, "txtCellSize", "0");
                Assert.Equal("AIS Density Tool Select a cell size before continuing.\n", Dialogs(() => Click(pTools, "btnDensityTool")));

                // 1000 m cells and "Meter" map units: densities per square km. The user drew x, y 0..1000; the map shows x 0..2000, y 0..1000.
                Set(pTools, "txtCellSize", "1000");
                Set(pTools, "txtUnits", "Meter");
                clsStatic.g_pAnalyzePolygon = Square(0, 0, 1000);
                IEnvelope pExtent = new EnvelopeClass();
                pExtent.PutCoords(0, 0, 2000, 1000);
                ((IMxDocument)pHost.Document).ActiveView.Extent = pExtent;
                Func<string, string, string, string, string, string[]> Density = (sType, sInput, sAOI, sRadius, sName) =>
                {
                    Set(pTools, "cboDensityType", sType);
                    Set(pTools, "txtRadius", sRadius);
                    Set(pTools, "cmbDensityInput", sInput);
                    Set(pTools, sAOI, null);
                    Set(pTools, "cmbAOILayers", "Harbour");
                    Set(pTools, "txtBaseName", sName);
                    Assert.Equal("", Dialogs(() => Click(pTools, "btnDensityTool")));
                    return File.ReadAllLines(Path.Combine(sGdb, sInput + "_" + sName + ".asc"));
                };
                Func<double, string> R = d => d.ToString("0.######", CultureInfo.InvariantCulture);
                Func<string[], string[]> Cells = a => a.Skip(6).Select(l => string.Join(" ", l.Split(' ').Select(v => R(double.Parse(v, CultureInfo.InvariantCulture))))).ToArray();

                // Kernel over all points: the cell centred at (500 1500) has four points 707 m away, each 3 (1 - 0.5)^2 / pi.
                string[] aKernel = Density("Kernel", "Broadcast", "optDefaultAOI", "1000", "Kernel");
                Assert.Equal(new[] { "ncols 5", "nrows 2", "xllcorner 0", "yllcorner 0" }, aKernel.Take(4));
                Assert.StartsWith(R(3 / Math.PI) + " ", Cells(aKernel)[0]);
                // Point density in the map extent, radius one cell: each cell has four points within 1000 m.
                string[] aPoint = Density("Simple", "Broadcast", "optMapAOI", "1", "Point");
                Assert.Equal(new[] { "ncols 2", "nrows 1" }, aPoint.Take(2));
                Assert.Equal(new[] { R(4 / Math.PI) + " " + R(4 / Math.PI) }, Cells(aPoint));
                // Line density in Harbour: three 500 m pieces of the line lie within 1000 m of each cell centre inside it.
                string[] aLine = Density("Simple", "Broadcast2011_Tracks", "optLayerAOI", "1000", "Line");
                Assert.Equal(new[] { "ncols 2", "nrows 2", "xllcorner 0", "yllcorner 2000" }, aLine.Take(4));
                Assert.Equal(new[] { R(1500 / Math.PI) + " -9999", R(1500 / Math.PI) + " " + R(1500 / Math.PI) }, Cells(aLine));
                // Kernel in the user's square: one cell, as the kernel cell above.
                Assert.Equal(new[] { R(3 / Math.PI) }, Cells(Density("Kernel", "Broadcast", "optUserAOI", "1000", "User")));

                Assert.Equal(new[] { "Broadcast_User", "Broadcast2011_Tracks_Line", "Broadcast_Point", "Broadcast_Kernel" }, Layers(pHost).Take(4));
                pTools.Close();
            }
        }

        [Fact]
        public void A11_CreateTracksBuildsTheTracksOfEachCheckedLayerAndAddsThemToTheMap()
        {
            string sGdb = CopyData("tracks.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Set(pTools, "chkVoyageTracks", null);
                Set(pTools, "txtMaxTime", "30");
                Assert.Equal(new[] { "Maximum time gap (minutes):", "End time (minutes):", "End gap (minutes):" },
                    Field<Panel>(pTools, "pnlCreateVoyageTracks").Controls.OfType<Label>().Select(l => l.Text).Where(s => s.Contains("(minutes)")));
                Assert.Equal("", Dialogs(() => Click(pTools, "btnCreateTracks")));
                Assert.Equal("Broadcast_Tracks", Layers(pHost)[0]);
                Assert.Equal(new[]
                {
                    "LINESTRING (0 0, 1000 0, 2000 0)|1|OAKLAND|70|100|2012-01-02 00:00:00|2012-01-01 00:00:00|2012-01-01 00:20:00|366000001",
                    "LINESTRING (3000 0, 4000 0)|1|OAKLAND|70|100|2012-01-02 00:00:00|2012-01-01 01:00:00|2012-01-01 01:10:00|366000001",
                    "LINESTRING (0 1000, 1000 1000, 2000 1000, 3000 1000, 4000 1000, 5000 1000)|2|RICHMOND|80|120|2012-01-03 00:00:00|2012-01-01 00:00:00|2012-01-01 00:50:00|366000002",
                    "LINESTRING (0 2000, 1000 2000)|3|<Null>|<Null>|<Null>|<Null>|2012-01-01 00:00:00|2012-01-01 00:10:00|366000003"
                }, Rows(sGdb, "Broadcast_Tracks").Select(r => string.Join("|", r.Skip(1))));
                pTools.Close();
            }
        }

        /// <summary>
        /// On a machine with a decimal comma the distance is typed as 1999,5. An output left by an earlier smoothing run
        /// stays as it was and out of the map when smoothing is refused.
        /// </summary>
        [Fact]
        public void A12_FilterThinsPointsByDistanceAndSmoothingIsRefusedWithoutTheTopLicence()
        {
            string sGdb = CopyData("tracks.gdb");
            string sEarlier = Path.Combine(sGdb, "Broadcast2011_Tracks_Filter.txt");
            CultureInfo pCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (MxApplication pHost = OpenHost(sGdb))
                {
                    frmAISTools pTools = OpenTools(pHost);
                    File.Copy(Path.Combine(sGdb, "Broadcast2011_Tracks.txt"), sEarlier);
                    Set(pTools, "cmbFilterLayer", "Broadcast");
                    Set(pTools, "chkFilterDistance", null);
                    Set(pTools, "txtFilterDist", "1999,5");
                    Set(pTools, "cmbFilterLayer", "Broadcast2011_Tracks");
                    Set(pTools, "chkSmoothLines", null);
                    Assert.Equal("AIS Data Handler 1.0 You need an ArcInfo license to access this operation.\n", Dialogs(() => Click(pTools, "btnFilter")));
                    Assert.Equal(File.ReadAllText(Path.Combine(sGdb, "Broadcast2011_Tracks.txt")), File.ReadAllText(sEarlier));
                    Assert.DoesNotContain("Broadcast2011_Tracks_Filter", Layers(pHost));

                    // Along each vessel's line every other point is 1000 m from the last one kept; the next, at 2000 m, is kept.
                    Assert.Equal("Broadcast_Filter", Layers(pHost)[0]);
                    // The refused smoothing puts its input layer back into the map.
                    Assert.Contains("Broadcast2011_Tracks", Layers(pHost));
                    Assert.Equal("1,3,5,6,8,10,12", Oids(sGdb, "Broadcast_Filter"));
                    Assert.Equal("2,4,7,9,11,13", Oids(sGdb, "Broadcast_Filter_Deleted"));
                    pTools.Close();
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = pCulture;
            }
        }

        [Fact]
        public void StandardTracksSplitAtAGapLongerThanTheMaximumAndTimeTracksAtEachMultipleOfTheInterval()
        {
            string[] aWhole = { "366000001: LINESTRING (0 0, 1000 0, 2000 0, 3000 0, 4000 0)", "366000002: LINESTRING (0 1000, 1000 1000, 2000 1000, 3000 1000, 4000 1000, 5000 1000)", "366000003: LINESTRING (0 2000, 1000 2000)" };
            string[] aSplit = { "366000001: LINESTRING (0 0, 1000 0, 2000 0)", "366000001: LINESTRING (3000 0, 4000 0)", aWhole[1], aWhole[2] };
            // the 40 minute gap splits at a maximum of 39 minutes, not at 40
            Assert.Equal(aSplit, Tracks(new VoyageTrack { TrackType = VoyageTrackType.StandardTracks, MaxTime = 39 }));
            Assert.Equal(aWhole, Tracks(new VoyageTrack { TrackType = VoyageTrackType.StandardTracks, MaxTime = 40 }));
            // 30 minutes: 00:00-00:29, 00:30-00:59, 01:00-01:29; one day holds them all
            Assert.Equal(new[] { aSplit[0], aSplit[1], "366000002: LINESTRING (0 1000, 1000 1000, 2000 1000)", "366000002: LINESTRING (3000 1000, 4000 1000, 5000 1000)", aWhole[2] },
                Tracks(new VoyageTrack { TrackType = VoyageTrackType.TimeTracks, UserTime = 30, UserUnits = 0 }));
            Assert.Equal(aWhole, Tracks(new VoyageTrack { TrackType = VoyageTrackType.TimeTracks, UserTime = 1, UserUnits = 2 }));
        }

        [Fact]
        public void PurposefulMotionStartsAtTheInitialSpeedEndsWhenStoppedOrAtAGapAndNeedsTheMinimumPositions()
        {
            // 366000001 starts at once and ends at its 40 minute gap, the two points after it are too few;
            // 366000002 starts at 6 kn and ends once below 2 kn for 10 minutes; 366000003 has two positions of three.
            Assert.Equal(new[] { "366000001: LINESTRING (0 0, 1000 0, 2000 0)", "366000002: LINESTRING (1000 1000, 2000 1000, 3000 1000, 4000 1000)" },
                Tracks(new VoyageTrack { TrackType = VoyageTrackType.MotionTracks, InitSOG = 5, EndSOG = 2, EndTime = 10, EndGap = 30, MinPositions = 3 }));
        }
    }
}

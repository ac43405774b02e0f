/*
 * Drives the tools window's Aggregate panel the way a user would, on fresh copies of the test
 * geodatabases opened in a host. Each test picks datasets pair by pair in the panel's two combo
 * columns, sets the output folder and name, presses Aggregate and compares the dialog text with
 * what it expects. It then reads the output back from its folder, where each dataset is one .txt
 * file, and compares rows with the OID dropped, because the new geodatabase numbers its rows
 * itself. The last test clicks the bar's Help and About buttons, which share the bar with the
 * panels.
 */
namespace Tests.Aggregate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using UIToolbox35;
    using UIToolbox35.OutlookBar;
    using Xunit;
    using static Tests.AddInHost;

    /// <summary>
    /// Aggregate (A13) of copies of tests/data/sample.gdb and tests/data/second.gdb (the same datasets with other
    /// records, plus Vessel_Basic whose fields differ), and help and about (A14), through the tools window's handlers.
    /// </summary>
    public class AggregateTests
    {
        #region Helpers
        /// <summary>
        /// Clicks the outlook bar's button iButton (0-4 the panels, 5 Help, 6 About), as a mouse click does.
        /// </summary>
        private static void Bar(frmAISTools pTools, int iButton)
        {
            // The click point comes from the index: x 10 and y 32 + 60 per button. Aggregate (4)
            // is hit at y 272 and About (6) at y 392, and the event goes straight to the bar's
            // OnMouseUp.
            Raise(Field<OutlookBar>(pTools, "outlookBar1"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 32 + iButton * 60, 0));
        }

        private static string[] Items(ComboBox p)
        {
            // Cast assumes every item is an ImageComboBoxItem. The texts keep list order, so the
            // expected lists in the tests depend on order, with None first.
            return p.Items.Cast<ImageComboBoxItem>().Select(i => i.Text).ToArray();
        }

        private static ImageComboBox Column(frmAISTools pTools, int iColumn, int iRow)
        {
            // m_pAggData1 and m_pAggData2 hold one combo per row for the first and second
            // geodatabase, so Column(pTools, 2, 0) is the second geodatabase's combo in the top
            // row.
            return Field<List<ImageComboBox>>(pTools, "m_pAggData" + iColumn)[iRow];
        }

        /// <summary>
        /// Opens the Aggregate panel and picks the host's two geodatabases, first sample.gdb, then second.gdb.
        /// </summary>
        private static frmAISTools OpenAggregate(MxApplication pHost)
        {
            frmAISTools pTools = OpenTools(pHost);
            Bar(pTools, 4);
            Select(Field<ImageComboBox>(pTools, "cmbAgg1"), "sample.gdb");
            Select(Field<ImageComboBox>(pTools, "cmbAgg2"), "second.gdb");
            return pTools;
        }

        /// <summary>
        /// Picks a dataset in each column of a row; a row is added below once every combo of a column holds one.
        /// </summary>
        private static void Pair(frmAISTools pTools, int iRow, string sFirst, string sSecond)
        {
            // The row's combos must already exist, so rows are paired top to bottom: row 1 appears
            // only once row 0 is filled.
            Select(Column(pTools, 1, iRow), sFirst);
            Select(Column(pTools, 2, iRow), sSecond);
        }

        /// <summary>
        /// Enters the output folder and name and presses Aggregate; returns the messages shown.
        /// </summary>
        private static string Aggregate(frmAISTools pTools, string sFolder, string sName)
        {
            Field<TextBox>(pTools, "txtDestination").Text = sFolder;
            Field<TextBox>(pTools, "txtName").Text = sName;
            // An empty result means the click raised no dialog, which is how the tests recognise a
            // run without messages.
            return Dialogs(() => Click(pTools, "cmdAggregate"));
        }

        /// <summary>
        /// The rows of a dataset without their OID, fields joined by tabs.
        /// </summary>
        private static string[] Values(string sGdb, string sName)
        {
            // Skip(1) drops the OID, which the merged geodatabase assigns afresh, so inputs and
            // output are compared by their other fields.
            return Rows(sGdb, sName).Select(r => string.Join("\t", r.Skip(1))).ToArray();
        }

        private static string[] Datasets(string sGdb)
        {
            // Ordinal sorting makes the comparison independent of the order the file system
            // returns the files in.
            return Directory.GetFiles(sGdb).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }
        #endregion

        [Fact]
        public void A13_AggregateMergesEachChosenPairIntoANewGeodatabaseWithItsUnitsTable()
        {
            string sFirst = CopyData(), sSecond = CopyData("second.gdb"), sFolder = Path.GetDirectoryName(sFirst);
            using (MxApplication pHost = OpenHost(sFirst, sSecond))
            {
                frmAISTools pTools = OpenAggregate(pHost);
                // Both lists start with None; second.gdb's list also has Vessel_Basic, whose
                // fields differ.
                Assert.Equal(new[] { "None", "AttributeUnits", "Broadcast", "Broadcast_Tracks", "Vessel", "Voyage" }, Items(Column(pTools, 1, 0)));
                Assert.Equal(new[] { "None", "AttributeUnits", "Broadcast", "Broadcast_Tracks", "Vessel", "Vessel_Basic", "Voyage" }, Items(Column(pTools, 2, 0)));
                Pair(pTools, 0, "Broadcast", "Broadcast");
                Pair(pTools, 1, "Voyage", "Voyage");
                Pair(pTools, 2, "Vessel", "Vessel");
                Pair(pTools, 3, "Broadcast_Tracks", "Broadcast_Tracks");
                // Four filled rows (0-3) leave one empty fifth row for a further pair.
                Assert.Equal(5, Field<List<ImageComboBox>>(pTools, "m_pAggData2").Count);

                Assert.Equal("", Aggregate(pTools, sFolder, "merged"));
                string sNew = Path.Combine(sFolder, "merged.gdb");
                // Without the top licence there are no domains, registration or relationship classes. Tracks go to VoyageTrack.
                Assert.Equal(new[] { "AttributeUnits.txt", "Broadcast.txt", "Vessel.txt", "Voyage.txt", "VoyageTrack.txt" }, Datasets(sNew));
                foreach (string s in new[] { "Broadcast", "Voyage", "Vessel" })
                { Assert.Equal(Values(sFirst, s).Concat(Values(sSecond, s)), Values(sNew, s)); }
                // Broadcast_Tracks from both inputs lands under the name VoyageTrack, with the
                // first input's rows ahead of the second's.
                Assert.Equal(Values(sFirst, "Broadcast_Tracks").Concat(Values(sSecond, "Broadcast_Tracks")), Values(sNew, "VoyageTrack"));
                string[] aUnits = Values(sNew, "AttributeUnits");
                // AttributeUnits was never paired but is still written: its 8 rows run from SOG in
                // Knots to Draught in 1/10 Meters.
                Assert.Equal(8, aUnits.Length);
                Assert.Equal(new[] { "SOG\tKnots", "Draught\t1/10 Meters" }, new[] { aUnits[0], aUnits[7] });
                pTools.Close();
            }
        }

        [Fact]
        public void A13_ARowWithNoneIsSkippedAndAPairWhoseFieldsDifferIsRefused()
        {
            string sFirst = CopyData(), sSecond = CopyData("second.gdb"), sFolder = Path.GetDirectoryName(sFirst);
            using (MxApplication pHost = OpenHost(sFirst, sSecond))
            {
                frmAISTools pTools = OpenAggregate(pHost);
                Pair(pTools, 0, "Broadcast", "Broadcast");
                Pair(pTools, 1, "Voyage", "Voyage");
                Pair(pTools, 2, "Vessel", "Vessel_Basic");
                // Row 0 goes back to None after both of its combos were filled, so that row is
                // skipped and the run is left with Voyage, then Vessel against Vessel_Basic.
                Select(Column(pTools, 2, 0), "None");
                Assert.Equal("AIS Data Handler 1.0 The fields for the two tables must have identical structures.\n", Aggregate(pTools, sFolder, "tables"));
                // The pair before the refused one is merged; the refusal ends the run before AttributeUnits.
                string sNew = Path.Combine(sFolder, "tables.gdb");
                Assert.Equal(new[] { "Voyage.txt" }, Datasets(sNew));
                Assert.Equal(Values(sFirst, "Voyage").Concat(Values(sSecond, "Voyage")), Values(sNew, "Voyage"));

                // Row 0 now pairs Broadcast with Broadcast_Tracks, two feature classes with
                // different fields. Because that row is checked first, nothing at all is merged
                // into features.gdb.
                Select(Column(pTools, 2, 0), "Broadcast_Tracks");
                Assert.Equal("AIS Data Handler 1.0 The fields for the two feature classes must have identical structures.\n", Aggregate(pTools, sFolder, "features"));
                // Directory.GetFiles throws on a missing folder, so this check also shows that
                // features.gdb is created before the first pair is refused.
                Assert.Empty(Datasets(Path.Combine(sFolder, "features.gdb")));
                pTools.Close();
            }
        }

        [Fact]
        public void A13_AnInvalidDirectoryOrNoGeodatabasesAreRefusedAndAnExistingOutputGeodatabaseIsLeftAsItWas()
        {
            // sExisting is a third copy, of second.gdb, that is not opened in the host; it later
            // serves as an output that already exists.
            string sFirst = CopyData(), sSecond = CopyData("second.gdb"), sExisting = CopyData("second.gdb"), sFolder = Path.GetDirectoryName(sFirst);
            using (MxApplication pHost = OpenHost(sFirst, sSecond))
            {
                frmAISTools pTools = OpenTools(pHost);
                // The folder check comes first: the message appears even though no datasets are
                // picked yet.
                Assert.Equal("AIS Data Handler 1.0 Please enter a valid directory.\n", Aggregate(pTools, Path.Combine(sFolder, "missing"), "merged"));
                // With a valid folder, the unpicked datasets are refused next; this message has no
                // product name in front of it.
                Assert.Equal(" Please select two datasets to combine.\n", Aggregate(pTools, sFolder, "merged"));
                Assert.False(Directory.Exists(Path.Combine(sFolder, "merged.gdb")));

                pTools = OpenAggregate(pHost);
                Pair(pTools, 0, "Broadcast", "Broadcast");
                string[] aBefore = Datasets(sExisting), aRows = Values(sExisting, "Broadcast");
                // Naming the output second in sExisting's folder points the run at sExisting
                // itself, as the checks on sExisting below confirm.
                string sMessages = Aggregate(pTools, Path.GetDirectoryName(sExisting), "second");
                // The existing geodatabase is opened, not created again; its datasets are not replaced.
                Assert.DoesNotContain("already exists", sMessages);
                Assert.Contains("Cannot create the dataset \"Broadcast\"", sMessages);
                Assert.Equal(aBefore, Datasets(sExisting));
                Assert.Equal(aRows, Values(sExisting, "Broadcast"));
                pTools.Close();
            }
        }

        [Fact]
        public void A14_HelpOpensOnceAtTheShowingPanelsBookmarkAndAboutOpensTheAboutBoxWithoutChangingThePanel()
        {
            using (MxApplication pHost = OpenHost(CopyData()))
            {
                frmAISTools pTools = OpenTools(pHost);
                OutlookBar pBar = Field<OutlookBar>(pTools, "outlookBar1");
                Bar(pTools, 4);
                Bar(pTools, 5);
                frmWebHelp pHelp = Application.OpenForms.OfType<frmWebHelp>().Single();
                TextBox txtHelp = Field<TextBox>(pHelp, "txtHelp");
                Assert.True(pHelp.Visible);
                // SelectionStart marks where the help window placed the caret for the panel that
                // is showing, so the text from there on begins with that panel's section.
                Assert.StartsWith("[Aggregate]", txtHelp.Text.Substring(txtHelp.SelectionStart));
                Assert.All(new[] { "Clean", "Query", "AOI", "Statistics", "Density", "Tracks", "Filter" }, s => Assert.Contains("[" + s + "]", txtHelp.Text));

                // On the Analyze panel the same window follows the selected tab.
                Bar(pTools, 2);
                // Tab 2 of tabAnalyze leads Help to the Density section, as the check below
                // expects.
                Field<TD.SandDock.TabControl>(pTools, "tabAnalyze").SelectedIndex = 2;
                Bar(pTools, 5);
                Assert.Same(pHelp, Application.OpenForms.OfType<frmWebHelp>().Single());
                Assert.StartsWith("[Density]", txtHelp.Text.Substring(txtHelp.SelectionStart));

                // About raises a dialog whose text Dialogs returns; the bar must keep Analyze
                // (button 2) selected and its panel visible.
                Assert.Equal("About   AIS Data Handler 1.0 OK\n", Dialogs(() => Bar(pTools, 6)));
                Assert.Same(pBar.Buttons[2], pBar.SelectedButton);
                Assert.True(Field<Panel>(pTools, "pnlAnalyze").Visible);

                pHelp.Close();
                // Closing the help window clears the tools window's reference to it.
                Assert.Null(Field<frmWebHelp>(pTools, "m_pWebHelp"));
                pTools.Close();
            }
        }
    }
}

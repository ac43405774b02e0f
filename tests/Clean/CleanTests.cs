/*
 * Runs the clean panel on copies of clean.gdb and checks, by OID, which rows end up in each output
 * and which in its _Deleted companion. Outputs take the input's name, an underscore and the
 * suffix, so suffix S on Broadcast gives Broadcast_S and Broadcast_S_Deleted. The dialogs raised
 * during a run come back as one string, empty when nothing was shown. Beyond the single-dataset
 * cleans, the tests cover the cascade to related datasets, a failing script, the country code
 * dialog and refusals when an output already exists.
 */
namespace Tests.Clean
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using UIToolbox35;
    using Xunit;
    using static Tests.AddInHost;

    /// <summary>
    /// The clean panel (A2-A5) through the tools window on copies of tests/data/clean.gdb: Broadcast points 1-9 of
    /// vessels 366000001 (1 kept, 2 kept, 3 duplicate of 2, 4 at 60 kn), 366000002 (5 status 12, 6 kept),
    /// 366000003 (7, 8) and 999000004 (9, no country); Vessel rows 1 kept, 2 kept after "@WBBB" and "BRAVO  ONE"
    /// are corrected, 3 (366000003) wrong IMO check digit, 4 ship type 0; Voyage rows 1-4 with VoyageID = OID.
    /// </summary>
    public class CleanTests
    {
        /// <summary>
        /// Selects the dataset in the clean panel and ticks the named check boxes, as a user does.
        /// </summary>
        private static void Options(frmAISTools pTools, string sDataset, params string[] aChecks)
        {
            // Ticked boxes stay ticked when another dataset is picked, and a run cleans every
            // dataset with a ticked option, not only the one last picked; A4 relies on this for
            // Broadcast and Vessel.
            Select(Field<ImageComboBox>(pTools, "cmbCleanLayers"), sDataset);
            foreach (string s in aChecks) Field<CheckBox>(pTools, s).Checked = true;
        }

        private static string Clean(frmAISTools pTools, string sSuffix)
        {
            // The suffix is set on every call, so a second Clean with the same suffix targets the
            // same output names.
            Field<TextBox>(pTools, "txtCleanSuffix").Text = sSuffix;
            return Dialogs(() => Click(pTools, "btnClean"));
        }

        [Fact]
        public void A2_BroadcastLayerIsCleanedIntoItsOutputAndDeletedAndTheOutputIsAddedToTheMap()
        {
            string sGdb = CopyData("clean.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Options(pTools, "Broadcast", "chkCleanCountry", "chkCleanStatus", "chkCleanSOG", "chkRemoveDup");
                // With the upper threshold at 50, point 4 at 60 kn is removed by the SOG check.
                Field<NumericTextBox>(pTools, "txtUpperThresh").Text = "50";
                Assert.Equal("", Clean(pTools, "Clean"));

                // Point 3 goes as a duplicate of 2, 4 for its speed, 5 for status 12 and 9 for
                // having no country. Points 7 and 8 stay, since no vessel check runs here.
                Assert.Equal("1,2,6,7,8", Oids(sGdb, "Broadcast_Clean"));
                Assert.Equal("3,4,5,9", Oids(sGdb, "Broadcast_Clean_Deleted"));
                // A non-null layer found by geodatabase and name shows that the output was added
                // to the map.
                Assert.NotNull(clsStatic.GetLayerFromMap(sGdb, "Broadcast_Clean"));
                pTools.Close();
            }
        }

        [Fact]
        public void A3_VesselTableIsCleanedWithCorrectionsIntoItsOutputAndDeletedAndTheOutputIsAddedToTheMap()
        {
            string sGdb = CopyData("clean.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Options(pTools, "Vessel", "chkCleanVesselIMO", "chkCleanVesselCallsign", "chkCleanVesselNames", "chkCleanVesselShipType");
                Assert.Equal("", Clean(pTools, "V"));

                Assert.Equal("1,2", Oids(sGdb, "Vessel_V"));
                // r[0] is the OID, r[3] the call sign and r[4] the name. @WBBB loses its @, and
                // the double space in BRAVO  ONE becomes one.
                Assert.Equal(new[] { "WAAA", "WBBB" }, Rows(sGdb, "Vessel_V").Select(r => r[3]));
                Assert.Equal(new[] { "ALPHA", "BRAVO ONE" }, Rows(sGdb, "Vessel_V").Select(r => r[4]));
                // Vessel 3 goes for its IMO check digit, vessel 4 for ship type 0.
                Assert.Equal("3,4", Oids(sGdb, "Vessel_V_Deleted"));
                Assert.NotNull(clsStatic.GetTableFromMap(sGdb, "Vessel_V"));
                pTools.Close();
            }
        }

        [Fact]
        public void A4_RelatedDatasetsAreCopiedUnderTheSuffixWithTheRecordsOfRemovedVesselsMovedAndNoRelationshipsWithoutTheTopLicence()
        {
            string sGdb = CopyData("clean.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Options(pTools, "Broadcast", "chkCleanStatus");
                Options(pTools, "Vessel", "chkCleanVesselIMO");
                Assert.Equal("", Clean(pTools, "S"));

                // Point 5 by its status, then 7 and 8 and voyage 3 of the removed vessel 366000003.
                Assert.Equal("1,2,3,4,6,9", Oids(sGdb, "Broadcast_S"));
                // r[2] holds the MMSI: point 5 of 366000002, then 7 and 8 of 366000003.
                Assert.Equal(new[] { "366000002", "366000003", "366000003" }, Rows(sGdb, "Broadcast_S_Deleted").Select(r => r[2]));
                Assert.Equal("1,2,4", Oids(sGdb, "Vessel_S"));
                Assert.Equal("1,2,4", Oids(sGdb, "Voyage_S"));
                // r[1] is the VoyageID; voyage 3 belongs to the removed vessel 366000003.
                Assert.Equal(new[] { "3" }, Rows(sGdb, "Voyage_S_Deleted").Select(r => r[1]));
                Assert.False(clsStatic.GetArcLicense());
                Assert.False(File.Exists(Path.Combine(sGdb, "_relationships.txt")));
                pTools.Close();
            }
        }

        [Fact]
        public void A4_AFailedCleanGoesNoFurtherAndAVoyageCleanKeepsThePointsOfTheShipsOtherVoyages()
        {
            string sGdb = CopyData("clean.gdb");
            // Voyage 5 of vessel 366000001, whose voyage 1 is kept, with its ETA a year before its start; first with the
            // ETAs stored as text, which the script can't compare.
            string sVoyage = Path.Combine(sGdb, "Voyage.txt");
            string sRows = File.ReadAllText(sVoyage) + "5\t5\tOAKLAND\t70\t10\t2011-01-01 00:00:00\t2012-01-01 00:00:00\t2012-01-01 00:20:00\t366000001\n";
            // The header gives each column a type, so replacing ETA:Date with ETA:String stores
            // the ETAs as text for the first run.
            File.WriteAllText(sVoyage, sRows.Replace("ETA:Date", "ETA:String"));
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Options(pTools, "Voyage", "chkCleanVoyageTimes");
                Field<NumericTextBox>(pTools, "txtLateThreshold").Text = "48";
                Assert.Contains("Clean_Table.py failed", Clean(pTools, "T"));
                // Only the three inputs remain: the failed run left no output and no _Deleted
                // dataset.
                Assert.Equal(3, Directory.GetFiles(sGdb).Length);

                File.WriteAllText(sVoyage, sRows);
                // Reusing suffix T works because the failed run left no output to refuse.
                Assert.Equal("", Clean(pTools, "T"));
                Assert.Equal("5", Oids(sGdb, "Voyage_T_Deleted"));
                // All nine points stay, because vessel 366000001 still has voyage 1.
                Assert.Equal("1,2,3,4,5,6,7,8,9", Oids(sGdb, "Broadcast_T"));
                Assert.Equal("", Oids(sGdb, "Broadcast_T_Deleted"));
                pTools.Close();
            }
        }

        [Fact]
        public void A5_CountryCodeDialogListsTheShippedCodesAndItsChoiceDrivesTheClean()
        {
            string sGdb = CopyData("clean.gdb");
            // The shipped codes are read from the add-in's .mdb as text: the lines after
            // [CountryCodes], skipping two, up to the first blank line.
            string[] aShipped = File.ReadAllLines(Path.Combine(Root, "001_AISDataHandler/AISDataHandler/AISDataHandler.mdb"))
                .SkipWhile(s => s != "[CountryCodes]").Skip(2).TakeWhile(s => s != "").ToArray();
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                Options(pTools, "Broadcast", "chkCleanCountry");
                int iListed = 0, iChecked = 0;
                // Choose clicks the button and passes the dialog's list to the lambda, which
                // records its counts and unchecks the United States code before the dialog closes.
                Choose(() => Click(pTools, "btnCleanCountry"), c =>
                {
                    iListed = c.Items.Count;
                    iChecked = c.CheckedItems.Count;
                    c.SetItemChecked(c.Items.IndexOf("366 - United States of America"), false);
                });

                // The dialog lists every shipped code and starts with all of them checked.
                Assert.Equal(new[] { aShipped.Length, aShipped.Length }, new[] { iListed, iChecked });
                Assert.Equal("", Clean(pTools, "Clean"));
                Assert.Equal("", Oids(sGdb, "Broadcast_Clean"));
                // Every point goes: points 1-8 belong to 366 vessels and point 9 has no country.
                Assert.Equal("1,2,3,4,5,6,7,8,9", Oids(sGdb, "Broadcast_Clean_Deleted"));
                pTools.Close();
            }
        }

        [Fact]
        public void NothingCheckedRunsNothingAndExistingOutputsAreRefusedWithTheCodesMessages()
        {
            string sGdb = CopyData("clean.gdb");
            using (MxApplication pHost = OpenHost(sGdb))
            {
                frmAISTools pTools = OpenTools(pHost);
                // With no box ticked the run shows nothing and writes nothing; the folder still
                // holds only Broadcast, Vessel and Voyage.
                Assert.Equal("", Clean(pTools, "Clean"));
                Assert.Equal(3, Directory.GetFiles(sGdb).Length);

                // Copying the inputs under the output names makes both outputs exist before the
                // run.
                File.Copy(Path.Combine(sGdb, "Broadcast.txt"), Path.Combine(sGdb, "Broadcast_Clean.txt"));
                File.Copy(Path.Combine(sGdb, "Vessel.txt"), Path.Combine(sGdb, "Vessel_Clean.txt"));
                Options(pTools, "Broadcast", "chkCleanStatus");
                Options(pTools, "Vessel", "chkCleanVesselIMO");
                // Both refusals are shown in one run, each with its own wording.
                Assert.Equal("AIS Data Handler 1.0 The output featureclass already exists. Choose another output suffix\n" +
                    "AIS Data Handler 1.0 The output table already exists. Choose another output suffix.\n", Clean(pTools, "Clean"));
                // Still five files, the three inputs and the two copies, so neither refused clean
                // wrote anything.
                Assert.Equal(5, Directory.GetFiles(sGdb).Length);
                pTools.Close();
            }
        }
    }
}

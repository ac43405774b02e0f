using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        /// <summary>
        /// Cleans each listed layer or table that has options checked into &lt;name&gt;_&lt;suffix&gt; and its _Deleted,
        /// then keeps its Broadcast, Voyage and Vessel datasets in step under the same suffix: copies of the
        /// others, the records of removed vessels moved to their _Deleted, and the relationship classes. A clean
        /// whose output was not created goes no further.
        /// </summary>
        private void btnClean_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btnClean.Enabled = false;

            try
            {
                if (m_iPreviousClean > -1)
                {
                    SavePreviousClean();
                }

                string sSuffix = txtCleanSuffix.Text;
                // Each output added to the map rebuilds m_aCleanLayers, so a copy is walked; all layers are cleaned
                // before any copies are made, so a copy never takes the name of a later layer's output.
                List<LayerClean> aCleaned = new List<LayerClean>();
                LayerClean[] aCleanLayers = m_aCleanLayers.ToArray();
                foreach (LayerClean pClean in aCleanLayers)
                {
                    if (pClean.CleanLayer(sSuffix) && clsStatic.GetTable(pClean.Workspace, pClean.Layername + "_" + sSuffix) != null)
                    {
                        aCleaned.Add(pClean);
                    }
                }

                foreach (LayerClean pClean in aCleaned)
                {
                    string sLayername = pClean.Layername;
                    string sKind;
                    if (sLayername.StartsWith("Broadcast"))
                    {
                        sKind = "Broadcast";
                    }
                    else if (sLayername.StartsWith("Voyage"))
                    {
                        sKind = "Voyage";
                    }
                    else if (sLayername.StartsWith("Vessel"))
                    {
                        sKind = "Vessel";
                    }
                    else
                    {
                        continue;
                    }

                    // The related datasets' names differ only in their Broadcast, Voyage or Vessel prefix.
                    string sBroadcast = sLayername.Replace(sKind, "Broadcast") + "_" + sSuffix;
                    string sVoyage = sLayername.Replace(sKind, "Voyage") + "_" + sSuffix;
                    string sVessel = sLayername.Replace(sKind, "Vessel") + "_" + sSuffix;

                    CreateNewDatasets(pClean.Workspace, sLayername, sSuffix);
                    if (sKind == "Vessel")
                    {
                        ReCleanFeatureClass(pClean.Workspace, sBroadcast, sVessel + "_Deleted");
                        ReCleanTable(pClean.Workspace, sVoyage, sVessel + "_Deleted");
                    }
                    CreateArcInfoItems(pClean.Workspace, sBroadcast, sVoyage, "VoyageID");
                    CreateArcInfoItems(pClean.Workspace, sBroadcast, sVessel, "MMSI");
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            finally
            {
                this.Cursor = Cursors.Default;
                btnClean.Enabled = true;
            }
        }
    }
}

using System;
using System.Collections.Generic;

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
            Run(btnClean, () =>
            {
                if (m_iPreviousClean > -1) { SavePreviousClean(); }

                string sSuffix = txtCleanSuffix.Text;
                // Each output added to the map rebuilds m_aCleanLayers, so a copy is walked; all layers are cleaned
                // before any copies are made, so a copy never takes the name of a later layer's output.
                List<LayerClean> aCleaned = new List<LayerClean>();
                foreach (LayerClean pClean in m_aCleanLayers.ToArray())
                {
                    if (pClean.CleanLayer(sSuffix) && clsStatic.GetTable(pClean.Workspace, pClean.Layername + "_" + sSuffix) != null) { aCleaned.Add(pClean); }
                }

                foreach (LayerClean pClean in aCleaned)
                {
                    string sKind = Array.Find(new[] { "Broadcast", "Voyage", "Vessel" }, pClean.Layername.StartsWith);
                    if (sKind == null) { continue; }

                    Func<string, string> Related = s => pClean.Layername.Replace(sKind, s) + "_" + sSuffix;
                    CreateNewDatasets(pClean.Workspace, pClean.Layername, sSuffix);
                    if (sKind == "Vessel")
                    {
                        ReCleanFeatureClass(pClean.Workspace, Related("Broadcast"), Related(sKind) + "_Deleted");
                        ReCleanTable(pClean.Workspace, Related("Voyage"), Related(sKind) + "_Deleted");
                    }
                    CreateArcInfoItems(pClean.Workspace, Related("Broadcast"), Related("Voyage"), "VoyageID");
                    CreateArcInfoItems(pClean.Workspace, Related("Broadcast"), Related("Vessel"), "MMSI");
                }
            });
        }
    }
}

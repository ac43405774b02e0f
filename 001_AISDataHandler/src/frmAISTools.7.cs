using System;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        #region Filter and track event handlers
        /// <summary>
        /// Filters each listed layer that has a filter option checked into &lt;name&gt;_&lt;suffix&gt; and adds it to the map.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            Run(btnFilter, () =>
            {
                if (m_iPreviousFilter > -1) { SavePreviousFilter(); }

                // Each output added to the map rebuilds m_aFilters, so a copy is walked.
                foreach (LayerFilter pFilter in m_aFilters.ToArray())
                {
                    if (pFilter.FilterDistance || pFilter.SmoothLines) { AddToMap(pFilter.FilterLayer(txtFilterSuffix.Text)); }
                }
            });
        }

        /// <summary>
        /// Builds &lt;name&gt;_Tracks for each listed broadcast layer with Create voyage tracks checked and adds it to the map.
        /// </summary>
        private void btnCreateTracks_Click(object sender, EventArgs e)
        {
            Run(btnCreateTracks, () =>
            {
                if (m_iPreviousTracks > -1) { SavePreviousTracks(); }

                foreach (VoyageTrack pTrack in m_aVoyageTracks.ToArray())
                {
                    if (pTrack.CreateTracks) { AddToMap(new clsTracks().CreateTracks(pTrack)); }
                }
            });
        }

        private void AddToMap(IFeatureLayer pLayer)
        {
            if (pLayer != null) { ArcMap.Document.AddLayer(pLayer); }
        }

        /// <summary>
        /// Runs a button's work with the wait cursor and the button disabled, reporting any error.
        /// </summary>
        private void Run(Button pButton, Action pWork)
        {
            this.Cursor = Cursors.WaitCursor;
            pButton.Enabled = false;

            try { pWork(); }
            catch (Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
            finally
            {
                this.Cursor = Cursors.Default;
                pButton.Enabled = true;
            }
        }
        #endregion
    }
}

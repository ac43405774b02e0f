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
            this.Cursor = Cursors.WaitCursor;
            btnFilter.Enabled = false;

            try
            {
                if (m_iPreviousFilter > -1)
                {
                    SavePreviousFilter();
                }

                // Each output added to the map rebuilds m_aFilters, so a copy is walked.
                LayerFilter[] aFilters = m_aFilters.ToArray();
                foreach (LayerFilter pFilter in aFilters)
                {
                    if (pFilter.FilterDistance || pFilter.SmoothLines)
                    {
                        AddToMap(pFilter.FilterLayer(txtFilterSuffix.Text));
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            finally
            {
                this.Cursor = Cursors.Default;
                btnFilter.Enabled = true;
            }
        }

        /// <summary>
        /// Builds &lt;name&gt;_Tracks for each listed broadcast layer with Create voyage tracks checked and adds it to the map.
        /// </summary>
        private void btnCreateTracks_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btnCreateTracks.Enabled = false;

            try
            {
                if (m_iPreviousTracks > -1)
                {
                    SavePreviousTracks();
                }

                VoyageTrack[] aTracks = m_aVoyageTracks.ToArray();
                foreach (VoyageTrack pTrack in aTracks)
                {
                    if (pTrack.CreateTracks)
                    {
                        clsTracks pTracks = new clsTracks();
                        AddToMap(pTracks.CreateTracks(pTrack));
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            finally
            {
                this.Cursor = Cursors.Default;
                btnCreateTracks.Enabled = true;
            }
        }

        private void AddToMap(IFeatureLayer pLayer)
        {
            if (pLayer != null)
            {
                ArcMap.Document.AddLayer(pLayer);
            }
        }
        #endregion
    }
}

/*
 * Event handlers for the AIS tools form: they store the current voyage track settings, keep the
 * radius unit list in step with the density type, pick a destination folder, clear a layer query,
 * and remove the area-of-interest polygon, whose button a timer re-enables once a polygon exists.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using System.Windows.Forms;

namespace AISDataHandler
{
	public partial class frmAISTools : frmGradient
	{
        /// <summary>
        /// Copies the track controls into the m_aVoyageTracks entry at m_iPreviousTracks, so that
        /// index must point at the entry that was shown before the controls change.
        /// </summary>
        private void SavePreviousTracks()
        {
            // save data about previous(current) voyage tracks
            VoyageTrack pVT = m_aVoyageTracks[m_iPreviousTracks];
            pVT.CreateTracks = chkVoyageTracks.Checked;
            // If none of the three options is checked, TrackType keeps its earlier value.
            if (optStandard.Checked)
            {
                pVT.TrackType = VoyageTrackType.StandardTracks;
            }
            else if (optUser.Checked)
            {
                pVT.TrackType = VoyageTrackType.TimeTracks;
            }
            else if (optPurposefulMotion.Checked)
            {
                pVT.TrackType = VoyageTrackType.MotionTracks;
            }
            pVT.MaxTime = txtMaxTime.IntValue;
            pVT.InitSOG = txtInitSOG.DecimalValue;
            pVT.EndSOG = txtEndSOG.DecimalValue;
            pVT.EndTime = txtEndTime.IntValue;
            pVT.EndGap = txtEndGap.IntValue;
            pVT.MinPositions = txtMinPos.IntValue;
            pVT.UserTime = txtUserTime.IntValue;
            pVT.UserUnits = cmbUserUnits.SelectedIndex;
            // Writing the entry back keeps the changes even if VoyageTrack is a value type.
            m_aVoyageTracks[m_iPreviousTracks] = pVT;
        }

        private void chkCleanNoStatic_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			ResizeCleaningOptions();
		}

        private void cboDensityType_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Index 0 takes "Cells" out of the radius units, and any other index puts it back at
            // the end; the IndexOf checks prevent a duplicate.
            if (cboDensityType.SelectedIndex == 0)
            {
                if (cboRadius.Items.IndexOf("Cells") >= 0)
                {
                    cboRadius.Items.Remove("Cells");
                }
            }
            else
            {
                if (cboRadius.Items.IndexOf("Cells") < 0)
                {
                    cboRadius.Items.Add("Cells");
                }
            }
            if (cboRadius.Items.Count > 0)
            {
                // Selecting the first unit again means a removed "Cells" is never left as the
                // selection.
                cboRadius.SelectedIndex = 0;
            }
        }

        private void optUser_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            txtUserTime.Enabled = optUser.Checked;
            cmbUserUnits.Enabled = optUser.Checked;
        }

        private void txtDestination_Click(System.Object sender, System.EventArgs e)
        {
            FolderBrowserDialog pFBD = new FolderBrowserDialog();
            pFBD.ShowNewFolderButton = true;
            // The dialog opens at the current path, and the text changes only when the user clicks
            // OK.
            pFBD.SelectedPath = txtDestination.Text;
            if (pFBD.ShowDialog() == DialogResult.OK)
            {
                txtDestination.Text = pFBD.SelectedPath;
            }
            pFBD.Dispose();
        }

        private void btnClearQuery_Click(System.Object sender, System.EventArgs e)
        {
            // Clear the query
            LayerQuery pLQ = m_aQueries[cmbQueryLayers.SelectedIndex];
            // A feature layer is tried first, then a table with that name. An empty definition
            // expression shows all rows again, and the query flags are reset even when neither is
            // found.
            IFeatureLayer pFL = clsStatic.GetLayerFromMap(pLQ.Workspace, pLQ.Layername);
            if (!(pFL == null))
            {
                IFeatureLayerDefinition pFLD2 = (IFeatureLayerDefinition)pFL;
                pFLD2.DefinitionExpression = "";
            }
            else
            {
                ITableDefinition pTD = (ITableDefinition)clsStatic.GetTableFromMap(pLQ.Workspace, pLQ.Layername);
                if (!(pTD == null))
                {
                    pTD.DefinitionExpression = "";
                }
            }
            pLQ.QueryBroadcastStatus = false;
            pLQ.QueryCountryCode = false;
            pLQ.QueryVesselType = false;
            pLQ.QueryVoyageCargo = false;
        }

        private void btnRemoveAOI_Click(System.Object sender, System.EventArgs e)
		{
            clsStatic.g_pAnalyzePolygon = null;
			IGraphicsContainer pGC = (IGraphicsContainer)ArcMap.Document.FocusMap;
			// Deletes every graphic element in the focus map, not only the polygon.
			pGC.DeleteAllElements();
			IActiveView pAV = ArcMap.Document.ActiveView;
			pAV.PartialRefresh(ESRI.ArcGIS.Carto.esriViewDrawPhase.esriViewAll, null, null);

            btnRemoveAOI.Enabled = false;
		}

        private void tmrPolygon_Tick(System.Object sender, System.EventArgs e)
		{
            // Polls the shared polygon; once it is set, the button is enabled and the timer stops,
            // and nothing here starts the timer again.
            if ((clsStatic.g_pAnalyzePolygon != null))
			{
				btnRemoveAOI.Enabled = true;
				tmrPolygon.Stop();
			}
		}
	}
}

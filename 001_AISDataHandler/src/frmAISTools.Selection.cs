/*
 * Handles the selection and option events of the AIS tools form, keeping a separate settings
 * record for each layer on the query, statistics, cleaning, filter and voyage-track pages. Each
 * page's layer combo indexes a parallel list (m_aQueries, m_aStatistics, m_aCleanLayers,
 * m_aFilters, m_aVoyageTracks). On a change, the handler first writes the controls back into the
 * record at the stored previous index. It then classifies the newly chosen layer by its fields,
 * shows or enables only the options that fit, loads that layer's record into the controls, and
 * finally stores the new index as the previous one. Other handlers open, close and restack option
 * panels, list geodatabase datasets in aggregation combos created at run time, pick the density
 * spatial reference, and fill the density field list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.CartographyTools;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.SpatialAnalyst;
using UIToolbox35;
using Gigasoft.ProEssentials.Enums;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        // edit a query on the contents of a layer to examine
        private void cmbQueryLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wraps the whole switch so that any failure, such as one from reading the chosen
            // layer's fields, is reported through clsStatic.ShowErrorMessage. Because
            // m_iPreviousQuery is assigned last, it only moves to the new index when every step
            // succeeded.
            try
            {
                // Saving must come before anything is loaded, because the controls still hold the
                // old layer's values. A value of -1 means no layer has been shown yet, so there is
                // nothing to keep.
                if (m_iPreviousQuery > -1)
                { SavePreviousQuery(); }

                // At most one of these flags ends up true. For a feature layer, broadcast is
                // tested before voyage; for a standalone table, voyage is tested before vessel.
                bool isBroadCast = false;
                bool isVoyage = false;
                bool isVoyageTable = false;
                bool isVessel = false;

                //update the query layer
                LayerQuery thisQuery = m_aQueries[cmbQueryLayers.SelectedIndex];

                // Starts disabled so that it stays off when the name matches neither a map layer
                // nor a table. CheckLayerQuery turns it back on only for a non-empty definition
                // expression.
                btnClearQuery.Enabled = false;
                // The map is searched for a feature layer first. Only when none is found is the
                // same workspace and name looked up as a standalone table.
                IFeatureLayer fLayer = clsStatic.GetLayerFromMap(thisQuery.Workspace, thisQuery.Layername);

                if (fLayer != null)
                {
                    if (clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields()))
                    { isBroadCast = true; }
                    else if (clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetVoyageFields()))
                    { isVoyage = true; }
                    // Runs only for a layer that was found, so the clear button reflects that
                    // layer's own where clause.
                    CheckLayerQuery(fLayer);
                }
                else
                {
                    ITable tLayer = (ITable)clsStatic.GetTableFromMap(thisQuery.Workspace, thisQuery.Layername);
                    if (tLayer != null)
                    {
                        if (clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVoyageFields()))
                        { isVoyageTable = true; }
                        else if (clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVesselFields()))
                        { isVessel = true; }
                        // The table is cast to ITableDefinition to reach its definition expression
                        // for the table overload of CheckLayerQuery.
                        ITableDefinition pTableDef = (ITableDefinition)tLayer;
                        CheckLayerQuery(pTableDef);
                    }
                }

                // based on the type of data that we're working with, show or hide the apporpriate code fields/
                pnlQueryStatus.Visible = isBroadCast;
                // A voyage feature layer and a voyage table both use the cargo panel. All three
                // panels are set before ResizeQueryOptions, so the resize sees their final
                // visibility.
                pnlQueryCargo.Visible = (isVoyageTable || isVoyage);
                pnlQueryVesselType.Visible = isVessel;
                ResizeQueryOptions();

                //MMSI
                chkQueryCountry.Checked = thisQuery.QueryCountryCode;
                // DisplayOptionsLabel returns true when any item is checked, so the label shows
                // only when no item is checked or the list is empty. For items [false, true] it
                // returns true and the label is hidden.
                lblQueryCountry.Visible = !DisplayOptionsLabel(thisQuery.QueryCountryCodeItems);

                // Broadcast Status Codes
                chkQueryStatus.Checked = thisQuery.QueryBroadcastStatus;
                lblQueryStatus.Visible = !DisplayOptionsLabel(thisQuery.QueryBroadcastStatusItems);

                //Cargo
                chkQueryCargo.Checked = thisQuery.QueryVoyageCargo;
                lblQueryCargo.Visible = !DisplayOptionsLabel(thisQuery.QueryVoyageCargoItems);

                // Vessel Type
                chkQueryVesselType.Checked = thisQuery.QueryVesselType;
                lblQueryVessel.Visible = !DisplayOptionsLabel(thisQuery.QueryVesselTypeItems);

                m_iPreviousQuery = cmbQueryLayers.SelectedIndex;
            }
            catch (Exception ex)
            { clsStatic.ShowErrorMessage(ex.ToString()); }
        }

        // show that we have a where clause on the layer
        private void CheckLayerQuery(IFeatureLayer pFL)
        {
            // The layer is cast to IFeatureLayerDefinition to read its definition expression,
            // which is the where clause ArcMap applies to the layer's features.
            IFeatureLayerDefinition pDef = (IFeatureLayerDefinition)pFL;
            if (pDef != null)
            { btnClearQuery.Enabled = (pDef.DefinitionExpression != ""); }
        }

        /// <summary>
        /// Applies the same rule to a standalone table: the clear button is enabled only when the
        /// table's definition expression is not the empty string.
        /// </summary>
        private void CheckLayerQuery(ITableDefinition pTableDef)
        {
            if (pTableDef != null)
            { btnClearQuery.Enabled = (pTableDef.DefinitionExpression != ""); }
        }

        // Determine if the query panel should be shown with a count in the title bar 
        // Value checked returns true - we show the count, otherwise we hide it.
        private bool DisplayOptionsLabel(List<StatusValue> aValues)
        {
            // we want to check if any are true
            bool showCount = false;
            // The loop ends at the first checked item, so for [false, true, false] it returns true
            // after two items. An empty list gives false.
            foreach (StatusValue item in aValues)
            {
                if (item.Checked)
                { showCount = true; break; }
            }
            return showCount;
        }

        // Save the values selected in the previous query
        private void SavePreviousQuery()
        {
            // Only the four enable checkboxes are copied back. The item lists are not touched
            // here.
            LayerQuery thisQuery = m_aQueries[m_iPreviousQuery];

            thisQuery.QueryBroadcastStatus = chkQueryStatus.Checked;
            thisQuery.QueryVoyageCargo = chkQueryCargo.Checked;
            thisQuery.QueryVesselType = chkQueryVesselType.Checked;
            thisQuery.QueryCountryCode = chkQueryCountry.Checked;
            // The record is assigned back into m_aQueries by index, so the change is held by the
            // list itself and not only by the local copy.
            m_aQueries[m_iPreviousQuery] = thisQuery;
        }

        // Define the search area
        private void cmdDraw_Click(object sender, EventArgs e)
        {
            try
            {
                // The command is looked up by its UID string among the ArcMap command bars and
                // made the current tool, so the next map clicks go to that area tool. tmrPolygon
                // is started only after the tool is set.
                ESRI.ArcGIS.esriSystem.UID uid = new ESRI.ArcGIS.esriSystem.UIDClass();
                uid.Value = "GarveTec_AISDataHandler_CreateArea"; 
                ESRI.ArcGIS.Framework.ICommandItem cmd = ArcMap.Application.Document.CommandBars.Find(uid, false, false);
                ArcMap.Application.CurrentTool = cmd;
                tmrPolygon.Start();
            }
            catch (Exception ex)
            { clsStatic.ShowErrorMessage(ex.ToString()); }
        }

        // Make the draw button enabled if the user would like to use the AOI drawing tool
        private void optUserAOI_CheckedChanged(object sender, EventArgs e)
        { cmdDraw.Enabled = optUserAOI.Checked; }

        // Define the spatial reference of the density surface
        private void txtSR_Click(object sender, EventArgs e)
        {
            // Allow the user to choose the output projection 
            ISpatialReferenceDialog pSR = new SpatialReferenceDialogClass();
            // The dialog returns null when cancelled, so the stored reference and the text box
            // are updated only for a chosen reference.
            ISpatialReference pChosenSR = pSR.DoModalCreate(false, false, false, 0);

            if (pChosenSR != null)
            {
                m_pDensitySR = pChosenSR;
                SetTextSRName(txtSR, m_pDensitySR);
            }
        }

        // Take the Spatial Reference and update the text box
        private void SetTextSRName(TextBox pTextSR, ISpatialReference pDensitySR)
        {
            // Both text boxes become read-only, so the name and units are changed only by picking
            // a new reference through txtSR_Click.
            pTextSR.Text = pDensitySR.Name;
            pTextSR.ReadOnly = true;

            // A geoprocessing spatial-reference object is used only to read the linear unit name
            // of the chosen reference, which then fills txtUnits.
            IGpSpRefObject pSRObject = new GpSpRefObjectClass();
            pSRObject.SpatialReference = pDensitySR;
            txtUnits.Text = pSRObject.LinearUnitName;
            txtUnits.ReadOnly = true;
            // Each unit name is added to the radius units only once. Picking several references
            // that share a linear unit therefore leaves a single entry.
            if (!cboRadius.Items.Contains(pSRObject.LinearUnitName))
            { cboRadius.Items.Add(pSRObject.LinearUnitName); }
        }

        // Selected a tracks or broadcast layer from the map as density input. 
        private void cmbDensityInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index, as when the combo has no selection, would fail as a list index, so
            // nothing is listed.
            if (cmbDensityInput.SelectedIndex < 0) { return; }
            // m_aDensityLayers runs parallel to the combo's items, so the same index selects the
            // stored layer record.
            ListFields(m_aDensityLayers[cmbDensityInput.SelectedIndex], cmbDensityField);
        }

        // Get the fields from this table
        private void ListFields(LayerDensity selectedLayer, ComboBox cmbDestination)
        {
            // Index 0 is always "None", so field names start at index 1 and a stored field that is
            // not found falls back to "None".
            cmbDestination.Items.Clear();
            cmbDestination.Items.Add("None");

            // The layer found by workspace and name is used through its ITable interface to read
            // the field list.
            ITable pTable = (ITable)clsStatic.GetLayerFromMap(selectedLayer.Workspace, selectedLayer.Layername);
            IFields pFields = pTable.Fields;
            for (int iFieldIdx = 0; iFieldIdx < pFields.FieldCount; iFieldIdx++)
            {
                cmbDestination.Items.Add(pFields.get_Field(iFieldIdx).Name);
                // The item count minus one is the index of the name just added. For fields
                // OBJECTID, Shape, SOG with stored field SOG, the items are None, OBJECTID, Shape,
                // SOG, and index 3 is selected.
                if (pFields.get_Field(iFieldIdx).Name == selectedLayer.DensityField) { cmbDestination.SelectedIndex = cmbDestination.Items.Count - 1; }
            }
            // When no name matched the stored field, "None" is selected.
            if (cmbDestination.SelectedIndex < 0) { cmbDestination.SelectedIndex = 0; }
        }

        // Make the layer combo editable if the user elects 
        private void optLayerAOI_CheckedChanged(object sender, EventArgs e)
        { cmbAOILayers.Enabled = optLayerAOI.Checked; }

        private void cmbDensityField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the chosen field name into the record of the current density layer and stores
            // the record back at the same index.
            LayerDensity selectedLayer = m_aDensityLayers[cmbDensityInput.SelectedIndex];
            selectedLayer.DensityField = cmbDensityField.Text;
            m_aDensityLayers[cmbDensityInput.SelectedIndex] = selectedLayer;
        }

        /// <summary>
        /// Rebuilds the first column of aggregation combos for the geodatabase chosen in cmbAgg1.
        /// Every existing combo is removed, then one new combo listing that geodatabase's datasets
        /// is placed at the top of the column.
        /// </summary>
        private void cmbAgg1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // remove all controls
            for (int idx = m_pAggData1.Count - 1; idx >= 0; idx--)
            {
                ImageComboBox thisCombo = m_pAggData1[idx];
                thisCombo.SelectedIndexChanged -= new EventHandler(newCombo_SelectedIndexChanged);
                pnlAggTables.Controls.Remove(thisCombo);
                thisCombo.Dispose();
                m_pAggData1.RemoveAt(idx);
            }

            // With no geodatabase chosen, the column stays empty.
            if (cmbAgg1.SelectedIndex < 0) { return; }

            // add the new control
            ImageComboBox pLayerCombo = new ImageComboBox();
            pLayerCombo.ImageList = imgTools;
            pLayerCombo.DrawMode = DrawMode.OwnerDrawFixed;
            pLayerCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            pLayerCombo.FormattingEnabled = true;
            pLayerCombo.SelectedIndexChanged += new EventHandler(newCombo_SelectedIndexChanged);
            // The Tag carries the column's own list, which lets the shared
            // newCombo_SelectedIndexChanged handler add further combos to the right column.
            pLayerCombo.Tag = m_pAggData1;
            // m_aGDBNames is indexed in step with cmbAgg1's items.
            AddWorkspaceToCombo(m_aGDBNames[cmbAgg1.SelectedIndex], pLayerCombo);
            pnlAggTables.Controls.Add(pLayerCombo);
            pLayerCombo.Size = new System.Drawing.Size(142, 21);
            // Rows are 27 pixels apart below a top margin of 6. The list was just emptied, so this
            // first combo sits at y = 6 in the left column at x = 6.
            pLayerCombo.Location = new System.Drawing.Point(6, 6 + m_pAggData1.Count * 27);
            m_pAggData1.Add(pLayerCombo);
            
        }

        /// <summary>
        /// Shared by every aggregation combo created at run time. It appends one more combo to the
        /// sender's column once every combo in that column names a dataset.
        /// </summary>
        private void newCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboBox thisCombo = (ImageComboBox)sender;
            List<ImageComboBox> aCombo = (List<ImageComboBox>)thisCombo.Tag;

            // Check that a non "none" value is selected for each.
            foreach (ImageComboBox aItem in aCombo)
            {
                // Index 0 is "None" and -1 is no selection, so any such combo stops the handler
                // here. A new combo starts with no selection, so a column never gains a second
                // unfilled combo.
                if (aItem.SelectedIndex <= 0) { return; }
            }

            // add the new control
            ImageComboBox pLayerCombo = new ImageComboBox();
            pLayerCombo.ImageList = imgTools;
            pLayerCombo.DrawMode = DrawMode.OwnerDrawFixed;
            pLayerCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            pLayerCombo.FormattingEnabled = true;
            pLayerCombo.SelectedIndexChanged += new EventHandler(newCombo_SelectedIndexChanged);
            // The new combo shares the column's list through Tag and takes the same dataset items
            // as the sender, without reopening the workspace.
            pLayerCombo.Tag = thisCombo.Tag;
            foreach (ImageComboBoxItem pItem in thisCombo.Items)
            { pLayerCombo.Items.Add(pItem); }
            
            pnlAggTables.Controls.Add(pLayerCombo);
            pLayerCombo.Size = new System.Drawing.Size(142, 21);
            // Keeps the sender's x position and goes one row below the last combo. With two combos
            // already in the column, the new one lands at y = 6 + 2 × 27 = 60.
            pLayerCombo.Location = new System.Drawing.Point(thisCombo.Location.X, 6 + aCombo.Count * 27);
            aCombo.Add(pLayerCombo);
        }

        /// <summary>
        /// Performs the same rebuild as cmbAgg1_SelectedIndexChanged for the second column, which
        /// sits at x = 158 and uses m_pAggData2.
        /// </summary>
        private void cmbAgg2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // remove all controls
            for (int idx = m_pAggData2.Count - 1; idx >= 0; idx--)
            {
                ImageComboBox thisCombo = m_pAggData2[idx];
                thisCombo.SelectedIndexChanged -= new EventHandler(newCombo_SelectedIndexChanged);
                pnlAggTables.Controls.Remove(thisCombo);
                thisCombo.Dispose();
                m_pAggData2.RemoveAt(idx);
            }

            if (cmbAgg2.SelectedIndex < 0) { return; }

            // add the new control
            ImageComboBox pLayerCombo = new ImageComboBox();
            pLayerCombo.ImageList = imgTools;
            pLayerCombo.DrawMode = DrawMode.OwnerDrawFixed;
            pLayerCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            pLayerCombo.FormattingEnabled = true;
            pLayerCombo.SelectedIndexChanged += new EventHandler(newCombo_SelectedIndexChanged);
            pLayerCombo.Tag = m_pAggData2;
            AddWorkspaceToCombo(m_aGDBNames[cmbAgg2.SelectedIndex], pLayerCombo);
            pnlAggTables.Controls.Add(pLayerCombo);
            pLayerCombo.Size = new System.Drawing.Size(142, 21);
            pLayerCombo.Location = new System.Drawing.Point(158, 6 + m_pAggData2.Count * 27);
            m_pAggData2.Add(pLayerCombo);
        }

        // Add the feature classes and tables from the selected geodatabase to the combos
        private void AddWorkspaceToCombo(string sWorkspace, System.Windows.Forms.ComboBox thisCombo)
        {
            // "None" goes first so that index 0 means no dataset, which
            // newCombo_SelectedIndexChanged relies on.
            thisCombo.Items.Add(new ImageComboBoxItem("None"));
            IWorkspace pWS = clsStatic.OpenWorkspace(sWorkspace);
            if (pWS != null)
            {
                // Dataset names of every type are enumerated, but only feature classes and tables
                // receive an image index.
                IEnumDatasetName pEDSN = pWS.get_DatasetNames(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTAny);
                IDatasetName pDSN = pEDSN.Next();
                while (pDSN != null)
                {
                    int image = -1;

                    // get the geometry type
                    switch (pDSN.Type)
                    {
                        case esriDatasetType.esriDTFeatureClass:
                            image = imgTools.Images.IndexOfKey(m_cFeatureClassEmpty);
                            break;

                        case esriDatasetType.esriDTTable:
                            image = imgTools.Images.IndexOfKey(m_cTable);
                            break;
                    }

                    // An image index of -1 means the dataset is neither a feature class nor a
                    // table, or its key is missing from imgTools, and that dataset is skipped.
                    if (image >= 0)
                    { thisCombo.Items.Add(new ImageComboBoxItem(pDSN.Name, image)); }
                    pDSN = pEDSN.Next();
                }
            }
        }

        // Check that all fields are present in each table
        private bool ValidateFields(ITable pTable1, ITable pTable2)
        {
            // Starts false, so every early return and any caught exception report the tables as
            // not matching.
            bool valid = false;
            try
            {
                if (pTable1.Fields.FieldCount != pTable2.Fields.FieldCount) { return valid; }

                // Names are compared position by position with case-sensitive string comparison.
                // [OBJECTID, Shape, MMSI] against [OBJECTID, MMSI, Shape] therefore gives false
                // even though both hold the same names.
                for (int idx = 0; idx < pTable1.Fields.FieldCount; idx++)
                {
                    if (pTable1.Fields.get_Field(idx).Name != pTable2.Fields.get_Field(idx).Name) { return valid; }
                }
                valid = true; 
            }
            catch (Exception ex)
            { clsStatic.ShowErrorMessage(ex.ToString()); }

            return valid;
        }

        /// <summary>
        /// Switches the statistics page to another layer. It saves the old layer's choices,
        /// classifies the new layer, enables only the statistics its fields support, then loads its
        /// stored choices.
        /// </summary>
        private void cmbStatistics_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_iPreviousStats > -1)
            { SavePreviousStats(); }

            // Unlike the query page, these flags are tested independently, so a feature layer
            // carrying both field sets counts as both broadcast and voyage.
            bool isBroadCast = false;
            bool isVoyage = false;
            bool isVoyageTable = false;
            bool isVessel = false;

            //update the statistics layer
            LayerStatistics selectedLayer = m_aStatistics[cmbStatistics.SelectedIndex];

            IFeatureLayer fLayer = clsStatic.GetLayerFromMap(selectedLayer.Workspace, selectedLayer.Layername);
            if (fLayer != null)
            {
                isBroadCast = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields());
                isVoyage = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetVoyageFields());
            }
            else
            {
                ITable tLayer = (ITable)clsStatic.GetTableFromMap(selectedLayer.Workspace, selectedLayer.Layername);
                if (tLayer != null)
                {
                    isVoyageTable = clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVoyageFields());
                    isVessel = clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVesselFields());
                }
            }

            // Point counts need broadcast data and tabular output. Voyage-track counts and
            // distance sums need a voyage feature layer and tabular output. Draught and cargo fit
            // voyage or broadcast data; length, width and type fit vessel or broadcast data.
            EnableCheckbox(chkCountPoints, isBroadCast && optTabular.Checked);
            EnableCheckbox(chkAvgSpeed, isBroadCast);
            EnableCheckbox(chkListStatus, isBroadCast);
            EnableCheckbox(chkAvgDraught, isVoyage || isVoyageTable || isBroadCast);
            EnableCheckbox(chkListCargo, isVoyage || isVoyageTable || isBroadCast);
            EnableCheckbox(chkAvgLength, isVessel || isBroadCast);
            EnableCheckbox(chkAvgWidth, isVessel || isBroadCast);
            EnableCheckbox(chkListType, isVessel || isBroadCast);
            EnableCheckbox(chkCountVoyageTrack, isVoyage && optTabular.Checked);
            EnableCheckbox(chkSumDistance, isVoyage && optTabular.Checked);
            EnableCheckbox(chkSumTransitTime, isBroadCast || isVoyageTable);

            // Stored values are loaded after the enable state is set, whether or not each checkbox
            // ended up enabled.
            chkAvgDraught.Checked = selectedLayer.AverageDraught;
            chkAvgLength.Checked = selectedLayer.AverageLength;
            chkAvgSpeed.Checked = selectedLayer.AverageSpeed;
            chkAvgWidth.Checked = selectedLayer.AverageWidth;
            chkCountPoints.Checked = selectedLayer.CountPositionPoints;
            chkCountVoyageTrack.Checked = selectedLayer.CountVoyageTracks;
            chkListCargo.Checked = selectedLayer.ListCargo;
            chkListStatus.Checked = selectedLayer.ListStatus;
            chkListType.Checked = selectedLayer.ListType;
            chkSumDistance.Checked = selectedLayer.SumDistance;
            chkSumTransitTime.Checked = selectedLayer.SumTransitTime;

            m_iPreviousStats = cmbStatistics.SelectedIndex;
        }

        private void SavePreviousStats()
        {
            // All eleven statistics checkboxes are copied back, and the record is written into
            // m_aStatistics at the previous index. A new statistic must be added both here and in
            // the loading handler to survive a layer switch.
            LayerStatistics thisStats = m_aStatistics[m_iPreviousStats];

            thisStats.AverageDraught = chkAvgDraught.Checked;
            thisStats.AverageLength = chkAvgLength.Checked;
            thisStats.AverageSpeed = chkAvgSpeed.Checked;
            thisStats.AverageWidth = chkAvgWidth.Checked;
            thisStats.CountPositionPoints = chkCountPoints.Checked;
            thisStats.CountVoyageTracks = chkCountVoyageTrack.Checked;
            thisStats.ListCargo = chkListCargo.Checked;
            thisStats.ListStatus = chkListStatus.Checked;
            thisStats.ListType = chkListType.Checked;
            thisStats.SumDistance = chkSumDistance.Checked;
            thisStats.SumTransitTime = chkSumTransitTime.Checked;

            m_aStatistics[m_iPreviousStats] = thisStats;
        }

        private void cmbCleanLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the same save-then-load order as the other pages. A value of -1 means no
                // cleaning layer has been shown yet.
                if (m_iPreviousClean > -1)
                { SavePreviousClean(); }

                // if we're displaying data or not
                bool isBroadCast = false;
                bool isVoyage = false;
                bool isVoyageTable = false;
                bool isVessel = false;

                //update the cleaning layer
                LayerClean selectedLayer = m_aCleanLayers[cmbCleanLayers.SelectedIndex];
                IFeatureLayer fLayer = clsStatic.GetLayerFromMap(selectedLayer.Workspace, selectedLayer.Layername);
                if (fLayer != null)
                {
                    // The broadcast and voyage tests are independent here, as on the statistics
                    // page.
                    isBroadCast = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields());
                    isVoyage = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetVoyageFields());
                }
                else
                {
                    ITable tLayer = (ITable)clsStatic.GetTableFromMap(selectedLayer.Workspace, selectedLayer.Layername);
                    if (tLayer != null)
                    {
                        isVoyageTable = clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVoyageFields());
                        isVessel = clsStatic.IsLayerType(tLayer.Fields, clsStatic.GetVesselFields());
                    }
                }

                // based on the type of data that we're working with, show or hide the apporpriate code fields/
                pnlCleanStatus.Visible = isBroadCast;
                pnlCleanSOG.Visible = isBroadCast;
                pnlCleanNumReports.Visible = isBroadCast;
                pnlRemoveDup.Visible = isBroadCast;
                pnlCleanNoStatic.Visible = isBroadCast;
                // The base-station distance panel is hidden for every layer type, although its
                // values are still loaded and saved.
                pnlBaseDist.Visible = false;

                pnlCleanVoyageTimes.Visible = isVoyage || isVoyageTable;
                pnlCleanCargo.Visible = isVoyage || isVoyageTable;

                pnlCleanVesselName.Visible = isVessel;
                pnlCleanVesselIMO.Visible = isVessel;
                pnlCleanVesselCallsign.Visible = isVessel;
                pnlCleanVesselShiptype.Visible = isVessel;
                pnlCleanVesselDimensions.Visible = isVessel;
                pnlVesselInconsistent.Visible = isVessel;

                // Resizing follows the visibility changes, so the layout is computed from the new
                // set of visible panels.
                ResizeCleaningOptions();

                chkCleanCountry.Checked = selectedLayer.CleanMMSI;
                chkCleanStatus.Checked = selectedLayer.CleanStatus;
                chkCleanSOG.Checked = selectedLayer.CleanSOG;
                // The SOG thresholds, report count and maximum distance use the IntValue of their
                // numeric boxes, while the base position's longitude and latitude use
                // DecimalValue.
                txtLowerThresh.IntValue = selectedLayer.CleanSOGLower;
                txtUpperThresh.IntValue = selectedLayer.CleanSOGUpper;
                chkCleanNumberReports.Checked = selectedLayer.CleanNumReports;
                txtMinReports.IntValue = selectedLayer.NumReports;
                chkCleanBaseStationDistance.Checked = selectedLayer.CleanBaseDistance;
                chkRemoveDup.Checked = selectedLayer.RemoveDuplicates;
                txtMaxDistance.IntValue = selectedLayer.MaxDistance;
                txtLongitude.DecimalValue = selectedLayer.MaxDistanceLongitude;
                txtLatitude.DecimalValue = selectedLayer.MaxDistanceLatitude;
                chkCleanVoyageTimes.Checked = selectedLayer.CleanETA;
                txtEarlyThreshold.IntValue = selectedLayer.ETAEarlyThreshold;
                txtLateThreshold.IntValue = selectedLayer.ETALateThreshold;
                chkCleanCargo.Checked = selectedLayer.CleanCargo;
                chkCargoNotAvailable.Checked = selectedLayer.CargoRemoveNAValues;
                chkCargoFutureUse.Checked = selectedLayer.CargoRemoveFutureValues;
                chkCargoRegional.Checked = selectedLayer.CargoRemoveRegionalValues;
                chkCargoNoAddInfo.Checked = selectedLayer.CargoRemoveNoAdditionalInfo;
                chkCleanVesselNames.Checked = selectedLayer.CleanName;
                chkNameCleanEmpty.Checked = selectedLayer.NameRemoveEmptyStrings;
                chkNameManySpaces.Checked = selectedLayer.NameRemoveMultiSpace;
                chkNameSpecialChar.Checked = selectedLayer.NameRemoveSpecialChar;
                chkNameUserChar.Checked = selectedLayer.NameRemoveUserChar;
                // The user-defined characters are kept in the record as plain text.
                txtUserChar.Text = selectedLayer.UserChar;
                chkCleanVesselIMO.Checked = selectedLayer.CleanIMO;
                chkCleanVesselCallsign.Checked = selectedLayer.CleanCallsign;
                chkCallsignFirstChar.Checked = selectedLayer.RemoveLeadingSpecialChar;
                chkCallsignAnyChar.Checked = selectedLayer.RemoveAnySpecialChar;
                chkCallsignSpace.Checked = selectedLayer.RemoveSpaces;
                chkCallsignBlanks.Checked = selectedLayer.RemoveBlanks;
                chkCleanVesselShipType.Checked = selectedLayer.CleanShiptype;
                chkShipNotAvailable.Checked = selectedLayer.ShipRemoveNAValues;
                chkShipFutureUse.Checked = selectedLayer.ShipRemoveFutureValues;
                chkShipRegionalUse.Checked = selectedLayer.ShipRemoveRegionalValues;
                chkCleanVesselDims.Checked = selectedLayer.CleanDimensions;
                txtMinWidth.IntValue = selectedLayer.MinWidth;
                txtMaxWidth.IntValue = selectedLayer.MaxWidth;
                txtMinLength.IntValue = selectedLayer.MinLength;
                txtMaxLength.IntValue = selectedLayer.MaxLength;
                chkCleanInconsistent.Checked = selectedLayer.RemoveInconsistentEntries;
                chkCleanNoStatic.Checked = selectedLayer.RemoveNoStaticRecords;
                // Reached only when every value has loaded. An exception leaves the previous index
                // unchanged, so the next switch saves the controls into the old record again.
                m_iPreviousClean = cmbCleanLayers.SelectedIndex;
            }
            catch (Exception ex)
            { clsStatic.ShowErrorMessage(ex.ToString()); }
        }

        private void SavePreviousClean()
        {
            // Every cleaning control loaded in cmbCleanLayers_SelectedIndexChanged is copied back
            // here. A new option must be added to both methods to survive a layer switch.
            LayerClean thisClean = m_aCleanLayers[m_iPreviousClean];

            thisClean.CleanMMSI = chkCleanCountry.Checked;
            thisClean.CleanStatus = chkCleanStatus.Checked;
            thisClean.CleanSOG = chkCleanSOG.Checked;
            thisClean.CleanSOGLower = txtLowerThresh.IntValue;
            thisClean.CleanSOGUpper = txtUpperThresh.IntValue;
            thisClean.CleanNumReports = chkCleanNumberReports.Checked;
            thisClean.NumReports = txtMinReports.IntValue;
            thisClean.CleanBaseDistance = chkCleanBaseStationDistance.Checked;
            thisClean.RemoveDuplicates = chkRemoveDup.Checked;
            thisClean.MaxDistance = txtMaxDistance.IntValue;
            thisClean.MaxDistanceLongitude = txtLongitude.DecimalValue;
            thisClean.MaxDistanceLatitude = txtLatitude.DecimalValue;
            thisClean.CleanETA = chkCleanVoyageTimes.Checked;
            thisClean.ETAEarlyThreshold = txtEarlyThreshold.IntValue;
            thisClean.ETALateThreshold = txtLateThreshold.IntValue;
            thisClean.CleanCargo = chkCleanCargo.Checked;
            thisClean.CargoRemoveNAValues = chkCargoNotAvailable.Checked;
            thisClean.CargoRemoveFutureValues = chkCargoFutureUse.Checked;
            thisClean.CargoRemoveRegionalValues = chkCargoRegional.Checked;
            thisClean.CargoRemoveNoAdditionalInfo = chkCargoNoAddInfo.Checked;
            thisClean.CleanName = chkCleanVesselNames.Checked;
            thisClean.NameRemoveEmptyStrings = chkNameCleanEmpty.Checked;
            thisClean.NameRemoveMultiSpace = chkNameManySpaces.Checked;
            thisClean.NameRemoveSpecialChar = chkNameSpecialChar.Checked;
            thisClean.NameRemoveUserChar = chkNameUserChar.Checked;
            thisClean.UserChar =txtUserChar.Text;
            thisClean.CleanIMO = chkCleanVesselIMO.Checked;
            thisClean.CleanCallsign = chkCleanVesselCallsign.Checked;
            thisClean.RemoveLeadingSpecialChar = chkCallsignFirstChar.Checked;
            thisClean.RemoveAnySpecialChar = chkCallsignAnyChar.Checked;
            thisClean.RemoveSpaces = chkCallsignSpace.Checked;
            thisClean.RemoveBlanks = chkCallsignBlanks.Checked;
            thisClean.CleanShiptype = chkCleanVesselShipType.Checked;
            thisClean.ShipRemoveNAValues = chkShipNotAvailable.Checked;
            thisClean.ShipRemoveFutureValues = chkShipFutureUse.Checked;
            thisClean.ShipRemoveRegionalValues = chkShipRegionalUse.Checked;
            thisClean.CleanDimensions = chkCleanVesselDims.Checked;
            thisClean.MinWidth = txtMinWidth.IntValue;
            thisClean.MaxWidth = txtMaxWidth.IntValue;
            thisClean.MinLength = txtMinLength.IntValue;
            thisClean.MaxLength = txtMaxLength.IntValue;
            thisClean.RemoveInconsistentEntries = chkCleanInconsistent.Checked;
            thisClean.RemoveNoStaticRecords = chkCleanNoStatic.Checked;

            m_aCleanLayers[m_iPreviousClean] = thisClean;
        }

        private void SavePreviousFilter()
        {
            // update and store the saved settings
            LayerFilter thisFilter = m_aFilters[m_iPreviousFilter];
            
            thisFilter.FilterDistance = chkFilterDistance.Checked;
            thisFilter.MaximumDistance = txtFilterDist.DecimalValue;
            thisFilter.SmoothLines = chkSmoothLines.Checked;
            // Choices are stored as keyword strings, not booleans. An unchecked PAEK option stores
            // Bézier interpolation, an unchecked endpoint box stores NO_FIXED, and an unchecked
            // error box stores NO_CHECK.
            thisFilter.Algorithm = optPaek.Checked ? "PAEK" : "BEZIER_INTERPOLATION";
            thisFilter.Tolerance = txtTolerance.IntValue;
            thisFilter.EndpointOption = chkEndpoint.Checked ? "FIXED_CLOSED_ENDPOINT" : "NO_FIXED";
            thisFilter.ErrorOption = chkFlagErrors.Checked ? "FLAG_ERRORS" : "NO_CHECK";

            m_aFilters[m_iPreviousFilter] = thisFilter;
        }

        // update the filter options
        private void cmbFilterLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A value of -1 means no filter layer has been shown yet. The other pages test > -1,
            // which is the same condition.
            if (m_iPreviousFilter >= 0)
            { SavePreviousFilter(); }

            bool isBroadCast = false;
            bool isVoyage = false;

            LayerFilter thisFilter = m_aFilters[cmbFilterLayer.SelectedIndex];

            // Only feature layers are classified here. A standalone table leaves both flags false
            // and both filter options disabled.
            IFeatureLayer fLayer = clsStatic.GetLayerFromMap(thisFilter.Workspace, thisFilter.Layername);
            if (fLayer != null)
            {
                isBroadCast = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields());
                isVoyage = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetVoyageFields());
            }

            EnableCheckbox(chkFilterDistance, isBroadCast);
            EnableCheckbox(chkSmoothLines, isVoyage);

            ResizeFilterOptions();

            chkFilterDistance.Checked = thisFilter.FilterDistance;
            txtFilterDist.DecimalValue = thisFilter.MaximumDistance;
            chkSmoothLines.Checked = thisFilter.SmoothLines;
            // The stored strings are matched exactly as SavePreviousFilter wrote them. Any
            // algorithm other than "PAEK" loads as Bézier with a tolerance of 0.
            if (thisFilter.Algorithm == "PAEK") 
            {
                optPaek.Checked = true;
                txtTolerance.IntValue = thisFilter.Tolerance;
            }
            else 
            { 
                optBezier.Checked = true;
                txtTolerance.IntValue = 0;
            }
            chkEndpoint.Checked = thisFilter.EndpointOption == "FIXED_CLOSED_ENDPOINT";
            chkFlagErrors.Checked = thisFilter.ErrorOption == "FLAG_ERRORS";

            m_iPreviousFilter = cmbFilterLayer.SelectedIndex;
        }

        private void chkFilterDistance_CheckedChanged(object sender, EventArgs e)
        {
            // The panel opens to 47 pixels when distance filtering is on and shrinks to
            // m_cClosedHeight otherwise. The smooth panel is then moved to sit just under it.
            pnlFilterDistance.Height = chkFilterDistance.Checked ? 47 : m_cClosedHeight;
            ResizeFilterOptions();
            RefreshFilterPanels();
        }

        private void RefreshFilterPanels()
        {
            // Invalidate queues a repaint of both panels so their drawn contents follow the new
            // sizes and positions.
            pnlFilterDistance.Invalidate();
            pnlSmooth.Invalidate();
        }

        // Update the output to only reflect statistics
        private void optGraph_CheckedChanged(object sender, EventArgs e)
        {
            // Graph output relabels the three measures as distributions and disables both count
            // options, which are offered only for tabular output.
            chkAvgLength.Text = "Vessel Length Dist.";
            chkAvgWidth.Text = "Vessel Width Dist.";
            chkAvgDraught.Text = "Vessel Draught Dist.";
            EnableCheckbox(chkCountPoints, false);
            EnableCheckbox(chkCountVoyageTrack, false);
        }

        private void optTabular_CheckedChanged(object sender, EventArgs e)
        {
            //you can only count position reports for a broadcast layer, otherwise you can count the number
            //of voyage entries
            bool isBroadCast = false;
            bool isVoyage = false;
            // Reclassifies the selected statistics layer because the count options depend on its
            // type. Only a feature layer is examined, so a table leaves both counts disabled.
            LayerStatistics thisStats = m_aStatistics[cmbStatistics.SelectedIndex];
            IFeatureLayer fLayer = clsStatic.GetLayerFromMap(thisStats.Workspace, thisStats.Layername);
            if (fLayer != null)
            {
                isVoyage = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetVoyageFields());
                isBroadCast = clsStatic.IsLayerType(fLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields());
            }

            // Restores the labels that optGraph_CheckedChanged replaced.
            chkAvgLength.Text = "Average Vessel Length";
            chkAvgWidth.Text = "Average Vessel Width";
            chkAvgDraught.Text = "Average Vessel Draught";
            EnableCheckbox(chkCountPoints, isBroadCast);
            EnableCheckbox(chkCountVoyageTrack, isVoyage);
        }

        // open or close the smooth panel based on if the user has selected to smooth the lines
        private void chkSmoothLines_CheckedChanged(object sender, EventArgs e)
        {
            // The smooth panel opens to 120 pixels or closes to m_cClosedHeight.
            // ResizeFilterOptions then restacks and repaints the panels.
            pnlSmooth.Height = chkSmoothLines.Checked ? 120 : m_cClosedHeight;
            ResizeFilterOptions();
        }

        // resize the panels based on the shrinking/expanding panel
        private void ResizeFilterOptions()
        {
            // Places the smooth panel one pixel below the distance panel. With the distance panel
            // at Top 10 and open at 47 pixels, the smooth panel moves to 58.
            pnlSmooth.Top = pnlFilterDistance.Top + pnlFilterDistance.Height + 1;
            RefreshFilterPanels();
        }

        private void optPaek_CheckedChanged(object sender, EventArgs e)
        {
            // The tolerance box applies only to PAEK. It is reset to 0 whenever PAEK is not
            // selected, matching the 0 loaded for Bézier.
            txtTolerance.Enabled = optPaek.Checked;
            if (!txtTolerance.Enabled) { txtTolerance.IntValue = 0; }
        }

        private void optStandard_CheckedChanged(object sender, EventArgs e)
        {
            // Only enable the text box if the standard voyage track method is chosen
            txtMaxTime.Enabled = optStandard.Checked;
        }

        private void chkCleanInconsistent_CheckedChanged(object sender, EventArgs e)
        {
            // The cleaning layout is recalculated whenever this option is toggled.
            ResizeCleaningOptions();
        }

        private void chkVoyageTracks_CheckedChanged(object sender, EventArgs e)
        {
            // The open height of 240 shows the track options; the closed state uses the shared
            // m_cClosedHeight.
            pnlCreateVoyageTracks.Height = chkVoyageTracks.Checked ? 240 : m_cClosedHeight;
            pnlCreateVoyageTracks.Invalidate();
        }

        private void optPurposefulMotion_CheckedChanged(object sender, EventArgs e)
        {
            // The five purposeful-motion parameters are editable only while that track method is
            // chosen.
            txtInitSOG.Enabled = optPurposefulMotion.Checked;
            txtEndSOG.Enabled = optPurposefulMotion.Checked;
            txtEndTime.Enabled = optPurposefulMotion.Checked;
            txtEndGap.Enabled = optPurposefulMotion.Checked;
            txtMinPos.Enabled = optPurposefulMotion.Checked;
        }

        private void cmbVoyageTrack_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the same save-then-load order as the other pages. A value of -1 means no track
            // record has been shown yet.
            if (m_iPreviousTracks > -1)
            { SavePreviousTracks(); }

            VoyageTrack selectedTrack = m_aVoyageTracks[cmbVoyageTrack.SelectedIndex];
            chkVoyageTracks.Checked = selectedTrack.CreateTracks;
            // Checking one radio button selects the track method. A TrackType outside the three
            // cases leaves the current radio choice as it is.
            switch (selectedTrack.TrackType)
            {
                case VoyageTrackType.StandardTracks:
                    optStandard.Checked = true;
                    break;
                case VoyageTrackType.TimeTracks:
                    optUser.Checked = true;
                    break;
                case VoyageTrackType.MotionTracks:
                    optPurposefulMotion.Checked = true;
                    break;
            }
            txtMaxTime.IntValue = selectedTrack.MaxTime;
            txtInitSOG.DecimalValue = selectedTrack.InitSOG;
            txtEndSOG.DecimalValue = selectedTrack.EndSOG;
            txtEndTime.IntValue = selectedTrack.EndTime;
            txtEndGap.IntValue = selectedTrack.EndGap;
            txtMinPos.IntValue = selectedTrack.MinPositions;
            txtUserTime.IntValue = selectedTrack.UserTime;
            // UserUnits is used directly as a combo index, so it must be -1 or a valid item index;
            // otherwise the assignment throws.
            cmbUserUnits.SelectedIndex = selectedTrack.UserUnits;

            m_iPreviousTracks = cmbVoyageTrack.SelectedIndex;
        }
    }
}

/*
 * Event handlers for a partial ArcMap add-in form. The query tab turns each LayerQuery in
 * m_aQueries into a definition expression on the matching map layer or table. Option checkboxes
 * expand or collapse their panels and re-lay them out. The analyze and density tabs take
 * parameters from form controls and an area-of-interest choice, then hand them to clsAnalyze or
 * clsDensity. The aggregate tab merges paired datasets from two file geodatabases into a new one
 * using the Append geoprocessing tool. The outlook bar swaps panels using m_iPreviousItem, and
 * m_pWebHelp holds a single help window that is reused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.SpatialAnalyst;
using ESRI.ArcGIS.esriSystem;

using Gigasoft.ProEssentials;

using TD.SandDock;

using UIToolbox35;
using UIToolbox35.OutlookBar;

namespace AISDataHandler
{
	#region Form Class
    public partial class frmAISTools : frmGradient
    {
      	#region Query tab event handlers
      	/// <summary>
      	/// Shows a wait cursor and disables the button while it runs; the finally block restores
      	/// both and refreshes the map even if an exception was caught.
      	/// </summary>
      	private void btnQuery_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btnQuery.Enabled = false;

            try
            {
                // SavePreviousQuery runs only when m_iPreviousQuery is above -1, and it runs
                // before any expression is built from m_aQueries.
                if (m_iPreviousQuery > -1) { SavePreviousQuery(); }

                IFeatureLayer pFL;
                IStandaloneTable pTable;

                // Every entry in m_aQueries is applied, not only the selected one. If a
                // workspace/name pair matches both a feature layer and a standalone table, both
                // receive an expression.
                foreach (LayerQuery q in m_aQueries)
                {

                    pFL = clsStatic.GetLayerFromMap(q.Workspace, q.Layername);
                    if (pFL != null)
                    {
                        QueryFeatureClass(q, pFL);
                    }

                    pTable = clsStatic.GetTableFromMap(q.Workspace, q.Layername);
                    if (pTable != null)
                    {
                        QueryTable(q, pTable);
                    }
                            
                }
                    // After all entries are applied, the entry selected in cmbQueryLayers is
                    // looked up again and passed to CheckLayerQuery. It is passed as a feature
                    // layer if one is found, otherwise as the table's ITableDefinition; if neither
                    // is in the map, nothing is checked.
                    LayerQuery pQueryLayer = m_aQueries[cmbQueryLayers.SelectedIndex];
                    pFL = clsStatic.GetLayerFromMap(pQueryLayer.Workspace, pQueryLayer.Layername);
                    if (pFL != null) { CheckLayerQuery(pFL); }
                    else
                    {
                        ITableDefinition pTableDef = clsStatic.GetTableFromMap(pQueryLayer.Workspace, pQueryLayer.Layername) as ITableDefinition;
                        if (pTableDef != null) { CheckLayerQuery(pTableDef); }

                    }

                                 
            }
            catch (System.Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
            finally 
            { 
                // UpdateContents refreshes the table of contents, and the partial refresh redraws
                // only the geography phase so the new definition expressions show.
                ArcMap.Document.UpdateContents(); 
                ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                this.Cursor = Cursors.Default;
                btnQuery.Enabled = true;
            }

        }
        /// <summary>
        /// Builds the SQL from the table and assigns it through ITableDefinition, replacing
        /// whatever expression the table had before.
        /// </summary>
        private void QueryTable(LayerQuery pQuery, IStandaloneTable pTable)
        {
            string sql = pQuery.GetQueryDefinition((ITable)pTable);
            ITableDefinition pTD = (ITableDefinition)pTable;
            pTD.DefinitionExpression = sql;
            
        }
        /// <summary>
        /// Same as QueryTable but for a feature layer, assigned through IFeatureLayerDefinition2 so
        /// the layer draws only matching features.
        /// </summary>
        private void QueryFeatureClass(LayerQuery pQuery, IFeatureLayer pFL)
        {
            string sql = pQuery.GetQueryDefinition(pFL);
            IFeatureLayerDefinition2 pFLD2 = (IFeatureLayerDefinition2)pFL;
            pFLD2.DefinitionExpression = sql;
        }


        /// <summary>
        /// Edits the broadcast status values of the query selected in cmbQueryLayers. The values
        /// are written back only when the dialog returns OK, so Cancel keeps the previous list.
        /// </summary>
        private void btnQueryStatus_Click(object sender, EventArgs e)
        {
            LayerQuery pQuery = m_aQueries[cmbQueryLayers.SelectedIndex];
            frmQueryStatus frmStatus= new frmQueryStatus();
            frmStatus.Text = "Broadcast Status Options";
            frmStatus.StatusValues = pQuery.QueryBroadcastStatusItems;
            if (frmStatus.ShowDialog() == DialogResult.OK)
            {
                pQuery.QueryBroadcastStatusItems = frmStatus.StatusValues;
            }
            // The dialog is disposed explicitly because ShowDialog does not dispose a modal form
            // when it closes.
            frmStatus.Dispose();
            // The query object is stored back at the same index, so the list entry holds the
            // edited values.
            m_aQueries[cmbQueryLayers.SelectedIndex] = pQuery;

            // The hint label is shown exactly when DisplayOptionsLabel returns false for the
            // current list.
            lblQueryStatus.Visible = !DisplayOptionsLabel(pQuery.QueryBroadcastStatusItems);
        }

        private void chkQueryStatus_CheckedChanged(object sender, EventArgs e)
        {
            // Checked expands the panel to a fixed height in pixels that fits its controls;
            // unchecked shrinks it to m_cClosedHeight. ResizeQueryOptions then re-lays out the
            // stacked panels.
            pnlQueryStatus.Height = chkQueryStatus.Checked ? 48 : m_cClosedHeight;
            ResizeQueryOptions();
        }

        private void chkSOG_CheckedChanged(object sender, EventArgs e)
        {
            // Each cleaning panel has its own open height (here 67) and collapses to
            // m_cClosedHeight; ResizeCleaningOptions re-stacks the panels after every change.
            pnlCleanSOG.Height = chkCleanSOG.Checked ? 67 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkVesselShipType_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 80 fits the vessel ship type controls.
            pnlCleanVesselShiptype.Height = chkCleanVesselShipType.Checked ? 80 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkVoyageCargo_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 101 fits the voyage cargo controls.
            pnlCleanCargo.Height = chkCleanCargo.Checked ? 101 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkNumberReports_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 45 fits the number-of-reports controls.
            pnlCleanNumReports.Height = chkCleanNumberReports.Checked ? 45 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkVesselNames_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 113 fits the vessel name controls.
            pnlCleanVesselName.Height = chkCleanVesselNames.Checked ? 113 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkVesselDims_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 113 fits the vessel dimension controls.
            pnlCleanVesselDimensions.Height = chkCleanVesselDims.Checked ? 113 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        #endregion
 
      	#region Analyze tab event handlers
        /// <summary>
        /// Builds a clsAnalyze from the statistics list, output type and area of interest, then
        /// shows the results modally. The button is disabled and a wait cursor shown until the
        /// dialog closes.
        /// </summary>
        private void btnAnalyze_Click(object sender, EventArgs e)
        {

            this.Cursor = Cursors.WaitCursor;
            btnAnalyze.Enabled = false;

            try
            {
                // SavePreviousStats runs before m_aStatistics is handed to the analysis as input.
                SavePreviousStats();

                //prepare the analysis options
                clsAnalyze pAnalyze = new clsAnalyze();
                pAnalyze.InputData = m_aStatistics;
                // optTabular selects tabular output; any other state of that option means
                // graphical.
                pAnalyze.OutputType = (optTabular.Checked) ? AnalyzeType.Tabular : AnalyzeType.Graphical;

                // Area-of-interest order: the current map extent, the chosen AOI layer's
                // AreaOfInterest, the user-drawn g_pAnalyzePolygon, or null for the default. If no
                // option is checked, AnalyzePolygon keeps whatever value clsAnalyze gives it.
                if (optMapAOI.Checked) { pAnalyze.AnalyzePolygon = ArcMap.Document.ActiveView.Extent; }
                else if (optLayerAOI.Checked)
                {
                    // m_aAOILayers is indexed in step with cmbAOILayers, so the combo's selected
                    // index picks the layer's workspace and name.
                    LayerOperation op = m_aAOILayers[cmbAOILayers.SelectedIndex];
                    IFeatureLayer pFC_Layer = clsStatic.GetLayerFromMap(op.Workspace, op.Layername);
                    pAnalyze.AnalyzePolygon = pFC_Layer.AreaOfInterest;
                    
                }
                else if (optUserAOI.Checked) { pAnalyze.AnalyzePolygon = clsStatic.g_pAnalyzePolygon; }
                else if (optDefaultAOI.Checked) { pAnalyze.AnalyzePolygon = null; }

                    
                    
                    
                //create a new window that holds the results
                frmAnalyzeResults frmResults = new frmAnalyzeResults();
                // The results window receives the whole clsAnalyze object and is disposed once its
                // modal session ends.
                frmResults.AnalysisInputs = pAnalyze;

                frmResults.ShowDialog();
                frmResults.Dispose();

            }
            catch (System.Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
            finally
            {
                btnAnalyze.Enabled = true;
                this.Cursor = Cursors.Default;
            }
            
        }

        private void chkBaseStationDistance_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 85 fits the base station distance controls.
            pnlBaseDist.Height = chkCleanBaseStationDistance.Checked ? 85 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        private void chkETAEndTime_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 68 fits the voyage time controls.
            pnlCleanVoyageTimes.Height = chkCleanVoyageTimes.Checked ? 68 : m_cClosedHeight;
            ResizeCleaningOptions();
        }
        #endregion
        
        #region Density event handlers

        /// <summary>
        /// Builds a clsDensity from the form fields, area of interest and spatial reference choice,
        /// then runs CreateDensity on the selected input layer.
        /// </summary>
        private void btnDensityTool_Click(object sender, EventArgs e)
        {
            // Returns before the cursor or button are touched when no input layer is selected.
            if (cmbDensityInput.SelectedIndex < 0) { return; }

            this.Cursor = Cursors.WaitCursor;
            btnDensityTool.Enabled = false;


            try
            {
                //prepare the density file
                clsDensity pDensity = new clsDensity();

                // A cell size of 0 stops with a message. This return is inside try, so the finally
                // block still restores the cursor and re-enables the button.
                if (txtCellSize.IntValue == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Select a cell size before continuing.", "AIS Density Tool", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                pDensity.CellSize = txtCellSize.IntValue;
                pDensity.Radius = txtRadius.IntValue;
                pDensity.RadiusType = cboRadius.Text;
                pDensity.MapUnits = txtUnits.Text;
                pDensity.DensityUnits = cboUnits.Text;
                pDensity.DensityType = cboDensityType.Text;
                pDensity.OutName = txtBaseName.Text;


                // m_aDensityLayers is indexed in step with cmbDensityInput; the entry supplies the
                // workspace, the layer name and the field to weight the density by.
                LayerDensity pLayer = m_aDensityLayers[cmbDensityInput.SelectedIndex];
                String sWorkspace = pLayer.Workspace;
                String sLayerName = pLayer.Layername;
                IFeatureLayer pFC_Layer = clsStatic.GetLayerFromMap(sWorkspace, sLayerName);
                pDensity.Field = pLayer.DensityField;
                // Envelope and mask start as null, so with the default area of interest the
                // density gets no clipping from this form.
                pDensity.DensityEnvelope = null;
                pDensity.DensityMask = null;
                // The analysis projects its output only into the reference that the raster is
                // labelled with below, so the chosen one is passed only when its option is checked.
                if (optAnalysisSR.Checked) { pDensity.SelectedSR = m_pDensitySR; }

                // The map extent gives only an envelope. A layer AOI gives both the layer's
                // AreaOfInterest and the layer itself as a mask. A user AOI gives the polygon's
                // envelope plus a mask holding the polygon.
                if (optMapAOI.Checked)
                {
                    pDensity.DensityEnvelope = ArcMap.Document.ActiveView.Extent;
                }
                else if (optLayerAOI.Checked)
                {
                    LayerOperation op = m_aAOILayers[cmbAOILayers.SelectedIndex];
                    IFeatureLayer pAOILayer = clsStatic.GetLayerFromMap(op.Workspace, op.Layername);
                    pDensity.DensityEnvelope = pAOILayer.AreaOfInterest;
                    pDensity.DensityMask = (IGeoDataset)pAOILayer;
                }
                else if (optUserAOI.Checked)
                {
                    // g_pAnalyzePolygon must already be set here; if it is null, this line throws
                    // and the error is shown by the catch block.
                    pDensity.DensityEnvelope = clsStatic.g_pAnalyzePolygon.Envelope;
                    // The user polygon becomes a one-feature in-memory feature class, because the
                    // density takes its mask as an IGeoDataset rather than as a bare geometry.
                    IFeatureClass pFC = CreateTempFC();
                    IFeature pFeat = pFC.CreateFeature();
                    pFeat.Shape = clsStatic.g_pAnalyzePolygon;
                    pFeat.Store();
                    pDensity.DensityMask = (IGeoDataset)pFC;
                }

                // LayerSR defaults to the input feature class's own reference. When optAnalysisSR
                // is checked, it is replaced so that it matches SelectedSR.
                IGeoDataset pDataset = pFC_Layer.FeatureClass as IGeoDataset;
                pDensity.LayerSR = pDataset.SpatialReference;
                if (optAnalysisSR.Checked) { pDensity.LayerSR = m_pDensitySR; }

                // Output goes to the same workspace the input layer was read from.
                pDensity.OutPath = sWorkspace;
                pDensity.CreateDensity(sWorkspace, sLayerName);

                // Releases the layer's connection to its data source after the density run.
                IDataLayer2 pDL = (IDataLayer2)pFC_Layer;
                pDL.Disconnect(); pDL = null; pFC_Layer = null;


            }
            catch (System.Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
            finally { this.Cursor = Cursors.Default; btnDensityTool.Enabled = true; }
        }


        /// <summary>
        /// Creates a polygon feature class with only ObjectID and Shape fields in a fresh in-memory
        /// workspace. It uses WGS 1984 geographic coordinates, and the XY domain of -200 to 200 on
        /// both axes covers every longitude (-180..180) and latitude (-90..90).
        /// </summary>
        private IFeatureClass CreateTempFC()
        {
            // Each call creates a new in-memory workspace named "MyWorkspace4" through
            // CreateWorkspace.
            IFeatureWorkspace pFW = (IFeatureWorkspace)CreateWorkspace("MyWorkspace4");
            ISpatialReferenceFactory2 pSRF = new SpatialReferenceEnvironmentClass();
            ISpatialReference pSR = pSRF.CreateGeographicCoordinateSystem((Int32)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            pSR.SetDomain(-200, 200, -200, 200);

            IGeometryDefEdit pGeomDefEdit = new GeometryDefClass();
            pGeomDefEdit.SpatialReference = pSR;
            pGeomDefEdit.GeometryType = esriGeometryType.esriGeometryPolygon;
            // A single spatial index grid level of size 1000 is declared.
            pGeomDefEdit.GridCount = 1; pGeomDefEdit.set_GridSize(0, 1000);

            IFields pFields = new FieldsClass();
            IFieldsEdit pFlsEdt = (IFieldsEdit)pFields;

            pFlsEdt.AddField(MakeField("ObjectID", esriFieldType.esriFieldTypeOID, 0, null));
            pFlsEdt.AddField(MakeField("Shape", esriFieldType.esriFieldTypeGeometry, 0, (IGeometryDef)pGeomDefEdit));

            ESRI.ArcGIS.esriSystem.UID pCLSID = new ESRI.ArcGIS.esriSystem.UIDClass();
            pCLSID.Value = "esriGeodatabase.Feature";

            // The feature class is simple, uses the "Shape" field as its geometry and is created
            // under the name "mylines2".
            IFeatureClass pFC = pFW.CreateFeatureClass("mylines2", (IFields)pFlsEdt, pCLSID, null, esriFeatureType.esriFTSimple, "Shape", "");
            return pFC;

        }
        /// <summary>
        /// Creates an in-memory workspace with an empty parent path and the given name, then opens
        /// it through its IName to get the IWorkspace.
        /// </summary>
        private ESRI.ArcGIS.Geodatabase.IWorkspace CreateWorkspace(string sName)
        {
            IWorkspaceFactory pWF = new InMemoryWorkspaceFactoryClass();
            IName pName = pWF.Create("", sName, null, 0) as IName;
            return pName.Open() as IWorkspace;

        }

        /// <summary>
        /// Builds a field definition. The geometry definition is set only when one is passed, and
        /// the length only when lLen is positive, so passing 0 keeps the default length.
        /// </summary>
        private IField MakeField(string sName, esriFieldType lType, int lLen, IGeometryDef pGeomDef)
        {
            IFieldEdit pFldEdit = new FieldClass();
            pFldEdit.Name_2 =  sName;
            pFldEdit.Type_2 = lType;
            if (pGeomDef != null) { pFldEdit.GeometryDef_2 = pGeomDef; }
            if (lLen > 0) { pFldEdit.Length_2 = lLen; }
            return pFldEdit;
        }

        #endregion 

        #region  Aggregate event handlers
        /// <summary>
        /// Checks the destination folder before entering try. That early exit therefore restores
        /// the cursor and button itself, while later returns inside try rely on finally.
        /// </summary>
        private void cmdAggregate_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            cmdAggregate.Enabled = false;
            string sDest = txtDestination.Text;
            if (!System.IO.Directory.Exists(sDest))
            {
                MessageBox.Show("Please enter a valid directory.", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.Cursor = Cursors.Default;
                cmdAggregate.Enabled = true;
                return;                    
            }

            string sName = txtName.Text;

            // The file geodatabase workspace factory is created from its type by reflection; it is
            // used to open the new .gdb twice.
            System.Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
            IWorkspaceFactory2 wsFactory = (IWorkspaceFactory2)System.Activator.CreateInstance(factoryType);

            // OverwriteOutput lets the geoprocessor replace existing outputs, and AddOutputsToMap
            // keeps the appended results out of the map.
            Geoprocessor gp = new Geoprocessor();
            gp.OverwriteOutput = true;
            gp.AddOutputsToMap = false;

            try
            {
                // Both source geodatabase combos must have a selection; otherwise indexing
                // m_aGDBNames below would fail.
                if (cmbAgg1.SelectedIndex < 0 || cmbAgg2.SelectedIndex < 0)
                {
                    MessageBox.Show("Please select two datasets to combine.");
                    return;
                }
                // CreateGDB makes the destination geodatabase, which is then opened at
                // sDest\sName.gdb as the target for all outputs.
                clsStatic.CreateGDB(sDest, sName);

                IFeatureWorkspace pNewWorkspace = (IFeatureWorkspace)wsFactory.OpenFromFile(sDest + "\\" + sName + ".gdb", 0);
                IWorkspace pWorkspace1 = clsStatic.OpenWorkspace(m_aGDBNames[cmbAgg1.SelectedIndex]);
                IWorkspace pWorkspace2 = clsStatic.OpenWorkspace(m_aGDBNames[cmbAgg2.SelectedIndex]);

                List<IFeatureClass> pNewFCList = new List<IFeatureClass>();
                List<ITable> pNewTableList = new List<ITable>();
                // m_pAggData1 and m_pAggData2 are parallel lists of dataset combos. Pairs are
                // taken by index up to the shorter list, and a pair is skipped unless both combos
                // have a SelectedIndex above 0.
                for (int i = 0; i < m_pAggData1.Count; i++)
                {
                    if (m_pAggData2.Count > i)
                    {
                        ImageComboBox pNew1 = m_pAggData1[i];
                        ImageComboBox pNew2 = m_pAggData2[i];

                        if (pNew1.SelectedIndex > 0 && pNew2.SelectedIndex > 0)
                        {
                            IFeatureLayer pFL1 = clsStatic.GetFeatureLayer(pWorkspace1, pNew1.Text);
                            IFeatureLayer pFL2 = clsStatic.GetFeatureLayer(pWorkspace2, pNew2.Text);
                            Append pAppend = new Append();

                            // If both names resolve to feature layers, they are merged as feature
                            // classes. Otherwise, including when only one is a feature layer, the
                            // names are tried as tables.
                            if (pFL1 != null && pFL2 != null)
                            {
                                IFeatureClass pFC1 = pFL1.FeatureClass;
                                IFeatureClass pFC2 = pFL2.FeatureClass;
                                if (ValidateFields((ITable)pFC1, (ITable)pFC2))
                                {
                                    // The output name comes from substrings of either source name,
                                    // with "_Track" checked first. For example, "A_Track" paired
                                    // with "B_Broadcast" yields VoyageTrack.
                                    string sOutFC = "";
                                    if (pNew1.Text.Contains("_Track") || pNew2.Text.Contains("_Track"))
                                    { sOutFC = "VoyageTrack"; }
                                    else if (pNew1.Text.Contains("Broadcast") || pNew2.Text.Contains("Broadcast"))
                                    { sOutFC = "Broadcast"; }
                                    // The output schema is copied from the first feature class;
                                    // ValidateFields has already required the second to match it.
                                    IFeatureClass pOutFC = clsStatic.CreateFeatureClass(pNewWorkspace, sOutFC, pFC1.Fields);

                                    // One Append tool object is reused. It runs first with pFC1
                                    // and again with its inputs switched to pFC2, so the target
                                    // holds the rows of the first dataset followed by those of the
                                    // second.
                                    pAppend.inputs = pFC1;

                                    pAppend.target = pOutFC;
                                    gp.Execute(pAppend, null);

                                    pAppend.inputs = pFC2;                                    
                                    gp.Execute(pAppend, null);
                                    
                                    pNewFCList.Add(pOutFC);
                                }
                                else
                                {
                                    // A field mismatch ends the whole aggregation. Outputs already
                                    // appended stay in the new geodatabase, and the license step
                                    // and units table are skipped.
                                    MessageBox.Show("The fields for the two feature classes must have identical structures.", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            else
                            {
                                ITable pTable1 = clsStatic.GetTable(pWorkspace1, pNew1.Text);
                                ITable pTable2 = clsStatic.GetTable(pWorkspace2, pNew2.Text);



                                if (pTable1 != null && pTable2 != null)
                                {
                                    if (ValidateFields(pTable1, pTable2))
                                    {
                                        // Table output names are checked in the order Vessel,
                                        // Voyage, BaseStations, using either source name.
                                        string sOutT = "";
                                        if (pNew1.Text.Contains("Vessel") || pNew2.Text.Contains("Vessel"))
                                        { sOutT = "Vessel"; }
                                        else if(pNew1.Text.Contains("Voyage") || pNew2.Text.Contains("Voyage"))
                                        { sOutT = "Voyage"; }
                                        else if (pNew1.Text.Contains("BaseStations") || pNew2.Text.Contains("BaseStations"))
                                        { sOutT = "BaseStations"; }
                                        
                                        // The new table copies the first table's fields and then
                                        // receives appends from both tables, in the same way as
                                        // the feature classes above.
                                        ITable pNewTable = clsStatic.CreateTable(pNewWorkspace, sOutT, pTable1.Fields);

                                        pAppend.inputs = pTable1;
                                        pAppend.target = pNewTable;
                                        gp.Execute(pAppend, null);

                                        pAppend.inputs = pTable2;                                        
                                        gp.Execute(pAppend, null);
                                         
                                        pNewTableList.Add(pNewTable);

                                    }
                                    else
                                    {
                                        // As with feature classes, a mismatch returns early and
                                        // skips every step after the loop.
                                        MessageBox.Show("The fields for the two tables must have identical structures.", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }

                                }
                            }

                        }

                    }
                }

                // Registration, domains and the relationship class are created only when
                // GetArcLicense returns true. The new geodatabase is reopened as an IWorkspace for
                // those calls.
                if (clsStatic.GetArcLicense())
                {

                    IWorkspace pNewWorkspace2 = wsFactory.OpenFromFile(sDest + "\\" + sName + ".gdb", 0);
                    foreach (ITable pTable in pNewTableList)
                    {
                        // Each merged table is registered using its "OID" field.
                        clsStatic.RegisterWithGeodatabase(pTable, "OID");

                        IDataset pD = (IDataset)pTable;
                        // Domains are chosen by dataset name: Voyage gets the cargo domain and
                        // Vessel gets the type domain. Feature classes below are matched on
                        // AliasName, and only Broadcast gets the status domain.
                        if (pD.Name == "Voyage")
                        {
                            clsStatic.CreateCargoDomain(pNewWorkspace2, pTable);
                        }
                        else if (pD.Name == "Vessel")
                        {
                            clsStatic.CreateTypeDomain(pNewWorkspace2, pTable);
                        }
                    }

                    foreach (IFeatureClass pFC in pNewFCList)
                    {
                        if (pFC.AliasName == "Broadcast")
                        {
                            clsStatic.CreateStatusDomain(pNewWorkspace2, pFC);
                        }
                    }

                    clsStatic.CreateRelationshipClass(pNewWorkspace2);

                }
                // The units table is added whether or not the license step ran, but only when the
                // loop finished without an early return.
                AddUnitsTable(pNewWorkspace);
            }
            catch (System.Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
            finally { this.Cursor = Cursors.Default; cmdAggregate.Enabled = true; }
            
        }
        /// <summary>
        /// Creates the AttributeUnits table and stores eight rows, each pairing an attribute name
        /// with its unit. Draught is recorded in tenths of meters, so a stored value of 105 means
        /// 10.5 m.
        /// </summary>
        private ITable AddUnitsTable(IFeatureWorkspace pWorkspace)
        {
            ITable pTable = clsStatic.CreateTable(pWorkspace, "AttributeUnits", CreateUnitsFields((IWorkspace)pWorkspace));

            IRow pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "SOG");
            pRow.set_Value(pTable.FindField("Unit"), "Knots");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "COG");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Heading");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "ROT");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees/Minute");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Length");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Width");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "DimensionComponents");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();
            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Draught");
            pRow.set_Value(pTable.FindField("Unit"), "1/10 Meters");
            pRow.Store();



            return pTable;
        }
        /// <summary>
        /// Builds the three fields OID, Attribute and Unit, and checks them against the target
        /// workspace with a FieldChecker. If any exception occurs, it shows a message box and
        /// returns null.
        /// </summary>
        private IFields CreateUnitsFields(IWorkspace pWorkspace)
        {
            try
            {
                IFields pFields = new FieldsClass();
                IFieldsEdit pFieldsEdit = (IFieldsEdit)pFields;

                pFieldsEdit.AddField(clsStatic.CreateField("OID", esriFieldType.esriFieldTypeOID));
                pFieldsEdit.AddField(clsStatic.CreateField("Attribute", esriFieldType.esriFieldTypeString));
                pFieldsEdit.AddField(clsStatic.CreateField("Unit", esriFieldType.esriFieldTypeString));

                IFieldChecker pFieldChecker = new FieldCheckerClass();
                IEnumFieldError pEnumFieldError = null;
                IFields pValidatedFields = null;
                pFieldChecker.ValidateWorkspace = pWorkspace;
                pFieldChecker.Validate(pFields, out pEnumFieldError, out pValidatedFields);

                return pFields;
            }
            catch (System.Exception ex) { System.Windows.Forms.MessageBox.Show(ex.ToString()); return null; }

        }
        /// <summary>
        /// The folder dialog opens at the current destination text, and the text changes only when
        /// the user confirms with OK.
        /// </summary>
        private void cmdAggBrowse_Click(object sender, EventArgs e)
        {
            //selects an output folder to receive the concatenated data
            System.Windows.Forms.FolderBrowserDialog pFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            pFolderDialog.ShowNewFolderButton = true;
            pFolderDialog.SelectedPath = txtDestination.Text;
            if (pFolderDialog.ShowDialog() == DialogResult.OK)
            {
                txtDestination.Text = pFolderDialog.SelectedPath;
            }
            pFolderDialog.Dispose();


        }
        #endregion

        #region Overall Form event handlers
        /// <summary>
        /// Buttons 0 to 4 switch the visible panel. Button 5 opens help and button 6 opens the
        /// About box; both reselect the previous button and return before m_iPreviousItem is
        /// updated, so the visible panel stays the same.
        /// </summary>
        private void outlookBar1_Click(object sender, ButtonClickEventArgs e)
        {
            int index = outlookBar1.Buttons.IndexOf(e.SelectedButton);
            if (index == 5)
            {
                outlookBar1.SelectedButton = outlookBar1.Buttons[m_iPreviousItem];

                // The help window is created once and then reused. Its Disposed handler clears
                // m_pWebHelp, so the next click after it closes creates a new window.
                if (m_pWebHelp == null)
                {
                    m_pWebHelp = new frmWebHelp();
                    m_pWebHelp.Disposed += new EventHandler(m_pWebHelp_Disposed);
                    // Setting GWL_HWNDPARENT makes the ArcMap main window the owner of the help
                    // window, which keeps it above ArcMap.
                    SetWindowLongA(m_pWebHelp.Handle.ToInt32(), GWL_HWNDPARENT, ArcMap.Application.hWnd);
                    m_pWebHelp.Show();
                }

                // The help bookmark follows the panel shown before the click; for the analyze
                // panel it follows the selected tab, where tabs 0 to 3 are AOI, statistics,
                // density and tracks.
                switch (m_iPreviousItem)
                {
                    case 0:
                        m_pWebHelp.NavigateToBookmark("Clean");
                        break;
                    case 1:
                        m_pWebHelp.NavigateToBookmark("Query");
                        break;
                    case 2:
                        switch (tabAnalyze.SelectedIndex)
                        {
                            case 0: //AOI
                                m_pWebHelp.NavigateToBookmark("AOI");
                                break;
                            case 1: //stats
                                m_pWebHelp.NavigateToBookmark("Statistics");
                                break;
                            case 2: //density
                                m_pWebHelp.NavigateToBookmark("Density");
                                break;
                            case 3: //tracks
                                m_pWebHelp.NavigateToBookmark("Tracks");
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:
                        m_pWebHelp.NavigateToBookmark("Filter");
                        break;
                    case 4:
                        m_pWebHelp.NavigateToBookmark("Aggregate");
                        break;
                    default:
                        break;
                }

                return;
            }
            else if (index == 6)
            {
                outlookBar1.SelectedButton = outlookBar1.Buttons[m_iPreviousItem];

                frmAbout pAbout = new frmAbout();
                pAbout.ShowDialog();

                return;
            }

            // For index 0 to 4, exactly one of the five panels is visible after these assignments.
            pnlClean.Visible = (index == 0);
            pnlQuery.Visible = (index == 1);
            pnlAnalyze.Visible = (index == 2);
            pnlFilter.Visible = (index == 3);
            pnlAggregate.Visible = (index == 4);

            // This index is remembered so the help and About buttons can restore the selection and
            // choose a help bookmark.
            m_iPreviousItem = index;
        }
        private void m_pWebHelp_Disposed(object sender, EventArgs e)
        {
            m_pWebHelp = null;
        }
        #endregion 

        #region  Export Base Stations event handlers

	
        private void chkNameUserChar_CheckedChanged(object sender, EventArgs e)
        {
            // The user character text box is enabled only while its checkbox is checked.
            txtUserChar.Enabled = chkNameUserChar.Checked;
        }

        #endregion  


        private void chkQueryCargo_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 48 fits the cargo query controls; ResizeQueryOptions re-stacks the query
            // panels.
            pnlQueryCargo.Height = chkQueryCargo.Checked ? 48 : m_cClosedHeight;
            ResizeQueryOptions();
        }

        /// <summary>
        /// Same dialog flow as the broadcast status options, but it edits QueryVoyageCargoItems of
        /// the selected query and updates the cargo hint label.
        /// </summary>
        private void btnQueryCargo_Click(object sender, EventArgs e)
        {
            LayerQuery pQuery = m_aQueries[cmbQueryLayers.SelectedIndex];
            frmQueryStatus frmStatus = new frmQueryStatus();
            frmStatus.Text = "Voyage Cargo Options";
            frmStatus.StatusValues = pQuery.QueryVoyageCargoItems;
            if (frmStatus.ShowDialog() == DialogResult.OK)
            {
                pQuery.QueryVoyageCargoItems = frmStatus.StatusValues;
            }
            frmStatus.Dispose();
            m_aQueries[cmbQueryLayers.SelectedIndex] = pQuery;

            lblQueryCargo.Visible = !DisplayOptionsLabel(pQuery.QueryVoyageCargoItems);
        }

        /// <summary>
        /// Same dialog flow for QueryVesselTypeItems of the selected query, updating the vessel
        /// type hint label.
        /// </summary>
        private void btnQueryVesselType_Click(object sender, EventArgs e)
        {
            LayerQuery pQuery = m_aQueries[cmbQueryLayers.SelectedIndex];
            frmQueryStatus frmStatus = new frmQueryStatus();
            frmStatus.Text = "Vessel Type Options";
            frmStatus.StatusValues = pQuery.QueryVesselTypeItems;
            if (frmStatus.ShowDialog() == DialogResult.OK)
            {
                pQuery.QueryVesselTypeItems = frmStatus.StatusValues;
            }
            frmStatus.Dispose();
            m_aQueries[cmbQueryLayers.SelectedIndex] = pQuery;

            lblQueryVessel.Visible = !DisplayOptionsLabel(pQuery.QueryVesselTypeItems);
        }

        private void chkQueryVesselType_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 48 fits the vessel type query controls.
            pnlQueryVesselType.Height = chkQueryVesselType.Checked ? 48 : m_cClosedHeight;
            ResizeQueryOptions();
        }

        private void chkQueryCountry_CheckedChanged(object sender, EventArgs e)
        {
            // Open height 48 fits the country code query controls.
            pnlQueryCountry.Height = chkQueryCountry.Checked ? 48 : m_cClosedHeight;
            ResizeQueryOptions();
        }

        /// <summary>
        /// Same dialog flow for QueryCountryCodeItems of the selected query, updating the country
        /// hint label.
        /// </summary>
        private void btnQueryCountry_Click(object sender, EventArgs e)
        {
            LayerQuery pQuery = m_aQueries[cmbQueryLayers.SelectedIndex];
            frmQueryStatus frmStatus = new frmQueryStatus();
            frmStatus.Text = "Country Code Options";
            frmStatus.StatusValues = pQuery.QueryCountryCodeItems;
            if (frmStatus.ShowDialog() == DialogResult.OK)
            {
                pQuery.QueryCountryCodeItems = frmStatus.StatusValues;
            }
            frmStatus.Dispose();
            m_aQueries[cmbQueryLayers.SelectedIndex] = pQuery;

            lblQueryCountry.Visible = !DisplayOptionsLabel(pQuery.QueryCountryCodeItems);
        }

        /// <summary>
        /// Disabling a checkbox also unchecks it. If it was checked, that raises CheckedChanged, so
        /// any handler attached to it, such as a panel collapse, runs as well.
        /// </summary>
        private void EnableCheckbox(CheckBox chkOption, bool bSelected)
        {
            chkOption.Enabled = bSelected;
            if (!bSelected) { chkOption.Checked = false; }
        }

    }
	#endregion
}

/*
 * Builds the AIS tools form's layer pickers and runs its dataset housekeeping in ArcMap.
 * LoadLayers clears and refills each image combo box together with a matching settings list,
 * adding entries in the same order, so combo index i and list element i describe the same dataset;
 * handlers such as btnMMSIOptions_Click rely on that pairing. Feature layers pass through
 * AddFeatureLayer, rasters and standalone tables are added directly, and every workspace path seen
 * is gathered for the two aggregation combos. Geoprocessing helpers copy Broadcast/Voyage/Vessel
 * datasets to suffixed copies with empty _Deleted companions, link them with relationship classes,
 * and move rows by MMSI into those _Deleted datasets. The remaining handlers resize and restack
 * the collapsible option panels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;

using Gigasoft.ProEssentials.Enums;
using Gigasoft.ProEssentials.Styles;

using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.SpatialAnalyst;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.CartographyTools;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        /// <summary>
        /// Settings per cleanable dataset, in the same order as cmbCleanLayers items; filled only
        /// by the AddToCombo overloads.
        /// </summary>
        private List<LayerClean> m_aCleanLayers = new List<LayerClean>();
        private List<LayerQuery> m_aQueries = new List<LayerQuery>();
        private List<LayerStatistics> m_aStatistics = new List<LayerStatistics>();
        private List<LayerFilter> m_aFilters = new List<LayerFilter>();
        private List<LayerOperation> m_aAOILayers = new List<LayerOperation>();
        private List<LayerDensity> m_aDensityLayers = new List<LayerDensity>();
        private List<VoyageTrack> m_aVoyageTracks = new List<VoyageTrack>();
        /// <summary>
        /// Remembered selection indices; -1 means none. LoadLayers sets all five back to -1
        /// whenever the lists are rebuilt.
        /// </summary>
        private int m_iPreviousStats = -1;
        private int m_iPreviousClean = -1;
        private int m_iPreviousQuery = -1;
        private int m_iPreviousFilter = -1;
        private int m_iPreviousTracks = -1;
        /// <summary>
        /// Distinct workspace or raster file paths met while loading layers; cmbAgg1 and cmbAgg2
        /// show one item per entry, in this order.
        /// </summary>
        private List<string> m_aGDBNames = new List<string>();
        private List<UIToolbox35.ImageComboBox> m_pAggData1 = new List<UIToolbox35.ImageComboBox>();
        private List<UIToolbox35.ImageComboBox> m_pAggData2 = new List<UIToolbox35.ImageComboBox>();

        public frmAISTools()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form is disposed. If a global analysis polygon is set, it is cleared, then
        /// every graphic element in the focus map is deleted (not only that polygon) and the whole
        /// view is refreshed.
        /// </summary>
        private void frmAISTools_Disposed(object sender, EventArgs e)
        {
            if (clsStatic.g_pAnalyzePolygon != null)
            {
                clsStatic.g_pAnalyzePolygon = null;
                IGraphicsContainer pGraphicsContainer = ArcMap.Document.FocusMap as IGraphicsContainer;
                pGraphicsContainer.DeleteAllElements();
                IActiveView pActiveView = ArcMap.Document.ActiveView;
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewAll, null, null);
            }
        }

        /// <remarks>Sets the combobox with layers based available layers</remarks>
        private void MapItemsChanged(object Item)
        {
            LoadLayers();
        }

        /// <remarks>Sets the combobox with layers based available layers</remarks>
        private void LoadLayers()
        {
            try
            {
                IMap pMap = ArcMap.Document.FocusMap;

                // A null UID returns layers of every type. The enumeration stays at the top level:
                // the children of a group layer are added by the composite branch below.
                IEnumLayer pEnumLayer = pMap.get_Layers(null, false);
                ILayer pLayer = pEnumLayer.Next();

                // Each combo and its settings list are cleared together so their indices stay in
                // step when refilled.
                cmbAgg1.Items.Clear();
                cmbAgg2.Items.Clear();
                m_aGDBNames.Clear();

                cmbCleanLayers.Items.Clear();
                m_aCleanLayers.Clear();
                cmbQueryLayers.Items.Clear();
                m_aQueries.Clear();
                cmbStatistics.Items.Clear();
                m_aStatistics.Clear();
                cmbFilterLayer.Items.Clear();
                m_aFilters.Clear();
                cmbDensityInput.Items.Clear();
                m_aDensityLayers.Clear();
                cmbAOILayers.Items.Clear();
                m_aAOILayers.Clear();
                cmbVoyageTrack.Items.Clear();
                m_aVoyageTracks.Clear();

                while (pLayer != null)
                {
                    // Check for feature layers
                    if (pLayer is IFeatureLayer)
                    {
                        IFeatureLayer pFL = (IFeatureLayer)pLayer;
                        AddFeatureLayer(pFL);
                    }
                    else if (pLayer is ICompositeLayer)
                    {
                        ICompositeLayer pCmp = (ICompositeLayer)pLayer;
                        for (int iLayer = 0; iLayer < pCmp.Count; iLayer++)
                        {
                            ILayer pL = pCmp.get_Layer(iLayer);
                            if (pL is IFeatureLayer)
                            {
                                IFeatureLayer pFL = (IFeatureLayer)pL;
                                AddFeatureLayer(pFL);
                            }
                            else if (pL is IRasterLayer)
                            {
                                IRasterLayer pRL = (IRasterLayer)pL;
                                // Raster children of a group go only to the AOI list; unlike a
                                // top-level raster, their path is not added to m_aGDBNames.
                                AddToCombo(cmbAOILayers, pRL.FilePath, pRL.Name, m_cRasterGrid, "Raster", m_aAOILayers);
                            }
                        }
                    }
                    else if (pLayer is IRasterLayer)
                    {
                        IRasterLayer pRL = (IRasterLayer)pLayer;
                        AddToCombo(cmbAOILayers, pRL.FilePath, pRL.Name, m_cRasterGrid, "Raster", m_aAOILayers);
                        // A top-level raster records its FilePath in the aggregation list, not a
                        // workspace path.
                        if (!m_aGDBNames.Contains(pRL.FilePath))
                        {
                            m_aGDBNames.Add(pRL.FilePath);
                        }
                    }

                    pLayer = pEnumLayer.Next();
                }

                pLayer = null;
                pEnumLayer = null;

                // Standalone tables are offered for cleaning, querying and statistics only, never
                // for filter, density, AOI or voyage track.
                IStandaloneTableCollection pTblCol = pMap as IStandaloneTableCollection;
                for (int i = 0; i < pTblCol.StandaloneTableCount; i++)
                {
                    IDataset pDS = pTblCol.get_StandaloneTable(i) as IDataset;

                    AddToCombo(cmbCleanLayers, pDS.Workspace.PathName, pDS.Name, m_cTable, "Table", m_aCleanLayers);
                    AddToCombo(cmbQueryLayers, pDS.Workspace.PathName, pDS.Name, m_cTable, "Table", m_aQueries);
                    AddToCombo(cmbStatistics, pDS.Workspace.PathName, pDS.Name, m_cTable, "Table", m_aStatistics);

                    if (!m_aGDBNames.Contains(pDS.Workspace.PathName))
                    {
                        m_aGDBNames.Add(pDS.Workspace.PathName);
                    }

                    pDS = null;
                }

                pTblCol = null;

                pMap = null;

                // Reset before the SelectedIndex assignments below so no remembered index refers
                // to entries of the lists just cleared.
                m_iPreviousStats = -1;
                m_iPreviousClean = -1;
                m_iPreviousQuery = -1;
                m_iPreviousFilter = -1;
                m_iPreviousTracks = -1;

                // The first entry is selected only when the combo is non-empty, since index 0 is
                // out of range on an empty list. The density and AOI combos are left unselected.
                if (cmbCleanLayers.Items.Count > 0) cmbCleanLayers.SelectedIndex = 0;
                if (cmbQueryLayers.Items.Count > 0) cmbQueryLayers.SelectedIndex = 0;
                if (cmbStatistics.Items.Count > 0) cmbStatistics.SelectedIndex = 0;
                if (cmbFilterLayer.Items.Count > 0) cmbFilterLayer.SelectedIndex = 0;
                if (cmbVoyageTrack.Items.Count > 0) cmbVoyageTrack.SelectedIndex = 0;

                // Only the last path part is shown, e.g. "D:\AIS\Zone10.gdb" appears as
                // "Zone10.gdb"; item order matches m_aGDBNames.
                if (m_aGDBNames.Count > 0)
                {
                    foreach (string sGDBName in m_aGDBNames)
                    {
                        cmbAgg1.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sGDBName), imgTools.Images.IndexOfKey("Geodatabase16.png")));
                        cmbAgg2.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sGDBName), imgTools.Images.IndexOfKey("Geodatabase16.png")));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is shown as a message; lists filled before the failure stay as they
                // are.
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Picks an icon from the shape type, records the workspace, then routes the layer: layers
        /// whose fields match the broadcast or voyage field sets join the five AIS combos (point
        /// layers also join the voyage track combo); every feature layer joins the AOI combo.
        /// </summary>
        private void AddFeatureLayer(IFeatureLayer pFL)
        {
            IDataset pDS = pFL.FeatureClass as IDataset;

            // Geometry types other than point, polyline and polygon keep this point icon.
            string sFCImage = m_cFeatureClassPoint;
            switch (pFL.FeatureClass.ShapeType)
            {
                case esriGeometryType.esriGeometryPoint:
                    sFCImage = m_cFeatureClassPoint;
                    break;
                case esriGeometryType.esriGeometryPolyline:
                    sFCImage = m_cFeatureClassLine;
                    break;
                case esriGeometryType.esriGeometryPolygon:
                    sFCImage = m_cFeatureClassPoly;
                    break;
            }

            if (!m_aGDBNames.Contains(pDS.Workspace.PathName))
            {
                m_aGDBNames.Add(pDS.Workspace.PathName);
            }

            if (clsStatic.IsLayerType(pFL.FeatureClass.Fields, clsStatic.GetBroadcastFields()) ||
                clsStatic.IsLayerType(pFL.FeatureClass.Fields, clsStatic.GetVoyageFields()))
            {
                AddToCombo(cmbCleanLayers, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aCleanLayers);
                AddToCombo(cmbQueryLayers, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aQueries);
                AddToCombo(cmbStatistics, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aStatistics);
                AddToCombo(cmbFilterLayer, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aFilters);
                AddToCombo(cmbDensityInput, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aDensityLayers);

                if (pFL.FeatureClass.ShapeType == esriGeometryType.esriGeometryPoint)
                    AddToCombo(cmbVoyageTrack, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aVoyageTracks);
            }

            AddToCombo(cmbAOILayers, pDS.Workspace.PathName, pDS.Name, sFCImage, "FeatureClass", m_aAOILayers);
        }

        /// <remarks>Adds an item to the selected combo box</remarks>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerClean> aQueries)
        {
            // Display text is the workspace file name, a backslash and the dataset name, e.g.
            // "D:\AIS\Zone10.gdb" with "Broadcast" gives "Zone10.gdb\Broadcast". IndexOfKey yields
            // -1 when the key is not in the image list. With a null list only the combo item is
            // added.
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerClean LQuery = new LayerClean();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <summary>
        /// Same as the other overloads; only the type of settings object created differs.
        /// </summary>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerDensity> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerDensity LQuery = new LayerDensity();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <summary>
        /// Same pattern for voyage track settings.
        /// </summary>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<VoyageTrack> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                VoyageTrack LQuery = new VoyageTrack();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <remarks>Adds an item to the selected combo box</remarks>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerQuery> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerQuery LQuery = new LayerQuery();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <remarks>Adds an item to the selected combo box</remarks>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerOperation> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerOperation LQuery = new LayerOperation();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <remarks>Adds an item to the selected combo box</remarks>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerStatistics> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerStatistics LQuery = new LayerStatistics();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <remarks>Adds an item to the selected combo box</remarks>
        private void AddToCombo(UIToolbox35.ImageComboBox pDestination, string sWorkspace, string sName, string sImageKey, string sDatatype, List<LayerFilter> aQueries)
        {
            pDestination.Items.Add(new UIToolbox35.ImageComboBoxItem(Path.GetFileName(sWorkspace) + "\\" + sName, imgTools.Images.IndexOfKey(sImageKey)));

            if (aQueries != null)
            {
                LayerFilter LQuery = new LayerFilter();
                LQuery.Workspace = sWorkspace;
                LQuery.Layername = sName;
                LQuery.Layertype = sDatatype;
                aQueries.Add(LQuery);
            }
        }

        /// <remarks>Copies the broadcast feature class and the voyage and vessel tables to suffixed copies with empty _Deleted datasets</remarks>
        private void CreateNewDatasets(string sWorkspace, string sLayername, string sSuffix)
        {
            // The name must start with Broadcast, Voyage or Vessel. Each of the three blocks maps
            // that prefix to the dataset it handles, e.g. "Voyage_Zone10" with suffix "Clean"
            // yields "Broadcast_Zone10_Clean", "Voyage_Zone10_Clean" and "Vessel_Zone10_Clean",
            // each with a "_Deleted" twin. String.Replace replaces every occurrence, not only the
            // prefix.
            try
            {
                Geoprocessor gp = new Geoprocessor();
                // With overwrite off, a geoprocessing tool fails instead of replacing an existing
                // output; the existence checks below avoid calling it in that case.
                gp.OverwriteOutput = false;
                gp.AddOutputsToMap = false;

                string sOutputLayer = "";
                string sInputLayer = "";

                IWorkspace pWs = clsStatic.OpenWorkspace(sWorkspace);

                IFeatureLayer pFL = null;
                if (sLayername.StartsWith("Broadcast"))
                {
                    sInputLayer = sLayername;
                }
                else if (sLayername.StartsWith("Voyage"))
                {
                    sInputLayer = sLayername.Replace("Voyage", "Broadcast");
                }
                else if (sLayername.StartsWith("Vessel"))
                {
                    sInputLayer = sLayername.Replace("Vessel", "Broadcast");
                }

                sOutputLayer = sInputLayer + "_" + sSuffix;

                pFL = clsStatic.GetFeatureLayer(pWs, sOutputLayer);
                // The copy and its _Deleted twin are made only when the copy is missing; if it
                // already exists, neither is created.
                if (pFL == null)
                {
                    CopyFeatures pCopy = new CopyFeatures();
                    pCopy.in_features = sWorkspace + "\\" + sInputLayer;
                    pCopy.out_feature_class = sWorkspace + "\\" + sOutputLayer;

                    gp.Execute(pCopy, null);

                    pFL = clsStatic.GetFeatureLayer(pWs, sInputLayer);
                    // The _Deleted feature class takes the input's field schema and starts empty;
                    // the ReClean methods later insert into it.
                    clsStatic.CreateFeatureClass((IFeatureWorkspace)pWs, sOutputLayer + "_Deleted", pFL.FeatureClass.Fields);
                }

                ITable pTb = null;
                if (sLayername.StartsWith("Broadcast"))
                {
                    sInputLayer = sLayername.Replace("Broadcast", "Voyage");
                }
                else if (sLayername.StartsWith("Voyage"))
                {
                    sInputLayer = sLayername;
                }
                else if (sLayername.StartsWith("Vessel"))
                {
                    sInputLayer = sLayername.Replace("Vessel", "Voyage");
                }

                sOutputLayer = sInputLayer + "_" + sSuffix;

                pTb = clsStatic.GetTable(sWorkspace, sOutputLayer);
                // Copying happens only if the output table is missing and the source table exists;
                // otherwise this step is skipped silently.
                if (pTb == null)
                {
                    pTb = clsStatic.GetTable(sWorkspace, sInputLayer);
                    if (pTb != null)
                    {
                        CopyRows pCopyRows = new CopyRows();
                        pCopyRows.in_rows = sWorkspace + "\\" + sInputLayer;
                        pCopyRows.out_table = sWorkspace + "\\" + sOutputLayer;
                        gp.Execute(pCopyRows, null);

                        ITable pInputTb = clsStatic.GetTable(pWs, sInputLayer);
                        clsStatic.CreateTable((IFeatureWorkspace)pWs, sOutputLayer + "_Deleted", pInputTb.Fields);
                    }
                }

                pTb = null;
                if (sLayername.StartsWith("Broadcast"))
                {
                    sInputLayer = sLayername.Replace("Broadcast", "Vessel");
                }
                else if (sLayername.StartsWith("Voyage"))
                {
                    sInputLayer = sLayername.Replace("Voyage", "Vessel");
                }
                else if (sLayername.StartsWith("Vessel"))
                {
                    sInputLayer = sLayername;
                }

                sOutputLayer = sInputLayer + "_" + sSuffix;

                pTb = clsStatic.GetTable(sWorkspace, sOutputLayer);
                if (pTb == null)
                {
                    pTb = clsStatic.GetTable(sWorkspace, sInputLayer);
                    if (pTb != null)
                    {
                        CopyRows pCopyRows = new CopyRows();
                        pCopyRows.in_rows = sWorkspace + "\\" + sInputLayer;
                        // This output name equals sOutputLayer built above.
                        pCopyRows.out_table = sWorkspace + "\\" + sInputLayer + "_" + sSuffix;
                        gp.Execute(pCopyRows, null);

                        ITable pInputTb = clsStatic.GetTable(pWs, sInputLayer);
                        clsStatic.CreateTable((IFeatureWorkspace)pWs, sOutputLayer + "_Deleted", pInputTb.Fields);
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }

        /// <remarks>Creates a relationship class between a feature class and a table on the given key field</remarks>
        private void CreateArcInfoItems(string sWorkspace, string sOriginFC, string sDestinationTable, string sFieldName)
        {
            // Does nothing unless GetArcLicense returns true, and nothing if either dataset cannot
            // be opened.
            try
            {
                if (clsStatic.GetArcLicense())
                {
                    IWorkspace pWs = clsStatic.OpenWorkspace(sWorkspace);
                    IFeatureWorkspace pFWS = pWs as IFeatureWorkspace;

                    IFeatureLayer pFL = clsStatic.GetFeatureLayer(pWs, sOriginFC);
                    ITable pTbl = clsStatic.GetTable(pWs, sDestinationTable);

                    if (pFL != null && pTbl != null)
                    {
                        IObjectClass OriginOC = pFL.FeatureClass as IObjectClass;
                        IObjectClass DestOC = pTbl as IObjectClass;

                        // The name joins origin and destination with "Has", e.g.
                        // "Broadcast_Zone10HasVoyage_Zone10". The class is one-to-many, notifies
                        // in both directions, is neither composite nor attributed, and uses
                        // sFieldName as both the origin primary key and the foreign key in the
                        // destination; the labels are the two dataset names.
                        if (!RelationshipClassExists(pFWS, sOriginFC + "Has" + sDestinationTable))
                            pFWS.CreateRelationshipClass(sOriginFC + "Has" + sDestinationTable, OriginOC, DestOC,
                                sDestinationTable, sOriginFC, esriRelCardinality.esriRelCardinalityOneToMany,
                                esriRelNotification.esriRelNotificationBoth, false, false, null, sFieldName, "", sFieldName, "");
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Existence is tested by trying to open the class; any exception, not only "not found", is
        /// reported as false.
        /// </summary>
        private bool RelationshipClassExists(IFeatureWorkspace pWorkspace, string sRelClassName)
        {
            bool bIsThere = false;
            try
            {
                pWorkspace.OpenRelationshipClass(sRelClassName);
                bIsThere = true;
            }
            catch
            {
                bIsThere = false;
            }

            return bIsThere;
        }

        /// <remarks>Moves records of a table whose MMSI appears in the input table to its _Deleted table</remarks>
        private void ReCleanTable(string sWorkspace, string sTableToClean, string sInputTable)
        {
            // Moves rows rather than copying: each row is written into sTableToClean_Deleted, then
            // deleted from sTableToClean. The _Deleted table must already exist, e.g. from
            // CreateNewDatasets.
            try
            {
                ITable pInputTable = clsStatic.GetTable(sWorkspace, sInputTable);
                if (pInputTable == null) return;

                ICursor pCur = pInputTable.Search(null, false);

                // IDataStatistics reduces the input's MMSI column to distinct values, e.g. rows
                // with MMSI 1, 1, 2 give two passes: "MMSI = 1" and "MMSI = 2".
                IDataStatistics pDataStats = new DataStatisticsClass();
                pDataStats.Field = "MMSI";
                pDataStats.Cursor = pCur;

                System.Collections.IEnumerator pEnumList = pDataStats.UniqueValues;

                ITable pTb = clsStatic.GetTable(sWorkspace, sTableToClean);
                ITable pDltTb = clsStatic.GetTable(sWorkspace, sTableToClean + "_Deleted");
                ICursor pDltCur = pDltTb.Insert(false);
                while (pEnumList.MoveNext())
                {
                    IQueryFilter pQf = new QueryFilterClass();
                    // The value is placed unquoted, so the clause fits a numeric MMSI field.
                    pQf.WhereClause = "MMSI = " + pEnumList.Current.ToString();

                    ICursor pCur1 = pTb.Search(pQf, false);
                    IRow pRw = pCur1.NextRow();
                    while (pRw != null)
                    {
                        // Insert comes before Delete so the row's values are copied out while the
                        // row still exists.
                        pDltCur.InsertRow(pRw);
                        pRw.Delete();
                        pRw = pCur1.NextRow();
                    }
                    pCur1.Flush();
                }
                pDltCur.Flush();
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }

        /// <remarks>Moves features of a feature class whose MMSI appears in the input table to its _Deleted feature class</remarks>
        private void ReCleanFeatureClass(string sWorkspace, string sFeatureClass, string sInputTable)
        {
            // Same procedure as ReCleanTable for a feature class, moving matching features into
            // sFeatureClass_Deleted.
            try
            {
                ITable pInputTable = clsStatic.GetTable(sWorkspace, sInputTable);
                if (pInputTable == null) return;

                ICursor pCur = pInputTable.Search(null, false);

                IDataStatistics pDataStats = new DataStatisticsClass();
                pDataStats.Field = "MMSI";
                pDataStats.Cursor = pCur;

                System.Collections.IEnumerator pEnumList = pDataStats.UniqueValues;

                IFeatureLayer pFL = clsStatic.GetFeatureLayer(sWorkspace, sFeatureClass);
                IFeatureLayer pDltFL = clsStatic.GetFeatureLayer(sWorkspace, sFeatureClass + "_Deleted");
                IFeatureCursor pDltCur = pDltFL.FeatureClass.Insert(false);
                while (pEnumList.MoveNext())
                {
                    IQueryFilter pQf = new QueryFilterClass();
                    pQf.WhereClause = "MMSI = " + pEnumList.Current.ToString();

                    IFeatureCursor pCur1 = pFL.Search(pQf, false);
                    IFeature pFt = pCur1.NextFeature();
                    while (pFt != null)
                    {
                        // The feature is passed as a feature buffer, so its shape and attributes
                        // are written as a new feature in the _Deleted class.
                        pDltCur.InsertFeature((IFeatureBuffer)pFt);
                        pFt.Delete();
                        pFt = pCur1.NextFeature();
                    }
                    pCur1.Flush();
                }
                pDltCur.Flush();
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }

        #region     ******** Event Handlers ********

        /// <summary>
        /// Reads chkCleanCountry: checked opens the country panel to 48 pixels and enables its
        /// button, unchecked collapses it; the panels below are then restacked.
        /// </summary>
        private void chkCountryCodes_CheckedChanged(object sender, EventArgs e)
        {
            btnCleanCountry.Enabled = chkCleanCountry.Checked;

            pnlCleanCountry.Height = (chkCleanCountry.Checked) ? 48 : m_cClosedHeight;

            ResizeCleaningOptions();
        }

        /// <summary>
        /// Stacks each visible panel group below pnlCleanCountry with a 1-pixel gap, e.g. country
        /// Top 0 and Height 48 put the next panel at Top 49. Each group starts directly under the
        /// country panel.
        /// </summary>
        private void ResizeCleaningOptions()
        {
            if (pnlCleanStatus.Visible)
            {
                pnlCleanStatus.Top = pnlCleanCountry.Top + pnlCleanCountry.Height + 1;
                pnlCleanSOG.Top = pnlCleanStatus.Top + pnlCleanStatus.Height + 1;
                pnlCleanNumReports.Top = pnlCleanSOG.Top + pnlCleanSOG.Height + 1;
                pnlRemoveDup.Top = pnlCleanNumReports.Top + pnlCleanNumReports.Height + 1;
                pnlCleanNoStatic.Top = pnlRemoveDup.Top + pnlRemoveDup.Height + 1;
            }

            if (pnlCleanVoyageTimes.Visible)
            {
                pnlCleanVoyageTimes.Top = pnlCleanCountry.Top + pnlCleanCountry.Height + 1;
                pnlCleanCargo.Top = pnlCleanVoyageTimes.Top + pnlCleanVoyageTimes.Height + 1;
            }

            if (pnlCleanVesselName.Visible)
            {
                pnlCleanVesselName.Top = pnlCleanCountry.Top + pnlCleanCountry.Height + 1;
                pnlCleanVesselIMO.Top = pnlCleanVesselName.Top + pnlCleanVesselName.Height + 1;
                pnlCleanVesselCallsign.Top = pnlCleanVesselIMO.Top + pnlCleanVesselIMO.Height + 1;
                pnlCleanVesselShiptype.Top = pnlCleanVesselCallsign.Top + pnlCleanVesselCallsign.Height + 1;
                pnlCleanVesselDimensions.Top = pnlCleanVesselShiptype.Top + pnlCleanVesselShiptype.Height + 1;
                pnlVesselInconsistent.Top = pnlCleanVesselDimensions.Top + pnlCleanVesselDimensions.Height + 1;
            }

            // Panels take the narrower width while the container shows a vertical scrollbar, the
            // full width otherwise; pnlBaseDist is resized here but never moved.
            bool bVScrollVis = pnlCleanContainer.VerticalScroll.Visible;

            pnlCleanCountry.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanStatus.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanSOG.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanNumReports.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlBaseDist.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlRemoveDup.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanNoStatic.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVesselIMO.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVesselCallsign.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVesselShiptype.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanCargo.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVesselName.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVesselDimensions.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlCleanVoyageTimes.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlVesselInconsistent.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;

            RefreshCleaningPanels();
        }

        /// <summary>
        /// Each query panel that is visible is placed directly under pnlQueryCountry, 1 pixel below
        /// it; widths follow the same scrollbar rule.
        /// </summary>
        private void ResizeQueryOptions()
        {
            if (pnlQueryStatus.Visible)
            {
                pnlQueryStatus.Top = pnlQueryCountry.Top + pnlQueryCountry.Height + 1;
            }

            if (pnlQueryCargo.Visible)
            {
                pnlQueryCargo.Top = pnlQueryCountry.Top + pnlQueryCountry.Height + 1;
            }

            if (pnlQueryVesselType.Visible)
            {
                pnlQueryVesselType.Top = pnlQueryCountry.Top + pnlQueryCountry.Height + 1;
            }

            bool bVScrollVis = pnlQueryContainer.VerticalScroll.Visible;

            pnlQueryCountry.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlQueryStatus.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlQueryCargo.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;
            pnlQueryVesselType.Width = (bVScrollVis) ? m_cSmallPanel : m_cFullPanel;

            RefreshQueryPanels();
        }

        /// <summary>
        /// Invalidate queues a repaint of each cleaning panel after its size or position changed.
        /// </summary>
        private void RefreshCleaningPanels()
        {
            pnlCleanCountry.Invalidate();
            pnlCleanStatus.Invalidate();
            pnlCleanSOG.Invalidate();
            pnlCleanNumReports.Invalidate();
            pnlBaseDist.Invalidate();
            pnlRemoveDup.Invalidate();
            pnlCleanNoStatic.Invalidate();
            pnlCleanVesselIMO.Invalidate();
            pnlCleanVesselCallsign.Invalidate();
            pnlCleanVesselShiptype.Invalidate();
            pnlCleanCargo.Invalidate();
            pnlCleanVesselName.Invalidate();
            pnlCleanVesselDimensions.Invalidate();
            pnlCleanVoyageTimes.Invalidate();
            pnlVesselInconsistent.Invalidate();
        }

        private void RefreshQueryPanels()
        {
            pnlQueryStatus.Invalidate();
            pnlQueryCargo.Invalidate();
            pnlQueryVesselType.Invalidate();
            pnlQueryCountry.Invalidate();
        }

        /// <summary>
        /// Edits the country code settings of the selected clean layer; with no selection it
        /// returns at once.
        /// </summary>
        private void btnMMSIOptions_Click(object sender, EventArgs e)
        {
            if (cmbCleanLayers.SelectedIndex < 0) return;

            frmQueryStatus pForm = new frmQueryStatus();
            pForm.Text = "Country Code Options";

            // The combo index selects the matching settings because both were filled in the same
            // order.
            LayerClean LQuery = m_aCleanLayers[cmbCleanLayers.SelectedIndex];
            pForm.StatusValues = LQuery.CleanCountryCodes;
            // Only an OK result replaces the stored values; cancel keeps the old ones.
            if (pForm.ShowDialog() == DialogResult.OK)
                LQuery.CleanCountryCodes = pForm.StatusValues;
            // A form shown with ShowDialog is not disposed on close, so it is disposed here.
            pForm.Dispose();

            // Writes the settings back at the same index, which keeps the change even if
            // LayerClean is a value type and LQuery is a copy.
            m_aCleanLayers[cmbCleanLayers.SelectedIndex] = LQuery;
        }

        /// <summary>
        /// Checked opens the callsign panel to 99 pixels, unchecked collapses it, then the cleaning
        /// panels are restacked.
        /// </summary>
        private void chkVesselCallsign_CheckedChanged(object sender, EventArgs e)
        {
            pnlCleanVesselCallsign.Height = (chkCleanVesselCallsign.Checked) ? 99 : m_cClosedHeight;
            ResizeCleaningOptions();
        }

        #endregion
    }
}

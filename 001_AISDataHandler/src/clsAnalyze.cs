/*
 * Computes summary statistics over AIS data sources and shows them either as rows in three grids
 * or as bar graphs on three tab pages, one pair each for broadcast points, voyages and vessels.
 * AnalyzeData walks InputData, opens each workspace and sends feature classes to
 * AnalyzeFeatureClass and tables to AnalyzeTable. AnalyzeFeatureClass filters features by a
 * polygon and reaches related voyage and vessel rows through relationship classes. Tabular results
 * become one column per dataset, with rows shared by label through AddRowToGrid. Graphical results
 * collect as GraphInformation subsets under keys in m_aAllGraphData and are drawn only at the end,
 * by PopulateGraphs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System.IO;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using TD.SandDock;
using System.Collections;
using ESRI.ArcGIS.Carto;
using Gigasoft.ProEssentials.Enums;
using System.Drawing;
using System.Data.OleDb;
using TabPage = TD.SandDock.TabPage;
using Point = System.Drawing.Point;
using Path = System.IO.Path;

namespace AISDataHandler
{
    /// <summary>
    /// Its grids, tab pages and options come in through properties, and the grids and tab pages
    /// must all be assigned before AnalyzeData runs, because they are used without null checks. One
    /// instance can be run repeatedly: each run of AnalyzeData first clears the rows, the extra
    /// columns, the graphs and the collected graph data left by the previous run.
    /// </summary>
    public class clsAnalyze
    {
        #region "Class Level Constants"
        /// <summary>
        /// Sizes of the Values arrays for the length, width and speed histograms. Those arrays keep
        /// these sizes whatever number of bins the bin tables return, while the draught histograms
        /// size their arrays from the bin count instead.
        /// </summary>
        private const int m_cNumLengths = 7;
        private const int m_cNumWidths = 5;
        private const int m_cNumDraughts = 9;
        private const int m_cNumSpeeds = 8;
        /// <summary>
        /// Keys into m_aAllGraphData, each naming one graph. Every dataset that asks for the
        /// statistic adds one subset under the key, so results from several datasets appear side by
        /// side in one graph as differently colored bars. Tables and broadcast layers use separate
        /// keys, so the same statistic read from a table and from a feature class lands on two
        /// different graphs.
        /// </summary>
        private const string m_cVesselLengthBroadcast = "Vessel_Length_Broadcast";
        private const string m_cVesselLengthTable = "Vessel_Length_Table";
        private const string m_cVesselWidthTable = "Vessel_Width_Table";
        private const string m_cVesselWidthBroadcast = "Vessel_Width_Broadcast";
        private const string m_cVesselTypeTable = "Vessel_Type_Table";
        private const string m_cVesselTypeBroadcast = "Vessel_Type_Broadcast";
        private const string m_cVoyageDraughtTable = "Voyage_Draft_Table";
        private const string m_cVoyageDraughtBroadcast = "Voyage_Draft_Broadcast";
        private const string m_cVoyageDraughtTracks = "Voyage_Draft_Tracks";
        private const string m_cVoyageCargoTable = "Voyage_Cargo_Table";
        private const string m_cVoyageCargoBroadcast = "Voyage_Cargo_Broadcast";
        private const string m_cVoyageCargoTracks = "Voyage_Cargo_Tracks";
        private const string m_cBroadcastStatus = "Broadcast_Status";
        private const string m_cBroadcastSpeed = "Broadcast_Speed";
        #endregion

        #region "Class Level Variables"
        /// <summary>
        /// One entry per data source. Its flags choose which statistics are computed, and its
        /// Layertype and Layername choose which grid and tab page receive the results.
        /// </summary>
        private List<LayerStatistics> m_aInputData = new List<LayerStatistics>();
        private DataGridView m_pGrdBroadcast;
        private DataGridView m_pGrdVessel;
        private DataGridView m_pGrdVoyage;
        private List<GraphInformation> m_aGraphInfo = new List<GraphInformation>();
        /// <summary>
        /// Maps each graph key constant to the GraphObject that collects its subsets during one
        /// run. It is filled by AnalyzeTable and AnalyzeFeatureClass, read by PopulateGraphs, and
        /// emptied at the start of AnalyzeData so subsets from an earlier run are not drawn again.
        /// </summary>
        private System.Collections.Hashtable m_aAllGraphData = new System.Collections.Hashtable();
        private TabPage m_pBroadcastGraph;
        private TabPage m_pVoyageGraph;
        private TabPage m_pVesselGraph;
        /// <summary>
        /// Geometry used to select features by location in AnalyzeFeatureClass. When it is null,
        /// each layer is filtered by its own area of interest instead.
        /// </summary>
        private IGeometry m_pAnalyzePolygon;
        /// <summary>
        /// Set by AnalyzeData from the return value of the last analysis routed to each grid, so
        /// each flag reports only the most recent dataset of that kind.
        /// </summary>
        private bool m_bBroadcastAnalyzed;
        private bool m_bVoyageAnalyzed;
        private bool m_bVesselAnalyzed;
        /// <summary>
        /// Chooses between the tabular and the graphical branch in AnalyzeTable and
        /// AnalyzeFeatureClass. Point and track counts for feature classes are written to the grid
        /// in either mode.
        /// </summary>
        private AnalyzeType m_iOutputType;
        /// <summary>
        /// Static, so one generator serves every instance and every call to RandomColor.
        /// </summary>
        private static Random m_pRandom = new Random();
        #endregion

        #region "Public Properties"
        /// <summary>
        /// Column 0 of each grid holds the row labels; AnalyzeData keeps that column, removes all
        /// later ones, and IsRowInGrid matches labels against it.
        /// </summary>
        public DataGridView BroadcastGrid
        {
            get { return m_pGrdBroadcast; }
            set { m_pGrdBroadcast = value; }
        }
        public DataGridView VoyageGrid
        {
            get { return m_pGrdVoyage; }
            set { m_pGrdVoyage = value; }
        }
        public DataGridView VesselGrid
        {
            get { return m_pGrdVessel; }
            set { m_pGrdVessel = value; }
        }
        /// <summary>
        /// Each graph for a tab page is added to its Controls collection, and AnalyzeData clears
        /// that collection at the start of a run.
        /// </summary>
        public TabPage BroadcastGraph
        {
            get { return m_pBroadcastGraph; }
            set { m_pBroadcastGraph = value; }
        }
        public TabPage VoyageGraph
        {
            get { return m_pVoyageGraph; }
            set { m_pVoyageGraph = value; }
        }
        public TabPage VesselGraph
        {
            get { return m_pVesselGraph; }
            set { m_pVesselGraph = value; }
        }
        public IGeometry AnalyzePolygon
        {
            get { return m_pAnalyzePolygon; }
            set { m_pAnalyzePolygon = value; }
        }
        public List<LayerStatistics> InputData
        {
            get { return m_aInputData; }
            set { m_aInputData = value; }
        }
        /// <summary>
        /// Written by AnalyzeData; a value of true means the last dataset sent to that grid
        /// finished without an exception.
        /// </summary>
        public bool BroadcastAnalyzed
        {
            get { return m_bBroadcastAnalyzed; }
            set { m_bBroadcastAnalyzed = value; }
        }
        public bool VoyageAnalyzed
        {
            get { return m_bVoyageAnalyzed; }
            set { m_bVoyageAnalyzed = value; }
        }
        public bool VesselAnalyzed
        {
            get { return m_bVesselAnalyzed; }
            set { m_bVesselAnalyzed = value; }
        }
        public AnalyzeType OutputType
        {
            get { return m_iOutputType; }
            set { m_iOutputType = value; }
        }
        #endregion

        #region "Class Level Methods"
        /// <summary>
        /// Runs the whole analysis in a fixed order: clear previous output, analyze every selected
        /// dataset into the grids or into m_aAllGraphData, sort and size the grids, then draw the
        /// graphs. Graphs must be drawn last, because a graph key can collect subsets from several
        /// datasets and must hold all of them when the graph control is built.
        /// </summary>
        public void AnalyzeData()
        {
            //clear the values grids
            m_pGrdBroadcast.Rows.Clear();
            m_pGrdVoyage.Rows.Clear();
            m_pGrdVessel.Rows.Clear();

            //clear what an earlier run added: the dataset columns after the label column, and the graphs
            DataGridView[] aGrids = { m_pGrdBroadcast, m_pGrdVoyage, m_pGrdVessel };
            foreach (DataGridView pGrid in aGrids)
            {
                // Removing index 1 shifts the next column into that slot, so repeating it until
                // one column remains strips every dataset column: columns 0,1,2 become 0,2 and
                // then just 0.
                while (pGrid.Columns.Count > 1)
                {
                    pGrid.Columns.RemoveAt(1);
                }
            }
            // The tab pages are emptied before new graphs are added, because AddGraphObject
            // divides each page's height among all controls on it and stale graphs would take a
            // share.
            m_pBroadcastGraph.Controls.Clear();
            m_pVoyageGraph.Controls.Clear();
            m_pVesselGraph.Controls.Clear();
            // Without this, graph keys from a previous run would still hold their old subsets and
            // the new run would append to them.
            m_aAllGraphData.Clear();

            //start going through the data in each of the tables
            string sLayername;
            string sDatasource;
            string sAppendVariable;
            int iUnderScoreIndex;
            IWorkspace pWorkspace;
            foreach (LayerStatistics pStatistics in m_aInputData)
            {
                //do we have any reason to look at this table
                if (ItemsChecked(pStatistics))
                {
                    sLayername = pStatistics.Layername;
                    sDatasource = pStatistics.Workspace;
                    sAppendVariable = "";

                    //find underscore in layer name
                    iUnderScoreIndex = sLayername.IndexOf('_');

                    //get the append variable
                    if (iUnderScoreIndex > -1) sAppendVariable = sLayername.Substring(iUnderScoreIndex);

                    // The workspace is opened from the stored path, and it is used for coded value
                    // domains and units as well as for finding tables.
                    pWorkspace = clsStatic.OpenWorkspace(sDatasource);

                    //feature class or a table
                    if (pStatistics.Layertype == "FeatureClass")
                    {
                        //voyage tracks layer or a broadcat points
                        if (sLayername.Contains("_Tracks"))
                        {
                            // Each assignment overwrites the flag, so when two voyage datasets are
                            // analyzed the flag reflects only the second one.
                            m_bVoyageAnalyzed = AnalyzeFeatureClass(clsStatic.GetLayerFromMap(sDatasource, sLayername), pStatistics, pWorkspace, m_pGrdVoyage, m_pVoyageGraph, sAppendVariable);
                        }
                        else
                        {
                            m_bBroadcastAnalyzed = AnalyzeFeatureClass(clsStatic.GetLayerFromMap(sDatasource, sLayername), pStatistics, pWorkspace, m_pGrdBroadcast, m_pBroadcastGraph, sAppendVariable);
                        }
                    }
                    else if (pStatistics.Layertype == "Table")
                    {
                        //a vessel table or voyage table
                        if (sLayername.StartsWith("Vessel"))
                        {
                            m_bVesselAnalyzed = AnalyzeTable(sDatasource, sLayername, pStatistics, pWorkspace, m_pGrdVessel, m_pVesselGraph);
                        }
                        else if (sLayername.StartsWith("Voyage"))
                        {
                            m_bVoyageAnalyzed = AnalyzeTable(sDatasource, sLayername, pStatistics, pWorkspace, m_pGrdVoyage, m_pVoyageGraph);
                        }
                    }
                }
            }

            //sort each set of values
            m_pGrdBroadcast.Sort(m_pGrdBroadcast.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
            // Setting AllCells sizes every column to its content once; switching back to None
            // stops the grid from re-measuring on later edits.
            m_pGrdBroadcast.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            m_pGrdBroadcast.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;//avoild user auto sizeing columns (takes a long time)
            m_pGrdBroadcast.AllowUserToResizeColumns = true; //still allow user to resize

            //sort each set of values
            m_pGrdVoyage.Sort(m_pGrdVoyage.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
            m_pGrdVoyage.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            m_pGrdVoyage.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;//avoild user auto sizeing columns (takes a long time)
            m_pGrdVoyage.AllowUserToResizeColumns = true; //still allow user to resize

            //sort each set of values
            m_pGrdVessel.Sort(m_pGrdVessel.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
            m_pGrdVessel.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            m_pGrdVessel.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;//avoild user auto sizeing columns (takes a long time)
            m_pGrdVessel.AllowUserToResizeColumns = true; //still allow user to resize

            //create the graphs from the collected graph data
            PopulateGraphs();
        }
        /// <summary>
        /// Builds one graph control per key in m_aAllGraphData. Hashtable enumeration order is not
        /// tied to insertion order, so the top-to-bottom order of graphs on a tab page can differ
        /// from the order the statistics were requested.
        /// </summary>
        private void PopulateGraphs()
        {
            foreach (string sKey in m_aAllGraphData.Keys)
            {
                GraphObject pObject = (GraphObject)m_aAllGraphData[sKey];

                AddGraphObject(pObject);
            }
        }
        /// <summary>
        /// Builds one bar graph whose subsets are the datasets and whose points are the union of
        /// every subset's captions, then adds it to the tab page and restacks all controls on that
        /// page. Any exception is shown as a message and stops building this graph only.
        /// </summary>
        private void AddGraphObject(GraphObject pObject)
        {
            try
            {
                Gigasoft.ProEssentials.Pego grfValues;
                Hashtable aUniqueValues = new Hashtable();
                int iCount;
                string sCaption;

                //create a new graph
                grfValues = new Gigasoft.ProEssentials.Pego();

                //determine size
                grfValues.PeData.Subsets = pObject.GraphData.Count;
                iCount = 0;
                // Captions are numbered in first-seen order across subsets. With subset 0
                // captioned "A","B" and subset 1 captioned "B","C", the map becomes A→0, B→1, C→2,
                // giving three points; a subset lacking a caption leaves that point unset for its
                // row.
                for (int i = 0; i < pObject.GraphData.Count; i++)
                {
                    //each subset has a index in an array assoicated for its label
                    GraphInformation pGraphInfo = pObject.GraphData[i];

                    //each set of values has a set of captions
                    foreach (string caption in pGraphInfo.Captions)
                    {
                        if (!aUniqueValues.ContainsKey(caption))
                        {
                            aUniqueValues.Add(caption, iCount);
                            iCount++;
                        }
                    }
                }

                grfValues.PeData.Points = aUniqueValues.Count;

                //the labels and captions for a graph
                foreach (string caption in aUniqueValues.Keys)
                {
                    grfValues.PeString.PointLabels[(int)aUniqueValues[caption]] = caption;
                }

                //populate the graphs
                for (int i = 0; i < pObject.GraphData.Count; i++)
                {
                    GraphInformation pGraphInfo = pObject.GraphData[i];
                    PopulateGraph(grfValues, i, aUniqueValues, pGraphInfo, pObject.MainTitle);
                }

                //add to form
                pObject.ActiveTabPage.Controls.Add(grfValues);
                grfValues.Visible = true;

                //arrange controls on tab page
                for (int i = 0; i < pObject.ActiveTabPage.Controls.Count; i++)
                {
                    Control pControl = pObject.ActiveTabPage.Controls[i];
                    pControl.Location = new Point(0, i * (pObject.ActiveTabPage.Height / pObject.ActiveTabPage.Controls.Count));
                    pControl.Size = new Size(pObject.ActiveTabPage.Width, pObject.ActiveTabPage.Height / pObject.ActiveTabPage.Controls.Count);
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        /// <summary>
        /// Drains a feature cursor into an ArcObjects set, so the features can be enumerated
        /// several times later through Reset and Next. The cursor is read until NextFeature returns
        /// null; an empty cursor gives an empty set.
        /// </summary>
        private ISet GetSetFromFeatureCursor(IFeatureCursor pFeatureCursor)
        {
            //get the set of features for related object frm a feature layer
            ISet pSet = new SetClass();
            IFeature pFeature = null;

            do
            {
                pFeature = pFeatureCursor.NextFeature();
                if (pFeature != null)
                {
                    pSet.Add(pFeature);
                }
            } while (pFeature != null);
            return pSet;
        }
        /// <summary>
        /// Same draining loop as GetSetFromFeatureCursor, but for rows from a plain table cursor.
        /// </summary>
        private ISet GetSetFromCursor(ICursor pCursor)
        {
            ISet pSet = new SetClass();
            IRow pRow = null;

            do
            {
                pRow = pCursor.NextRow();
                if (pRow != null)
                {
                    pSet.Add(pRow);
                }
            } while (pRow != null);
            return pSet;
        }
        /// <summary>
        /// Opens the named relationship class in the layer's workspace and returns the objects
        /// related to the given features. If the class cannot be opened or any step throws, an
        /// empty set is returned, so callers treat a missing relationship as having no related
        /// rows.
        /// </summary>
        private ISet GetRelatedObjects(IFeatureLayer pFeatureLayer, ISet pFeatureSet, string sRelClassName)
        {
            ISet pRelatedSet = new SetClass();

            try
            {
                IDataset pDataSet = (IDataset)pFeatureLayer;
                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)pDataSet.Workspace;
                IRelationshipClass pRelClass = pFWorkspace.OpenRelationshipClass(sRelClassName);

                if (pRelClass != null)
                {
                    // The set may have been enumerated already, so its position is reset before
                    // handing it to the relationship class.
                    pFeatureSet.Reset();
                    pRelatedSet = pRelClass.GetObjectsRelatedToObjectSet(pFeatureSet);
                    // Reset so the caller's first Next returns the first related object.
                    pRelatedSet.Reset();
                }
            }
            catch
            {
            }
            return pRelatedSet;
        }
        /// <summary>
        /// True when at least one of the eleven statistic flags is set; AnalyzeData uses it to
        /// decide whether a dataset is worth opening at all.
        /// </summary>
        private bool ItemsChecked(LayerStatistics pStatistics)
        {
            bool bReturn = false;

            if (pStatistics.AverageDraught) bReturn = true;
            if (pStatistics.AverageLength) bReturn = true;
            if (pStatistics.AverageSpeed) bReturn = true;
            if (pStatistics.AverageWidth) bReturn = true;
            if (pStatistics.CountPositionPoints) bReturn = true;
            if (pStatistics.CountVoyageTracks) bReturn = true;
            if (pStatistics.ListCargo) bReturn = true;
            if (pStatistics.ListStatus) bReturn = true;
            if (pStatistics.ListType) bReturn = true;
            if (pStatistics.SumDistance) bReturn = true;
            if (pStatistics.SumTransitTime) bReturn = true;

            return bReturn;
        }
        /// <summary>
        /// Computes statistics for a stand-alone vessel or voyage table. In tabular mode it adds
        /// one grid column for the table and fills rows through ListStatistics and
        /// AverageStatistics; in graphical mode it adds one subset per requested statistic under
        /// the table graph keys. Returns true only when nothing threw.
        /// </summary>
        private bool AnalyzeTable(string sDatasource, string sTableName, LayerStatistics pStatistics, IWorkspace pWorkspace, DataGridView grdValues, TabPage pTabPage)
        {
            bool bReturn = false;

            try
            {
                ITable pTable;

                //get handle to the table in the map
                pTable = (ITable)clsStatic.GetTableFromMap(pWorkspace, sTableName);

                if (m_iOutputType == AnalyzeType.Tabular)
                {
                    //add a new column
                    int index = grdValues.Columns.Add(Path.GetFileName(sDatasource) + "\\" + sTableName, Path.GetFileName(sDatasource) + "\\" + sTableName);

                    //center the column
                    grdValues.Columns[index].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                    //list the number of records that appear for given classification
                    if (pStatistics.ListType) ListStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "VesselType", grdValues);
                    if (pStatistics.ListCargo) ListStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Cargo", grdValues);
                    if (pStatistics.ListStatus) ListStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Status", grdValues);

                    //get the average of a given numeric field
                    if (pStatistics.AverageWidth) AverageStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Width", grdValues);
                    if (pStatistics.AverageLength) AverageStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Length", grdValues);
                    if (pStatistics.AverageDraught) AverageStatistics(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Draught", grdValues);
                }
                else if (m_iOutputType == AnalyzeType.Graphical)
                {
                    //if a table has lengths included then grpah them
                    if (pStatistics.AverageLength)
                    {
                        // Each graph key is created on first use and reused by later datasets;
                        // every table requesting vessel lengths adds one more subset to the same
                        // graph.
                        if (!m_aAllGraphData.ContainsKey(m_cVesselLengthTable))
                        {
                            m_aAllGraphData.Add(m_cVesselLengthTable, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselLengthTable];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphLengths(pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Length"));
                        pGraphObject.MainTitle = "Vessel Lengths";
                    }
                    //if a table has widths then graph them
                    if (pStatistics.AverageWidth)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVesselWidthTable))
                        {
                            m_aAllGraphData.Add(m_cVesselWidthTable, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselWidthTable];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphWidths(pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Width"));
                        pGraphObject.MainTitle = "Vessel Widths";
                    }

                    //if the table has draughts
                    if (pStatistics.AverageDraught)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVoyageDraughtTable))
                        {
                            m_aAllGraphData.Add(m_cVoyageDraughtTable, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVoyageDraughtTable];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphDraught(pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Draught"));
                        pGraphObject.MainTitle = "Voyage Draughts";
                    }
                    //if the table has cargo values
                    if (pStatistics.ListCargo)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVoyageCargoTable))
                        {
                            m_aAllGraphData.Add(m_cVoyageCargoTable, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVoyageCargoTable];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphPercentages(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "Cargo", "Cargo Distribution"));
                        pGraphObject.MainTitle = "Cargo Distribution";
                    }
                    //if the table has vessel types
                    if (pStatistics.ListType)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVesselTypeTable))
                        {
                            m_aAllGraphData.Add(m_cVesselTypeTable, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselTypeTable];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphPercentages(pWorkspace, pTable, Path.GetFileName(sDatasource) + "\\" + sTableName, "VesselType", "Vessel Type Distribution"));
                        pGraphObject.MainTitle = "Vessel Type Distribution";
                    }
                }

                // Reached only when every call above completed; an exception skips it and the
                // method returns false.
                bReturn = true;
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return bReturn;
        }
        /// <summary>
        /// Counts how often each described value of a field occurs in a table and expresses each
        /// count as a percentage of all rows. Captions and Values are filled in the same loop, so
        /// Values[i] belongs to Captions[i] as PopulateGraph requires.
        /// </summary>
        private GraphInformation GraphPercentages(IWorkspace pWorkspace, ITable pTable, string sSubsetName, string sFieldName, string sAxisTitle)
        {
            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            try
            {
                // Passing false asks for a non-recycling cursor, so each NextRow returns a
                // separate row object rather than one reused buffer.
                ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                // An empty table returns the information with only its subset name, no captions
                // and no axis labels.
                if (pRow == null) return pInformation;

                int iTypeIndex = pRow.Fields.FindField(sFieldName);

                // If the field is missing, Values stays unset and Captions stays empty;
                // PopulateGraph then draws nothing for this subset because it loops over Captions.
                if (iTypeIndex >= 0)
                {
                    Hashtable aUniqueValues = new Hashtable();
                    int iRowCount = 0;
                    do
                    {
                        string sTableValue;
                        string sDescription;

                        //put the current value in a hastable of unique values
                        sTableValue = pRow.get_Value(iTypeIndex).ToString();
                        sDescription = GetCodedValue(sTableValue, sFieldName, pWorkspace);
                        if (!aUniqueValues.ContainsKey(sDescription))
                        {
                            aUniqueValues.Add(sDescription, 0);
                        }
                        aUniqueValues[sDescription] = (int)aUniqueValues[sDescription] + 1;

                        //go to the next record
                        iRowCount++;
                        pRow = pCursor.NextRow();
                    } while (pRow != null);

                    //go through and add the information to the graph information
                    pInformation.Values = new double[aUniqueValues.Keys.Count];
                    int iIndex = 0;
                    foreach (string sValue in aUniqueValues.Keys)
                    {
                        double dPercentage;

                        //calculate the percentage
                        dPercentage = (double.Parse(aUniqueValues[sValue].ToString()) / iRowCount);

                        //add caption and value
                        pInformation.Values[iIndex] = dPercentage * 100;
                        pInformation.Captions.Add(sValue);

                        iIndex++;
                    }
                }

                pInformation.XAxisLabel = sAxisTitle;
                pInformation.YAxisLabel = "Percentage (%)";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Same percentage count as the table overload, but over an ArcObjects set of related rows
        /// or features. The set is reset first because earlier statistics may have already
        /// enumerated it.
        /// </summary>
        private GraphInformation GraphPercentages(IWorkspace pWorkspace, ISet pSet, string sSubsetName, string sFieldName, string sAxisTitle)
        {
            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return pInformation;

                int iTypeIndex = pRow.Fields.FindField(sFieldName);

                if (iTypeIndex >= 0)
                {
                    Hashtable aUniqueValues = new Hashtable();
                    int iRowCount = 0;
                    do
                    {
                        string sTableValue;
                        string sDescription;

                        //put the current value in a hastable of unique values
                        sTableValue = pRow.get_Value(iTypeIndex).ToString();
                        sDescription = GetCodedValue(sTableValue, sFieldName, pWorkspace);
                        if (!aUniqueValues.ContainsKey(sDescription))
                        {
                            aUniqueValues.Add(sDescription, 0);
                        }
                        aUniqueValues[sDescription] = (int)aUniqueValues[sDescription] + 1;

                        //go to the next record
                        iRowCount++;
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);

                    //go through and add the information to the graph information
                    pInformation.Values = new double[aUniqueValues.Keys.Count];
                    int iIndex = 0;
                    foreach (string sValue in aUniqueValues.Keys)
                    {
                        double dPercentage;

                        //calculate the percentage
                        dPercentage = (double.Parse(aUniqueValues[sValue].ToString()) / iRowCount);

                        //add caption and value
                        pInformation.Values[iIndex] = dPercentage * 100;
                        pInformation.Captions.Add(sValue);

                        iIndex++;
                    }
                }

                pInformation.XAxisLabel = sAxisTitle;
                pInformation.YAxisLabel = "Percentage (%)";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Builds a width histogram for a table. Each row's Width is counted in the first bin from
        /// the WidthBins table that accepts it. The captions come from the bins, so the number of
        /// drawn points follows the bin table.
        /// </summary>
        private GraphInformation GraphWidths(ITable pTable, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("WidthBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            // The array has the fixed width size while captions follow the bin count;
            // PopulateGraph reads only as many values as there are captions.
            pInformation.Values = new double[m_cNumWidths];
            try
            {
                ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                if (pRow == null) return pInformation;

                int iWidthIndex = pRow.Fields.FindField(sFieldName);
                if (iWidthIndex >= 0)
                {
                    do
                    {
                        // The field value is cast straight to int, so the Width field must hold
                        // 32-bit integers; any other type throws and is caught below.
                        int iCurWidth = (int)pRow.get_Value(iWidthIndex);

                        // A bin with HighValue 0 is open-ended and accepts any value at or above
                        // LowValue; any other bin accepts LowValue through HighValue inclusive.
                        // With bins (0,10), (11,20), (21,0), a width of 15 skips the first bin and
                        // is counted in the second, while 30 falls to the third. A value that fits
                        // no bin is not counted.
                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurWidth < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurWidth < pBin.X || iCurWidth > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = pCursor.NextRow();
                    } while (pRow != null);
                }
                // Captions follow the same bins in the same order: LowValue 0 gives "< High",
                // HighValue 0 gives ">= Low", otherwise "Low-High". The bins above become "< 10",
                // "11-20" and ">= 21".
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Vessel Width (m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Set-based twin of the table overload, used for vessel rows reached through a
        /// relationship class from broadcast features.
        /// </summary>
        private GraphInformation GraphWidths(ISet pSet, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("WidthBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[m_cNumWidths];
            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return pInformation;

                int iWidthIndex = pRow.Fields.FindField(sFieldName);
                if (iWidthIndex >= 0)
                {
                    do
                    {
                        int iCurWidth = (int)pRow.get_Value(iWidthIndex);

                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurWidth < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurWidth < pBin.X || iCurWidth > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Vessel Width (m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Builds a speed-over-ground histogram from the features in the set using the SpeedBins
        /// table. Unlike the other histogram builders, it returns null for an empty set, and
        /// AnalyzeFeatureClass adds the result to the graph only when it is not null.
        /// </summary>
        private GraphInformation GraphSpeed(ISet pSet, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("SpeedBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[m_cNumSpeeds];
            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null)
                {
                    return null;
                }

                int iSpeedIndex = pRow.Fields.FindField(sFieldName);
                if (iSpeedIndex >= 0)
                {
                    do
                    {
                        // Rows with no speed are skipped without being counted in any bin.
                        if (!(pRow.get_Value(iSpeedIndex) is DBNull))
                        {
                            int iCurSpeed = (int)pRow.get_Value(iSpeedIndex);

                            for (int i = 0; i < aBins.Count; i++)
                            {
                                Point pBin = aBins[i];
                                if (pBin.Y == 0)
                                {
                                    if (iCurSpeed < pBin.X) continue;
                                }
                                else
                                {
                                    if (iCurSpeed < pBin.X || iCurSpeed > pBin.Y) continue;
                                }
                                pInformation.Values[i]++;
                                break;
                            }
                        }
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Speed Over Ground (knots)";
                // The Y axis is left unlabeled for this graph.
                pInformation.YAxisLabel = "";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// The caption-to-index map must be the one built in AddGraphObject. Values[i] is placed at
        /// the point of Captions[i], so both lists must have the same order. Only captioned values
        /// are drawn: an empty subset has no captions, and a fixed-size Values may be longer.
        /// </summary>
        private void PopulateGraph(Gigasoft.ProEssentials.Pego grfValues, int iSubset, System.Collections.Hashtable aUniqueValues, GraphInformation pInformation, string sMainTitle)
        {
            try
            {
                //header information
                grfValues.PePlot.Method = GraphPlottingMethod.Bar;
                grfValues.PeData.UsingYDataii = true;

                //populate the graph
                for (int i = 0; i < pInformation.Captions.Count; i++)
                {
                    int index = (int)aUniqueValues[pInformation.Captions[i]];
                    grfValues.PeData.Yii[iSubset, index] = pInformation.Values[i];
                }

                //fancy colors
                grfValues.PeColor.BitmapGradientMode = true;
                grfValues.PeColor.QuickStyle = QuickStyle.LightShadow;
                // Each subset is labeled with its dataset name and gets a color from RandomColor,
                // so colors differ from run to run.
                grfValues.PeString.SubsetLabels[iSubset] = pInformation.SubsetName;
                grfValues.PeColor.SubsetColors[iSubset] = RandomColor();
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            finally
            {
                //labels
                grfValues.PeString.XAxisLabel = pInformation.XAxisLabel;
                grfValues.PeString.YAxisLabel = pInformation.YAxisLabel;
                grfValues.PePlot.Option.GradientBars = 8;
                grfValues.PePlot.Option.LineShadows = true;
                grfValues.PeString.MainTitle = sMainTitle;
                grfValues.PeString.SubTitle = "";

                //perform the actual graphing
                grfValues.PeFunction.ReinitializeResetImage();
            }
        }
        /// <summary>
        /// A fully opaque color. Each channel is drawn from 0 to 254, because the upper bound of
        /// Next is exclusive. One generator serves every call, so colors drawn in quick
        /// succession differ.
        /// </summary>
        private Color RandomColor()
        {
            Color Randomcolor = Color.FromArgb(255, m_pRandom.Next(0, 255), m_pRandom.Next(0, 255), m_pRandom.Next(0, 255));
            return Randomcolor;
        }
        /// <summary>
        /// Builds a draught histogram for a table using the DraughtBins table. Here Values is sized
        /// from the bin count, so every bin has its own slot.
        /// </summary>
        private GraphInformation GraphDraught(ITable pTable, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("DraughtBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[aBins.Count];
            try
            {
                ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                if (pRow == null) return pInformation;

                int iDraughtIndex = pRow.Fields.FindField(sFieldName);
                if (iDraughtIndex >= 0)
                {
                    do
                    {
                        // As with widths, the Draught field must hold integers for this cast to
                        // succeed.
                        int iCurDraught = (int)pRow.get_Value(iDraughtIndex);

                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurDraught < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurDraught < pBin.X || iCurDraught > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = pCursor.NextRow();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Voyage Draught (1/10 m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Set-based twin of the table overload, fed with voyage rows: either those related to
        /// broadcast features or the track features themselves.
        /// </summary>
        private GraphInformation GraphDraught(ISet pSet, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("DraughtBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[aBins.Count];
            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return pInformation;

                int iDraughtIndex = pRow.Fields.FindField(sFieldName);
                if (iDraughtIndex >= 0)
                {
                    do
                    {
                        int iCurDraught = (int)pRow.get_Value(iDraughtIndex);

                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurDraught < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurDraught < pBin.X || iCurDraught > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Voyage Draught (1/10 m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Reads histogram bins from a table in a separate database and returns one Point per row,
        /// with X holding LowValue and Y holding HighValue. Only OleDbException is caught here and
        /// gives an empty or partial list; any other exception leaves this method.
        /// </summary>
        private List<Point> GetBinsFromTable(string sTablename)
        {
            List<Point> aBins = new List<Point>();

            // The database sits two directory levels above the executable file: for an executable
            // at ...\A\bin\app.exe the path becomes ...\A\AISDataHandler\AISDataHandler.mdb.
            string sGeodatabase = Path.GetDirectoryName(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)) + @"\AISDataHandler\AISDataHandler.mdb";

            string sConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sGeodatabase + ";Persist Security Info=False";
            OleDbConnection pConnection = new OleDbConnection(sConnection);
            // Ordering by ID fixes both the order in which bins are tried when counting and the
            // order of their captions.
            OleDbCommand pCommand = new OleDbCommand("SELECT * FROM " + sTablename + " ORDER BY ID ASC", pConnection);
            try
            {
                //open the connection
                pConnection.Open();

                //execute the reader
                OleDbDataReader pReader = pCommand.ExecuteReader();

                while (pReader.Read())
                {
                    Point pPoint;
                    pPoint = new Point();
                    // Both columns are cast directly to int, so they must be 32-bit integer
                    // columns.
                    pPoint.X = (int)pReader["LowValue"];
                    pPoint.Y = (int)pReader["HighValue"];
                    aBins.Add(pPoint);
                }

                //close the reader and connection
                pReader.Close();
                // The reader and connection are closed only on this path; an exception thrown
                // above skips these two calls.
                pConnection.Close();
            }
            catch (OleDbException ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return aBins;
        }
        /// <summary>
        /// Builds a vessel length histogram for a table using the LengthBins table, with the same
        /// bin rules as GraphWidths and a Values array of the fixed length size.
        /// </summary>
        private GraphInformation GraphLengths(ITable pTable, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("LengthBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[m_cNumLengths];
            try
            {
                ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                if (pRow == null) return pInformation;

                int iLengthIndex = pRow.Fields.FindField(sFieldName);
                if (iLengthIndex >= 0)
                {
                    do
                    {
                        int iCurLength = (int)pRow.get_Value(iLengthIndex);

                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurLength < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurLength < pBin.X || iCurLength > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = pCursor.NextRow();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Vessel Length (m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Set-based twin of the table overload, fed with vessel rows reached through a
        /// relationship class from broadcast features.
        /// </summary>
        private GraphInformation GraphLengths(ISet pSet, string sSubsetName, string sFieldName)
        {
            //get the list of bins
            List<Point> aBins = GetBinsFromTable("LengthBins");

            GraphInformation pInformation = new GraphInformation();

            pInformation.SubsetName = sSubsetName;
            pInformation.Values = new double[m_cNumLengths];
            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return pInformation;

                int iLengthIndex = pRow.Fields.FindField(sFieldName);
                if (iLengthIndex >= 0)
                {
                    do
                    {
                        int iCurLength = (int)pRow.get_Value(iLengthIndex);

                        for (int i = 0; i < aBins.Count; i++)
                        {
                            Point pBin = aBins[i];
                            if (pBin.Y == 0)
                            {
                                if (iCurLength < pBin.X) continue;
                            }
                            else
                            {
                                if (iCurLength < pBin.X || iCurLength > pBin.Y) continue;
                            }
                            pInformation.Values[i]++;
                            break;
                        }
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);
                }
                foreach (Point pBin in aBins)
                {
                    if (pBin.X == 0)
                    {
                        pInformation.Captions.Add("< " + pBin.Y.ToString());
                    }
                    else if (pBin.Y == 0)
                    {
                        pInformation.Captions.Add(">= " + pBin.X.ToString());
                    }
                    else
                    {
                        pInformation.Captions.Add(pBin.X.ToString() + "-" + pBin.Y.ToString());
                    }
                }

                pInformation.XAxisLabel = "Vessel Length (m)";
                pInformation.YAxisLabel = "Number of Vessels";
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return pInformation;
        }
        /// <summary>
        /// Averages an integer field over every row of a table and writes it, with two decimals,
        /// into this table's column of an "Average ..." row. It has no try block of its own, so any
        /// failure is caught by AnalyzeTable and the table's analysis stops there.
        /// </summary>
        private void AverageStatistics(IWorkspace pWorkspace, ITable pTable, string sCellName, string sFieldName, DataGridView grdValues)
        {
            ICursor pCursor = pTable.Search(null, false);
            IRow pRow = pCursor.NextRow();

            if (pRow == null) return;

            //see if our field is present in this table
            int iIndex = pRow.Fields.FindField(sFieldName);
            if (iIndex >= 0)
            {
                //count the records and total the value to calculate the average
                int iCount = 0;
                int iTotal = 0;
                do
                {
                    // Values are summed as integers, so lengths of 10, 20 and 25 give a total of
                    // 55 and an average of 55/3, shown as 18.33.
                    iTotal += (int)pRow.get_Value(iIndex);
                    iCount++;
                    pRow = pCursor.NextRow();
                } while (pRow != null);

                double dAverage = 0;
                if (iCount > 0) dAverage = (double)iTotal / (double)iCount;

                // The row label adds the units that clsStatic.GetUnitsFromGeoDatabase returns for
                // the field, and tables with the same field share that row.
                DataGridViewRow pGrdRow = AddRowToGrid(grdValues, "Average " + sFieldName + " " + clsStatic.GetUnitsFromGeoDatabase(pWorkspace, sFieldName));
                pGrdRow.Cells[sCellName].Value = dAverage.ToString("F2");
            }
        }
        /// <summary>
        /// Counts each described value of a field over a table and writes one row per description,
        /// such as "Cargo: Tanker", holding that description's share of all rows in this table's
        /// column. Rows are shared with other datasets that report the same description.
        /// </summary>
        private void ListStatistics(IWorkspace pWorkspace, ITable pTable, string sCellName, string sFieldName, DataGridView grdValues)
        {
            try
            {
                ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                if (pRow == null) return;

                //see if our field is present in this table
                int iIndex = pRow.Fields.FindField(sFieldName);
                if (iIndex >= 0)
                {
                    //hash table of counts and row identifiers
                    Hashtable aCounts = new Hashtable();

                    //count the records and total the value to calculate the average
                    int iCount = 0;
                    do
                    {
                        string sTableValue;
                        string sDescription;

                        //get the table value
                        sTableValue = pRow.get_Value(iIndex).ToString();

                        //get the description from the coded value domain

                        sDescription = GetCodedValue(sTableValue, sFieldName, pWorkspace);

                        //add to the hash table
                        if (!aCounts.ContainsKey(sDescription))
                        {
                            aCounts.Add(sDescription, 0);
                        }
                        aCounts[sDescription] = (int)aCounts[sDescription] + 1;
                        iCount++;
                        pRow = pCursor.NextRow();
                    } while (pRow != null);

                    foreach (string sDescription in aCounts.Keys)
                    {
                        // A share of 3 out of 4 rows gives 0.75, which the "P2" format shows as a
                        // percentage with two decimals.
                        double dPercentage = (double.Parse((aCounts[sDescription]).ToString()) / iCount);

                        DataGridViewRow pGrdRow = AddRowToGrid(grdValues, sFieldName + ": " + sDescription);
                        pGrdRow.Cells[sCellName].Value = dPercentage.ToString("P2"); ;
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        /// <summary>
        /// Set-based average used for broadcast speed and related voyage and vessel rows. A null
        /// set, which AnalyzeFeatureClass passes when a layer has no related rows of that kind,
        /// writes nothing.
        /// </summary>
        private void AverageStatistics(IWorkspace pWorkspace, ISet pSet, string sCellName, string sFieldName, DataGridView grdValues)
        {
            if (pSet == null) return;

            try
            {
                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return;

                //see if our field is present in this table
                int iIndex = pRow.Fields.FindField(sFieldName);
                if (iIndex >= 0)
                {
                    //count the records and total the value to calculate the average
                    int iCount = 0;
                    int iTotal = 0;
                    do
                    {
                        // The sum is an int, so the field must hold integers and the total is
                        // built the same way as in the table overload.
                        iTotal += (int)pRow.get_Value(iIndex);
                        iCount++;
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);

                    double dAverage = 0;
                    if (iCount > 0) dAverage = (double)iTotal / (double)iCount;

                    //add a row to the datagridview control
                    DataGridViewRow pGrdRow = AddRowToGrid(grdValues, "Average " + sFieldName + " " + clsStatic.GetUnitsFromGeoDatabase(pWorkspace, sFieldName));
                    pGrdRow.Cells[sCellName].Value = dAverage.ToString("F2");
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        /// <summary>
        /// Set-based twin of the table overload; a null or empty set writes no rows, and a missing
        /// field also writes nothing.
        /// </summary>
        private void ListStatistics(IWorkspace pWorkspace, ISet pSet, string sCellName, string sFieldName, DataGridView grdValues)
        {
            try
            {
                if (pSet == null) return;

                pSet.Reset();
                IRow pRow = (IRow)pSet.Next();

                if (pRow == null) return;

                //see if our field is present in this table
                int iIndex = pRow.Fields.FindField(sFieldName);
                if (iIndex >= 0)
                {
                    //hash table of counts and row identifiers
                    Hashtable aCounts = new Hashtable();

                    //count the records and total the value to calculate the average
                    int iCount = 0;
                    do
                    {
                        string sTableValue;
                        string sDescription;

                        //get the table value
                        sTableValue = pRow.get_Value(iIndex).ToString();

                        //get the description from the coded value domain
                        sDescription = GetCodedValue(sTableValue, sFieldName, pWorkspace);

                        //add to the hash table
                        if (!aCounts.ContainsKey(sDescription))
                        {
                            aCounts.Add(sDescription, 0);
                        }
                        aCounts[sDescription] = (int)aCounts[sDescription] + 1;
                        iCount++;
                        pRow = (IRow)pSet.Next();
                    } while (pRow != null);

                    foreach (string sDescription in aCounts.Keys)
                    {
                        double dPercentage = (double.Parse((aCounts[sDescription]).ToString()) / iCount);

                        DataGridViewRow pGrdRow = AddRowToGrid(grdValues, sFieldName + ": " + sDescription);
                        pGrdRow.Cells[sCellName].Value = dPercentage.ToString("P2"); ;
                    }
                }
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        /// <summary>
        /// Returns the grid row with the given label, adding it first if no row has it. Because
        /// rows are found by label, every dataset column reuses the same row for the same
        /// statistic.
        /// </summary>
        private DataGridViewRow AddRowToGrid(DataGridView grdValues, string sRowName)
        {
            DataGridViewRow pRow = null;
            int iRowIndex = IsRowInGrid(grdValues, sRowName);
            if (iRowIndex < 0)
            {
                // Rows.Add with one value puts the label in column 0 and returns the new row's
                // index.
                iRowIndex = grdValues.Rows.Add(sRowName);
            }
            pRow = grdValues.Rows[iRowIndex];
            return pRow;
        }
        /// <summary>
        /// Returns the index of the first row whose column-0 text matches the label ignoring case,
        /// or -1. For rows "A","B", searching "b" returns 1; searching "C" runs through both rows,
        /// leaves i at 2, equal to the row count, and becomes -1.
        /// </summary>
        private int IsRowInGrid(DataGridView grdValues, string sRowName)
        {
            int i = 0;
            foreach (DataGridViewRow pRow in grdValues.Rows)
            {
                if (pRow.Cells[0].Value.ToString().ToUpper() == sRowName.ToUpper())
                {
                    break;
                }
                i++;
            }

            if (i == grdValues.Rows.Count)
            {
                i = -1;
            }
            return i;
        }
        /// <summary>
        /// Analyzes one feature layer: selects its features that intersect the analysis polygon,
        /// collects them into a set, finds related voyage and vessel rows, and then fills grid rows
        /// or graph subsets. Broadcast layers reach voyages and vessels through relationship
        /// classes named with the layer suffix; voyage track layers use their own features as the
        /// voyage set. Returns true only when no exception was thrown.
        /// </summary>
        private bool AnalyzeFeatureClass(IFeatureLayer pFeatureLayer, LayerStatistics pStatistics, IWorkspace pWorkspace, DataGridView grdValues, TabPage pTabPage, string sSuffix)
        {
            bool bReturn = false;

            try
            {
                int iIndex;

                //get filename and layername of these objects
                IDataset pDataset = (IDataset)pFeatureLayer;
                // Column and cell names use the workspace file name and the dataset name, so every
                // cell written below must use exactly this "file\layer" string.
                string sFilename = Path.GetFileName(pDataset.Workspace.PathName);
                string sLayername = pDataset.Name;

                //get the polygon used to to select objects with
                IGeometry pAnalyzePolygon = m_pAnalyzePolygon;
                if (pAnalyzePolygon == null)
                {
                    // When no polygon was given, each layer is filtered by its own area of
                    // interest.
                    pAnalyzePolygon = pFeatureLayer.AreaOfInterest;
                }

                //add a new column
                iIndex = grdValues.Columns.Add(sFilename + "\\" + sLayername, sFilename + "\\" + sLayername);

                //center the column
                grdValues.Columns[iIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                //get handle to the feature class in the geodatabase
                IFeatureClass pFeatureClass = pFeatureLayer.FeatureClass;

                //set up a spatial filter and select by location
                IFeatureCursor pFeatureCursor = null;

                //apply a spatial filter
                ISpatialFilter pSpatialFilter = new SpatialFilterClass();
                // The filter keeps features whose shape intersects the polygon, whether the
                // polygon was given or taken from the layer's area of interest.
                pSpatialFilter.GeometryField = pFeatureClass.ShapeFieldName;
                pSpatialFilter.Geometry = pAnalyzePolygon;
                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                //query filter
                IQueryFilter pQueryFilter = pSpatialFilter;

                //select by location through the layer, so that its query applies
                IFeatureSelection pSelection = (IFeatureSelection)pFeatureLayer;
                // The selection replaces any earlier selection on the layer and is shown on the
                // map; the statistics themselves come from the search below, not from this
                // selection.
                pSelection.SelectFeatures(pQueryFilter, esriSelectionResultEnum.esriSelectionResultNew, false);
                pSelection.SelectionChanged();

                //refresh document
                ISelectionEvents pEvents = (ISelectionEvents)(ArcMap.Document.FocusMap);
                // The map is told the selection changed, and only the selection drawing phase is
                // redrawn rather than the whole view.
                pEvents.SelectionChanged();
                ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);

                //get a feature cursor and population values
                pFeatureCursor = pFeatureLayer.Search(pQueryFilter, false);

                //list the broadcats in the set
                ISet pSet = GetSetFromFeatureCursor(pFeatureCursor);

                //get a set of related voyage records
                ISet pVoyageSet = null;
                ISet pVesselSet = null;
                // When the fields match the broadcast list, both related sets come from
                // relationship classes; when they match the voyage list, the tracks themselves are
                // the voyage rows and the vessel set stays null. For any other layer both sets
                // stay null and the related statistics write nothing.
                if (clsStatic.IsLayerType(pFeatureClass.Fields, clsStatic.GetBroadcastFields()))
                {
                    pVoyageSet = GetRelatedObjects(pFeatureLayer, pSet, "Broadcast" + sSuffix + "HasVoyage" + sSuffix);
                    pVesselSet = GetRelatedObjects(pFeatureLayer, pSet, "Broadcast" + sSuffix + "HasVessel" + sSuffix);
                }
                else if (clsStatic.IsLayerType(pFeatureClass.Fields, clsStatic.GetVoyageFields()))
                {
                    pVoyageSet = pSet;
                }

                //if they want the count of the number of points
                if (pStatistics.CountPositionPoints)
                {
                    // Both counts are the number of features that passed the spatial filter; they
                    // are written in tabular and graphical mode alike.
                    int iCount = pSet.Count;
                    DataGridViewRow pGrdRow = AddRowToGrid(grdValues, "Position Points");
                    pGrdRow.Cells[sFilename + "\\" + sLayername].Value = iCount.ToString();
                }
                //if they want the number of voyage tracks
                if (pStatistics.CountVoyageTracks)
                {
                    int iCount = pSet.Count;
                    DataGridViewRow pGrdRow = AddRowToGrid(grdValues, "Voyage Tracks");
                    pGrdRow.Cells[sFilename + "\\" + sLayername].Value = iCount.ToString();
                }
                //if we are doing a numeric summary of the data
                if (m_iOutputType == AnalyzeType.Tabular)
                {
                    //average the speed
                    if (pStatistics.AverageSpeed)
                    {
                        AverageStatistics(pWorkspace, pSet, sFilename + "\\" + sLayername, "SOG", grdValues);
                    }
                    //list the statuses
                    if (pStatistics.ListStatus)
                    {
                        ListStatistics(pWorkspace, pSet, sFilename + "\\" + sLayername, "Status", grdValues);
                    }
                    //list the cargo types
                    if (pStatistics.ListCargo)
                    {
                        ListStatistics(pWorkspace, pVoyageSet, sFilename + "\\" + sLayername, "Cargo", grdValues);
                    }
                    //list the vessel types
                    if (pStatistics.ListType)
                    {
                        ListStatistics(pWorkspace, pVesselSet, sFilename + "\\" + sLayername, "VesselType", grdValues);
                    }
                    //average the durafht
                    if (pStatistics.AverageDraught)
                    {
                        AverageStatistics(pWorkspace, pVoyageSet, sFilename + "\\" + sLayername, "Draught", grdValues);
                    }
                    //average the length
                    if (pStatistics.AverageLength)
                    {
                        AverageStatistics(pWorkspace, pVesselSet, sFilename + "\\" + sLayername, "Length", grdValues);
                    }
                    //average the width
                    if (pStatistics.AverageWidth)
                    {
                        AverageStatistics(pWorkspace, pVesselSet, sFilename + "\\" + sLayername, "Width", grdValues);
                    }
                    if (pStatistics.SumDistance)
                    {
                        double dSum = 0;

                        //go through the set of rows
                        pSet.Reset();
                        // Every feature in the set is cast to a polyline, so this statistic
                        // expects a layer of line features such as voyage tracks.
                        IFeature pFeature = (IFeature)pSet.Next();

                        if (pFeature != null)
                        {
                            do
                            {
                                IPolyline pPolyline = (IPolyline)pFeature.Shape;
                                dSum += pPolyline.Length;
                                pFeature = (IFeature)pSet.Next();
                            } while (pFeature != null);
                        }

                        DataGridViewRow pGrdRow = AddRowToGrid(grdValues, "Total Distance");
                        // Lengths are in the layer's coordinate units, and "N0" rounds to whole
                        // numbers with group separators, so 12345.6 is shown as 12,346 in a
                        // typical culture.
                        pGrdRow.Cells[sFilename + "\\" + sLayername].Value = dSum.ToString("N0");
                    }
                }
                //if we are doing a graphical summary of the data (should be handled all grouped by layer type when we create the graphs later)
                else if (m_iOutputType == AnalyzeType.Graphical)
                {
                    // Both graph sets start empty rather than null, so a statistic whose related
                    // rows were not fetched yields a subset with no captions and draws nothing.
                    ISet pVoyageGraphSet = new SetClass();
                    ISet pVesselGraphSet = new SetClass();

                    if (pStatistics.ListCargo | pStatistics.AverageDraught)
                    {
                        if (clsStatic.IsLayerType(pFeatureLayer.FeatureClass.Fields, clsStatic.GetBroadcastFields()))
                        {
                            pVoyageGraphSet = GetRelatedObjects(pFeatureLayer, pSet, "Broadcast" + sSuffix + "HasVoyage" + sSuffix);
                        }
                        else if (clsStatic.IsLayerType(pFeatureLayer.FeatureClass.Fields, clsStatic.GetVoyageFields()))
                        {
                            pVoyageGraphSet = pSet;
                        }
                    }

                    // Vessel rows for graphs are always fetched through the broadcast-to-vessel
                    // relationship class; when the layer has none, GetRelatedObjects returns an
                    // empty set.
                    if (pStatistics.AverageLength | pStatistics.AverageWidth | pStatistics.ListType)
                    {
                        pVesselGraphSet = GetRelatedObjects(pFeatureLayer, pSet, "Broadcast" + sSuffix + "HasVessel" + sSuffix);
                    }

                    //graph the list of statuses
                    if (pStatistics.ListStatus)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cBroadcastStatus))
                        {
                            m_aAllGraphData.Add(m_cBroadcastStatus, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cBroadcastStatus];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        // sFilename is already a bare file name, so the subset name is the same
                        // "file\layer" string used for the grid column.
                        pGraphObject.GraphData.Add(GraphPercentages(pWorkspace, pSet, Path.GetFileName(sFilename) + "\\" + sLayername, "Status", "Status Distribution"));
                        pGraphObject.MainTitle = "Status Distribution";
                    }
                    //graph the speed
                    if (pStatistics.AverageSpeed)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cBroadcastSpeed))
                        {
                            m_aAllGraphData.Add(m_cBroadcastSpeed, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cBroadcastSpeed];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        GraphInformation pInformation = GraphSpeed(pSet, Path.GetFileName(sFilename) + "\\" + sLayername, "SOG");
                        // GraphSpeed returns null for an empty feature set, so no subset is added
                        // for it; other statistics add a subset even when empty.
                        if (pInformation != null) pGraphObject.GraphData.Add(pInformation);
                        pGraphObject.MainTitle = "SOG";
                    }
                    //graph the draughts
                    if (pStatistics.AverageDraught)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVoyageDraughtBroadcast))
                        {
                            m_aAllGraphData.Add(m_cVoyageDraughtBroadcast, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVoyageDraughtBroadcast];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphDraught(pVoyageGraphSet, Path.GetFileName(sFilename) + "\\" + sLayername, "Draught"));
                        pGraphObject.MainTitle = "Draught";
                    }
                    //graph the cargo types
                    if (pStatistics.ListCargo)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVoyageCargoBroadcast))
                        {
                            m_aAllGraphData.Add(m_cVoyageCargoBroadcast, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVoyageCargoBroadcast];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphPercentages(pWorkspace, pVoyageGraphSet, Path.GetFileName(sFilename) + "\\" + sLayername, "Cargo", "Cargo Type Distribution"));
                        pGraphObject.MainTitle = "Cargo Type Distribution";
                    }
                    //graph the vessel types
                    if (pStatistics.ListType)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVesselTypeBroadcast))
                        {
                            m_aAllGraphData.Add(m_cVesselTypeBroadcast, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselTypeBroadcast];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphPercentages(pWorkspace, pVesselGraphSet, Path.GetFileName(sFilename) + "\\" + sLayername, "VesselType", "Vessel Type Distribution"));
                        pGraphObject.MainTitle = "Vessel Type Distribution";
                    }
                    //graph the lengths
                    if (pStatistics.AverageLength)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVesselLengthBroadcast))
                        {
                            m_aAllGraphData.Add(m_cVesselLengthBroadcast, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselLengthBroadcast];

                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphLengths(pVesselGraphSet, Path.GetFileName(sFilename) + "\\" + sLayername, "Length"));
                        pGraphObject.MainTitle = "Vessel Lengths";
                    }
                    //graph the widths
                    if (pStatistics.AverageWidth)
                    {
                        if (!m_aAllGraphData.ContainsKey(m_cVesselWidthBroadcast))
                        {
                            m_aAllGraphData.Add(m_cVesselWidthBroadcast, new GraphObject());
                        }
                        GraphObject pGraphObject;
                        pGraphObject = (GraphObject)m_aAllGraphData[m_cVesselWidthBroadcast];
                        
                        //add to hashtable of generated graph info
                        pGraphObject.ActiveTabPage = pTabPage;
                        pGraphObject.GraphData.Add(GraphWidths(pVesselGraphSet, Path.GetFileName(sFilename) + "\\" + sLayername, "Width"));
                        pGraphObject.MainTitle = "Vessel Widths";
                    }
                }

                bReturn = true;
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            return bReturn;
        }
        /// <summary>
        /// Collects every feature from a cursor into a set, reading until NextFeature returns null;
        /// an empty cursor yields an empty set.
        /// </summary>
        private ISet GetVoyageTrackRows(IFeatureCursor pFeatureCursor)
        {
            ISet pSet = null;
            IFeature pFeature;
            pFeature = pFeatureCursor.NextFeature();
            pSet = new SetClass();

            //add every track feature to the set
            while (pFeature != null)
            {
                pSet.Add(pFeature);
                pFeature = pFeatureCursor.NextFeature();
            }

            return pSet;
        }
        /// <summary>
        /// Creates a geographic spatial reference for WGS 1984 through the spatial reference
        /// factory and sets its false origin and XY units. If setting them throws, the message is
        /// shown and the reference is returned without those settings.
        /// </summary>
        private ISpatialReference CreateGeographicSR()
        {
            ISpatialReference pReturn = null;

            //The following creates a spatial reference for geographic data in the WGS 1984 coordinate system.
            ISpatialReferenceFactory pSRF = new SpatialReferenceEnvironmentClass();
            IGeographicCoordinateSystem pGCS = pSRF.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);

            try
            {
                pReturn = pGCS;
                // The false origin is placed at longitude -180 and latitude -90, the lower-left
                // corner of the geographic range, with the given XY units value.
                pReturn.SetFalseOriginAndUnits(-180, -90, 1000000);
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            pGCS = null;
            pSRF = null;
            return pReturn;
        }
        /// <summary>
        /// Turns a stored code into its description using the workspace domain whose name equals
        /// sDomainName. If the domain is not a coded value domain, has no matching code, or any
        /// step throws, the raw code is returned unchanged.
        /// </summary>
        private string GetCodedValue(string sCode, string sDomainName, IWorkspace pWorkspace)
        {
            string sValue = sCode;

            try
            {
                IWorkspaceDomains pWSdomains = (IWorkspaceDomains)pWorkspace;
                IDomain pDomain = pWSdomains.get_DomainByName(sDomainName);

                if (pDomain.Type == esriDomainType.esriDTCodedValue)
                {
                    ICodedValueDomain pCodedValueDomain = (ICodedValueDomain)pDomain;
                    for (int i = 0; i < pCodedValueDomain.CodeCount; i++)
                    {
                        // Codes are compared as strings, so a stored value of 3 matches a domain
                        // code whose value prints as "3", and the first match wins.
                        if (pCodedValueDomain.get_Value(i).ToString() == sCode)
                        {
                            sValue = pCodedValueDomain.get_Name(i);
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return sValue;
        }
        #endregion
    }
}

// Stand-in for the host object library's map types (ESRI.ArcGIS.Carto): map, active view, graphics, feature and raster layers, standalone tables, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    #region Interfaces
    public enum esriViewDrawPhase { esriViewGeography = 2, esriViewGeoSelection = 4, esriViewGraphics = 8, esriViewAll = 255 }
    public enum esriSelectionResultEnum { esriSelectionResultNew }
    public interface ILayer
    {
        string Name { get; set; }
        IEnvelope AreaOfInterest { get; }
    }
    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; set; }
        IFeatureCursor Search(IQueryFilter pQueryFilter, bool bRecycling);
    }
    public interface IFeatureLayerDefinition
    {
        string DefinitionExpression { get; set; }
    }
    public interface IFeatureLayerDefinition2 : IFeatureLayerDefinition { }
    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; set; }
        void SelectionChanged();
        void SelectFeatures(IQueryFilter Filter, esriSelectionResultEnum Method, bool justOne);
    }
    public interface IDataLayer2
    {
        void Disconnect();
    }
    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int iIndex);
    }
    public interface IRasterRenderer
    {
        IRaster Raster { get; set; }
        void Update();
    }
    public interface IRasterStretchColorRampRenderer
    {
        IAlgorithmicColorRamp ColorRamp { get; set; }
    }
    public interface IRasterLayer : ILayer
    {
        void CreateFromDataset(IRasterDataset pRasterDataset);
        string FilePath { get; }
        IRaster Raster { get; }
        IRasterRenderer Renderer { get; set; }
    }
    public interface IEnumLayer
    {
        ILayer Next();
    }
    public interface IMap
    {
        int LayerCount { get; }
        ILayer get_Layer(int iIndex);
        IEnumLayer get_Layers(UID pUID, bool bRecursive);
        void AddLayer(ILayer pLayer);
        void DeleteLayer(ILayer pLayer);
        void MoveLayer(ILayer pLayer, int iToIndex);
    }
    public interface IActiveView
    {
        IEnvelope Extent { get; set; }
        void Refresh();
        void PartialRefresh(esriViewDrawPhase ePhase, object pData, IEnvelope pEnvelope);
    }
    public interface IElement
    {
        IGeometry Geometry { get; set; }
    }
    public interface IGraphicsContainer
    {
        void AddElement(IElement pElement, int iZOrder);
        void DeleteAllElements();
        void Reset();
        IElement Next();
    }
    public interface IStandaloneTable { }
    public interface IStandaloneTableCollection
    {
        int StandaloneTableCount { get; }
        IStandaloneTable get_StandaloneTable(int iIndex);
        void AddStandaloneTable(IStandaloneTable pTable);
    }
    public interface ITableCollection
    {
        void AddTable(ITable pTable);
    }
    public interface ISelectionEvents
    {
        void SelectionChanged();
    }
    #endregion

    #region Layers and tables
    /// <summary>
    /// A table seen through a map item: searches honour the item's definition expression.
    /// </summary>
    public abstract class TableViewBase : ITable, IDataset
    {
        internal abstract TableClass Source { get; }
        public string DefinitionExpression { get; set; } = "";

        string IDataset.Name { get { return Source.Name; } }
        public IWorkspace Workspace { get { return Source.Workspace; } }
        esriDatasetType IDataset.Type { get { return Source.Type; } }
        public IFields Fields { get { return Source.Fields; } }
        public int FindField(string sName) { return Source.FindField(sName); }
        internal CursorClass Query(IQueryFilter pQueryFilter) { return new CursorClass(Source, Source.Query(pQueryFilter, DefinitionExpression)); }
        ICursor ITable.Search(IQueryFilter pQueryFilter, bool bRecycling) { return Query(pQueryFilter); }
        ICursor ITable.Insert(bool bUseBuffering) { return Source.Insert(bUseBuffering); }
        IRow ITable.CreateRow() { return Source.CreateRow(); }
        int ITable.RowCount(IQueryFilter pQueryFilter) { return Source.Query(pQueryFilter, DefinitionExpression).Count; }
    }
    public class FeatureLayerClass : TableViewBase, IFeatureLayer, IFeatureLayerDefinition2, IFeatureSelection, IDataLayer2, IGeoDataset
    {
        internal override TableClass Source { get { return (TableClass)FeatureClass; } }
        public string Name { get; set; } = "";
        public IFeatureClass FeatureClass { get; set; }
        public IEnvelope AreaOfInterest { get { return Extent; } }
        public IEnvelope Extent { get { return ((IGeoDataset)FeatureClass).Extent; } }
        public ISpatialReference SpatialReference { get { return ((IGeoDataset)FeatureClass).SpatialReference; } }
        public IFeatureCursor Search(IQueryFilter pQueryFilter, bool bRecycling) { return Query(pQueryFilter); }
        public ISelectionSet SelectionSet { get; set; }
        public void SelectionChanged() { }
        public void SelectFeatures(IQueryFilter pFilter, esriSelectionResultEnum eMethod, bool bJustOne)
        {
            // This stub runs the query but does not put its features into the selection; it only
            // replaces SelectionSet with a new SelectionSetClass. ArcObjects, by contrast, selects
            // the features that satisfy the filter.
            Query(pFilter);
            SelectionSet = new SelectionSetClass();
        }
        public void Disconnect() { }
    }
    public class StandaloneTableClass : TableViewBase, IStandaloneTable, ITableDefinition
    {
        public ITable Table { get; set; }
        internal override TableClass Source { get { return (TableClass)Table; } }
    }
    public class RasterLayerClass : IRasterLayer
    {
        private IRasterDataset m_pDataset;
        public string Name { get; set; } = "";
        public IRasterRenderer Renderer { get; set; }
        public IRaster Raster { get { return m_pDataset == null ? null : m_pDataset.CreateDefaultRaster(); } }
        public IEnvelope AreaOfInterest { get { return m_pDataset == null ? new EnvelopeClass() : ((IGeoDataset)m_pDataset).Extent; } }
        public string FilePath { get { IDataset d = (IDataset)m_pDataset; return d == null ? "" : System.IO.Path.Combine(d.Workspace.PathName, d.Name); } }
        public void CreateFromDataset(IRasterDataset pRasterDataset)
        {
            m_pDataset = pRasterDataset;
            Name = ((IDataset)pRasterDataset).Name;
        }
    }
    /// <summary>
    /// Holds the ramp the layer is drawn with; Update has nothing to recompute here.
    /// </summary>
    public class RasterStretchColorRampRendererClass : IRasterRenderer, IRasterStretchColorRampRenderer
    {
        public IRaster Raster { get; set; }
        public IAlgorithmicColorRamp ColorRamp { get; set; }
        public void Update() { }
    }
    public class PolygonElementClass : IElement
    {
        public IGeometry Geometry { get; set; }
    }
    #endregion

    #region Map
    public interface IActiveViewEvents_Event
    {
        event Action<object> ItemAdded;
        event Action<object> ItemDeleted;
    }

    /// <summary>
    /// The map: its layers (index 0 on top), standalone tables, graphics and the extent the host shows.
    /// </summary>
    public class MapClass : IMap, IActiveView, IGraphicsContainer, IStandaloneTableCollection, ITableCollection, ISelectionEvents, IActiveViewEvents_Event
    {
        public event Action<object> ItemAdded;
        public event Action<object> ItemDeleted;
        #region Fields
        private readonly List<ILayer> m_aLayers = new List<ILayer>();
        private readonly List<IStandaloneTable> m_aTables = new List<IStandaloneTable>();
        private readonly List<IElement> m_aElements = new List<IElement>();
        private IEnvelope m_pExtent;
        private int m_iElement;
        #endregion

        #region IMap
        public int LayerCount { get { return m_aLayers.Count; } }
        public ILayer get_Layer(int iIndex) { return m_aLayers[iIndex]; }
        /// <summary>
        /// This stub ignores the UID and bRecursive and returns a copy of all top-level layers in
        /// order. ArcObjects returns only layers of the type the UID names and, when recursive,
        /// also the layers inside group layers.
        /// </summary>
        public IEnumLayer get_Layers(UID pUID, bool bRecursive) { return new EnumLayer(m_aLayers.ToList()); }
        public void AddLayer(ILayer pLayer) { m_aLayers.Insert(0, pLayer); ItemAdded?.Invoke(pLayer); }
        public void DeleteLayer(ILayer pLayer) { m_aLayers.Remove(pLayer); ItemDeleted?.Invoke(pLayer); }
        public void MoveLayer(ILayer pLayer, int iToIndex)
        {
            m_aLayers.Remove(pLayer);
            m_aLayers.Insert(Math.Min(iToIndex, m_aLayers.Count), pLayer);
        }
        #endregion

        #region IActiveView
        /// <summary>
        /// The extent set by the host, else the union of the layers' extents.
        /// </summary>
        public IEnvelope Extent
        {
            get
            {
                if (m_pExtent != null) return m_pExtent;
                EnvelopeClass e = new EnvelopeClass();
                foreach (ILayer l in m_aLayers) e.Union(l.AreaOfInterest);
                return e;
            }
            set { m_pExtent = value; }
        }
        /// <summary>
        /// Refresh and PartialRefresh do nothing in this stub, while ArcObjects redraws the whole
        /// view or the given draw phase and area.
        /// </summary>
        public void Refresh() { }
        public void PartialRefresh(esriViewDrawPhase ePhase, object pData, IEnvelope pEnvelope) { }
        public void SelectionChanged() { }
        #endregion

        #region Graphics
        /// <summary>
        /// This stub ignores the z-order argument and appends the element, while ArcObjects uses it
        /// to place the element in the container's order.
        /// </summary>
        public void AddElement(IElement pElement, int iZOrder) { m_aElements.Add(pElement); }
        public void DeleteAllElements() { m_aElements.Clear(); }
        public void Reset() { m_iElement = 0; }
        public IElement Next() { return m_iElement < m_aElements.Count ? m_aElements[m_iElement++] : null; }
        #endregion

        #region Tables
        public int StandaloneTableCount { get { return m_aTables.Count; } }
        public IStandaloneTable get_StandaloneTable(int iIndex) { return m_aTables[iIndex]; }
        public void AddStandaloneTable(IStandaloneTable pTable) { m_aTables.Add(pTable); ItemAdded?.Invoke(pTable); }
        public void AddTable(ITable pTable) { AddStandaloneTable(new StandaloneTableClass { Table = pTable }); }
        #endregion

        private class EnumLayer : IEnumLayer
        {
            private readonly List<ILayer> m_a;
            private int m_i;
            public EnumLayer(List<ILayer> a) { m_a = a; }
            public ILayer Next() { return m_i < m_a.Count ? m_a[m_i++] : null; }
        }
    }
    #endregion
}

// Stand-in for the host object library's geodatabase interfaces and enums (ESRI.ArcGIS.Geodatabase).
using System.Collections;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    #region Enums
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger = 0, esriFieldTypeInteger = 1, esriFieldTypeSingle = 2, esriFieldTypeDouble = 3,
        esriFieldTypeString = 4, esriFieldTypeDate = 5, esriFieldTypeOID = 6, esriFieldTypeGeometry = 7
    }
    public enum esriFeatureType { esriFTSimple = 1 }
    public enum esriDatasetType { esriDTAny = 1, esriDTFeatureClass = 5, esriDTTable = 10, esriDTRelationshipClass = 11, esriDTRasterDataset = 12 }
    public enum esriDomainType { esriDTRange = 1, esriDTCodedValue = 2 }
    public enum esriSplitPolicyType { esriSPTGeometryRatio = 0, esriSPTDuplicate = 1, esriSPTDefaultValue = 2 }
    public enum esriMergePolicyType { esriMPTSumValues = 0, esriMPTAreaWeighted = 1, esriMPTDefaultValue = 2 }
    public enum esriSchemaLock { esriSharedSchemaLock = 1, esriExclusiveSchemaLock = 2 }
    public enum esriRelCardinality { esriRelCardinalityOneToOne = 1, esriRelCardinalityOneToMany = 2, esriRelCardinalityManyToMany = 3 }
    public enum esriRelNotification { esriRelNotificationNone = 1, esriRelNotificationForward = 2, esriRelNotificationBackward = 3, esriRelNotificationBoth = 4 }
    public enum esriSpatialRelEnum { esriSpatialRelUndefined = 0, esriSpatialRelIntersects = 1 }
    public enum esriSelectionType { esriSelectionTypeIDSet = 1, esriSelectionTypeSnapshot = 2, esriSelectionTypeHybrid = 3 }
    public enum esriSelectionOption { esriSelectionOptionNormal = 1, esriSelectionOptionOnlyOne = 2, esriSelectionOptionEmpty = 3 }
    #endregion

    #region Workspaces and datasets
    public interface IWorkspace
    {
        string PathName { get; }
        IEnumDatasetName get_DatasetNames(esriDatasetType eType);
    }
    public interface IFeatureWorkspace
    {
        ITable OpenTable(string sName);
        IFeatureClass OpenFeatureClass(string sName);
        ITable CreateTable(string sName, IFields pFields, UID pCLSID, UID pEXTCLSID, string sConfigKeyword);
        IFeatureClass CreateFeatureClass(string sName, IFields pFields, UID pCLSID, UID pEXTCLSID, esriFeatureType eFeatureType, string sShapeFieldName, string sConfigKeyword);
        IRelationshipClass OpenRelationshipClass(string sName);
        IRelationshipClass CreateRelationshipClass(string sRelClassName, IObjectClass pOriginClass, IObjectClass pDestinationClass, string sForwardLabel, string sBackwardLabel,
            esriRelCardinality eCardinality, esriRelNotification eNotification, bool bIsComposite, bool bIsAttributed, IFields pRelAttrFields,
            string sOriginPrimaryKey, string sDestPrimaryKey, string sOriginForeignKey, string sDestForeignKey);
    }
    public interface IWorkspaceDomains
    {
        IEnumDomain Domains { get; }
        int AddDomain(IDomain pDomain);
        IDomain get_DomainByName(string sName);
    }
    public interface IWorkspaceName
    {
        string PathName { get; }
    }
    public interface IWorkspaceFactory
    {
        IWorkspace OpenFromFile(string sFileName, int hWnd);
        IWorkspaceName Create(string sParentDirectory, string sName, IPropertySet pConnectionProperties, int hWnd);
    }
    public interface IWorkspaceFactory2 : IWorkspaceFactory { }
    public interface IDataset
    {
        string Name { get; }
        IWorkspace Workspace { get; }
        esriDatasetType Type { get; }
    }
    public interface IDatasetName
    {
        string Name { get; }
        esriDatasetType Type { get; }
    }
    public interface IEnumDatasetName
    {
        IDatasetName Next();
        void Reset();
    }
    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
        IEnvelope Extent { get; }
    }
    public interface ISchemaLock
    {
        void ChangeSchemaLock(esriSchemaLock eSchemaLock);
    }
    public interface IClassSchemaEdit
    {
        void AlterDomain(string sFieldName, IDomain pDomain);
        void RegisterAsObjectClass(string sOIDFieldName, string sConfigKeyword);
    }
    #endregion

    #region Tables, rows and cursors
    public interface IClass
    {
        IFields Fields { get; }
        int FindField(string sName);
        bool HasOID { get; }
        string OIDFieldName { get; }
    }
    public interface ITable : IClass
    {
        ICursor Search(IQueryFilter pQueryFilter, bool bRecycling);
        ICursor Insert(bool bUseBuffering);
        ICursor Update(IQueryFilter pQueryFilter, bool bRecycling);
        IRow CreateRow();
        int RowCount(IQueryFilter pQueryFilter);
        ISelectionSet Select(IQueryFilter pQueryFilter, esriSelectionType eType, esriSelectionOption eOption, IWorkspace pSelectionContainer);
    }
    public interface IObjectClass : IClass
    {
        string AliasName { get; }
    }
    public interface IFeatureClass : IObjectClass
    {
        esriGeometryType ShapeType { get; }
        string ShapeFieldName { get; }
        IFeatureCursor Search(IQueryFilter pQueryFilter, bool bRecycling);
        IFeatureCursor Insert(bool bUseBuffering);
        IFeatureCursor Update(IQueryFilter pQueryFilter, bool bRecycling);
        IFeature CreateFeature();
        int FeatureCount(IQueryFilter pQueryFilter);
        ISelectionSet Select(IQueryFilter pQueryFilter, esriSelectionType eType, esriSelectionOption eOption, IWorkspace pSelectionContainer);
    }
    public interface ITableDefinition
    {
        string DefinitionExpression { get; set; }
    }
    public interface IRowBuffer
    {
        IFields Fields { get; }
        object get_Value(int iIndex);
        void set_Value(int iIndex, object pValue);
    }
    public interface IRow : IRowBuffer
    {
        int OID { get; }
        bool HasOID { get; }
        ITable Table { get; }
        void Store();
        void Delete();
    }
    public interface IFeatureBuffer : IRowBuffer
    {
        IGeometry Shape { get; set; }
    }
    public interface IFeature : IRow
    {
        IGeometry Shape { get; set; }
        IGeometry ShapeCopy { get; }
        IEnvelope Extent { get; }
    }
    public interface ICursor
    {
        IFields Fields { get; }
        int FindField(string sName);
        IRow NextRow();
        object InsertRow(IRowBuffer pBuffer);
        void UpdateRow(IRow pRow);
        void DeleteRow();
        void Flush();
    }
    public interface IFeatureCursor
    {
        IFields Fields { get; }
        int FindField(string sName);
        IFeature NextFeature();
        object InsertFeature(IFeatureBuffer pBuffer);
        void UpdateFeature(IFeature pFeature);
        void DeleteFeature();
        void Flush();
    }
    public interface IQueryFilter
    {
        string WhereClause { get; set; }
        string SubFields { get; set; }
    }
    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        string GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }
    public interface ISelectionSet
    {
        int Count { get; }
        void Search(IQueryFilter pQueryFilter, bool bRecycling, out ICursor pCursor);
    }
    public interface IDataStatistics
    {
        string Field { get; set; }
        ICursor Cursor { set; }
        IEnumerator UniqueValues { get; }
    }
    #endregion

    #region Fields
    public interface IField
    {
        string Name { get; }
        string AliasName { get; }
        esriFieldType Type { get; }
        int Length { get; }
        IGeometryDef GeometryDef { get; }
        IDomain Domain { get; }
    }
    public interface IFieldEdit : IField
    {
        new string Name { get; set; }
        new string AliasName { get; set; }
        new esriFieldType Type { get; set; }
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        int Length_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
        IDomain Domain_2 { set; }
    }
    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int iIndex);
        int FindField(string sName);
    }
    public interface IFieldsEdit : IFields
    {
        void AddField(IField pField);
    }
    public interface IGeometryDef
    {
        esriGeometryType GeometryType { get; }
        ISpatialReference SpatialReference { get; }
        int GridCount { get; }
        int AvgNumPoints { get; }
    }
    public interface IGeometryDefEdit : IGeometryDef
    {
        new esriGeometryType GeometryType { get; set; }
        new ISpatialReference SpatialReference { get; set; }
        new int GridCount { get; set; }
        esriGeometryType GeometryType_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
        int GridCount_2 { set; }
        int AvgNumPoints_2 { set; }
        void set_GridSize(int iIndex, double dSize);
    }
    public interface IEnumFieldError { }
    public interface IFieldChecker
    {
        IWorkspace ValidateWorkspace { set; }
        void Validate(IFields pFields, out IEnumFieldError pError, out IFields pFixedFields);
    }
    public interface IObjectClassDescription
    {
        UID InstanceCLSID { get; }
        UID ClassExtensionCLSID { get; }
    }
    public interface IFeatureClassDescription : IObjectClassDescription { }
    #endregion

    #region Domains and relationships
    public interface IDomain
    {
        string Name { get; set; }
        esriFieldType FieldType { get; set; }
        esriSplitPolicyType SplitPolicy { get; set; }
        esriMergePolicyType MergePolicy { get; set; }
        esriDomainType Type { get; }
    }
    public interface ICodedValueDomain
    {
        int CodeCount { get; }
        void AddCode(object pValue, string sName);
        object get_Value(int iIndex);
        string get_Name(int iIndex);
    }
    public interface IEnumDomain
    {
        void Reset();
        IDomain Next();
    }
    public interface IRelationshipClass
    {
        IObjectClass OriginClass { get; }
        IObjectClass DestinationClass { get; }
        string OriginPrimaryKey { get; }
        string OriginForeignKey { get; }
        esriRelCardinality Cardinality { get; }
        ISet GetObjectsRelatedToObjectSet(ISet pAnObjectSet);
    }
    #endregion

    #region Rasters
    public interface IRasterDataset
    {
        IRaster CreateDefaultRaster();
    }
    public interface IRaster { }
    public interface IRasterProps
    {
        ISpatialReference SpatialReference { get; set; }
        int Width { get; }
        int Height { get; }
        IEnvelope Extent { get; }
    }
    public interface ISaveAs
    {
        bool CanSaveAs(string sFormat);
        IDataset SaveAs(string sName, IWorkspace pWorkspace, string sFormat);
    }
    public interface IRasterWorkspaceEx
    {
        IRasterDataset OpenRasterDataset(string sName);
    }
    #endregion
}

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
    public enum esriDatasetType { esriDTAny = 1, esriDTFeatureClass = 5, esriDTTable = 10, esriDTRasterDataset = 12 }
    public enum esriDomainType { esriDTCodedValue = 2 }
    public enum esriSplitPolicyType { esriSPTDuplicate = 1 }
    public enum esriMergePolicyType { esriMPTDefaultValue = 2 }
    public enum esriSchemaLock { esriSharedSchemaLock = 1, esriExclusiveSchemaLock = 2 }
    public enum esriRelCardinality { esriRelCardinalityOneToOne = 1, esriRelCardinalityOneToMany = 2 }
    public enum esriRelNotification { esriRelNotificationBoth = 4 }
    public enum esriSpatialRelEnum { esriSpatialRelIntersects = 1 }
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
    public interface IWorkspaceFactory
    {
        IWorkspace OpenFromFile(string sFileName, int hWnd);
        IName Create(string sParentDirectory, string sName, IPropertySet pConnectionProperties, int hWnd);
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
    }
    public interface ITable : IClass
    {
        ICursor Search(IQueryFilter pQueryFilter, bool bRecycling);
        ICursor Insert(bool bUseBuffering);
        IRow CreateRow();
        int RowCount(IQueryFilter pQueryFilter);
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
        IFeature CreateFeature();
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
    }
    public interface ICursor
    {
        IRow NextRow();
        object InsertRow(IRowBuffer pBuffer);
        void Flush();
    }
    public interface IFeatureCursor
    {
        IFeature NextFeature();
        object InsertFeature(IFeatureBuffer pBuffer);
        void Flush();
    }
    public interface IQueryFilter
    {
        string WhereClause { get; set; }
    }
    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        string GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }
    /// <summary>
    /// Declares no members in this stub, unlike the host's ISelectionSet, which offers Count,
    /// Search and access to the selected IDs.
    /// </summary>
    public interface ISelectionSet { }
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
        esriFieldType Type { get; }
    }
    public interface IFieldEdit : IField
    {
        new string Name { get; set; }
        string AliasName { get; set; }
        new esriFieldType Type { get; set; }
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        int Length_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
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
    }
    public interface IGeometryDefEdit : IGeometryDef
    {
        new esriGeometryType GeometryType { get; set; }
        new ISpatialReference SpatialReference { get; set; }
        int GridCount { set; }
        esriGeometryType GeometryType_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
        int GridCount_2 { set; }
        int AvgNumPoints_2 { set; }
        void set_GridSize(int iIndex, double dSize);
    }
    /// <summary>
    /// Declares no members in this stub, unlike the host's IEnumFieldError, which can be walked
    /// with Next and Reset to read each field error.
    /// </summary>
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

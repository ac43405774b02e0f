// Stand-in for the host object library's geodatabase (ESRI.ArcGIS.Geodatabase): workspaces, tables, feature classes, rows, cursors, filters, fields, domains and relationship classes, kept in the plain-text .gdb format of FORMAT.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    #region Workspace
    /// <summary>
    /// A file geodatabase folder, or an in-memory workspace (no folder). One object per path.
    /// </summary>
    public class WorkspaceClass : IWorkspace, IFeatureWorkspace, IWorkspaceDomains, IRasterWorkspaceEx, DataSourcesRaster.IRasterWorkspace
    {
        #region Fields
        private static readonly Dictionary<string, WorkspaceClass> m_aOpen = new Dictionary<string, WorkspaceClass>();
        internal readonly bool m_bInMemory;
        private readonly Dictionary<string, TableClass> m_aTables = new Dictionary<string, TableClass>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, RasterClass> m_aRasters = new Dictionary<string, RasterClass>(StringComparer.OrdinalIgnoreCase);
        private List<IDomain> m_aDomains = new List<IDomain>();
        private DateTime m_dDomainStamp;
        #endregion

        private WorkspaceClass(string sPath, bool bInMemory) { PathName = sPath; m_bInMemory = bInMemory; }

        #region Opening
        internal static string Normalize(string sPath)
        {
            if (Path.DirectorySeparatorChar == '/') sPath = sPath.Replace('\\', '/');
            return Path.GetFullPath(sPath).TrimEnd('/', '\\');
        }
        internal static WorkspaceClass Open(string sPath, bool bInMemory)
        {
            string sKey = bInMemory ? "mem:" + sPath : Normalize(sPath);
            lock (m_aOpen)
            {
                WorkspaceClass p;
                if (!m_aOpen.TryGetValue(sKey, out p))
                {
                    if (!bInMemory && !Directory.Exists(sKey)) throw new COMException("Failed to open workspace: " + sPath);
                    p = new WorkspaceClass(bInMemory ? sPath : sKey, bInMemory);
                    m_aOpen[sKey] = p;
                }
                return p;
            }
        }
        /// <summary>
        /// Splits "folder.gdb\name" into its workspace and dataset name.
        /// </summary>
        internal static TableClass OpenPath(string sPath)
        {
            string s = Normalize(sPath);
            return Open(Path.GetDirectoryName(s), false).Find(Path.GetFileName(s), true);
        }
        internal string FileOf(string sName, string sExtension) { return Path.Combine(PathName, sName + sExtension); }
        #endregion

        #region IWorkspace
        public string PathName { get; private set; }
        public IEnumDatasetName get_DatasetNames(esriDatasetType eType)
        {
            List<IDatasetName> a = new List<IDatasetName>();
            IEnumerable<string> aNames = m_bInMemory ? (IEnumerable<string>)m_aTables.Keys.ToList()
                : Directory.GetFiles(PathName, "*.txt").Select(Path.GetFileNameWithoutExtension).Where(s => !s.StartsWith("_")).OrderBy(s => s, StringComparer.OrdinalIgnoreCase);
            foreach (string s in aNames)
            {
                TableClass t = Find(s, false);
                if (t != null && (eType == esriDatasetType.esriDTAny || eType == t.Type)) a.Add(new DatasetName { Name = t.Name, Type = t.Type });
            }
            return new EnumDatasetName(a);
        }
        #endregion

        #region Tables
        internal TableClass Find(string sName, bool bThrow)
        {
            TableClass t;
            lock (m_aTables)
            {
                if (!m_bInMemory)
                {
                    string sFile = Directory.GetFiles(PathName, "*.txt").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), sName, StringComparison.OrdinalIgnoreCase));
                    if (sFile == null || sName.StartsWith("_")) m_aTables.Remove(sName);
                    else if (!m_aTables.TryGetValue(sName, out t)) m_aTables[sName] = GdbText.Read(this, sFile);
                }
                m_aTables.TryGetValue(sName, out t);
            }
            if (t == null && bThrow) throw new COMException("Cannot open the table: " + sName + " was not found.");
            if (t != null) t.Refresh();
            return t;
        }
        public ITable OpenTable(string sName) { return Find(sName, true); }
        public IFeatureClass OpenFeatureClass(string sName)
        {
            FeatureClassClass f = Find(sName, true) as FeatureClassClass;
            if (f == null) throw new COMException(sName + " is not a feature class.");
            return f;
        }
        internal TableClass AddTable(string sName, IFields pFields, string sShapeField)
        {
            if (string.IsNullOrEmpty(sName) || Find(sName, false) != null) throw new COMException("Cannot create the dataset \"" + sName + "\": the name is empty or taken.");
            FieldsClass pCopy = FieldsClass.Copy(pFields);
            TableClass t;
            if (string.IsNullOrEmpty(sShapeField)) t = new TableClass(this, sName, pCopy);
            else
            {
                int i = pCopy.FindField(sShapeField);
                if (i < 0) i = pCopy.m_aFields.FindIndex(f => f.Type == esriFieldType.esriFieldTypeGeometry);
                t = new FeatureClassClass(this, sName, pCopy, i);
            }
            lock (m_aTables) m_aTables[sName] = t;
            t.Save();
            return t;
        }
        internal void Delete(string sName)
        {
            lock (m_aTables) m_aTables.Remove(sName);
            if (!m_bInMemory) File.Delete(FileOf(sName, ".txt"));
        }
        public ITable CreateTable(string sName, IFields pFields, UID pCLSID, UID pEXTCLSID, string sConfigKeyword) { return AddTable(sName, pFields, null); }
        public IFeatureClass CreateFeatureClass(string sName, IFields pFields, UID pCLSID, UID pEXTCLSID, esriFeatureType eFeatureType, string sShapeFieldName, string sConfigKeyword)
        {
            return (IFeatureClass)AddTable(sName, pFields, sShapeFieldName ?? "Shape");
        }
        #endregion

        #region Relationship classes
        private string RelFile { get { return FileOf("_relationships", ".txt"); } }
        private readonly List<string[]> m_aMemoryRels = new List<string[]>();
        private List<string[]> Relationships
        {
            get { return m_bInMemory ? m_aMemoryRels : File.Exists(RelFile) ? File.ReadAllLines(RelFile).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).ToList() : new List<string[]>(); }
        }
        public IRelationshipClass OpenRelationshipClass(string sName)
        {
            string[] a = Relationships.FirstOrDefault(r => string.Equals(r[0], sName, StringComparison.OrdinalIgnoreCase));
            if (a == null) throw new COMException("Relationship class " + sName + " was not found.");
            return new RelationshipClassClass(this, a);
        }
        public IRelationshipClass CreateRelationshipClass(string sRelClassName, IObjectClass pOriginClass, IObjectClass pDestinationClass, string sForwardLabel, string sBackwardLabel,
            esriRelCardinality eCardinality, esriRelNotification eNotification, bool bIsComposite, bool bIsAttributed, IFields pRelAttrFields,
            string sOriginPrimaryKey, string sDestPrimaryKey, string sOriginForeignKey, string sDestForeignKey)
        {
            if (Relationships.Any(r => string.Equals(r[0], sRelClassName, StringComparison.OrdinalIgnoreCase))) throw new COMException("Relationship class " + sRelClassName + " already exists.");
            // Only the name, the two class names, the origin keys, the cardinality and the labels
            // are kept. Notification, composite and attributed settings, relationship attribute
            // fields and the destination keys are dropped, whereas ArcObjects builds the class
            // with them.
            string[] a = { sRelClassName, ((IDataset)pOriginClass).Name, ((IDataset)pDestinationClass).Name, sOriginPrimaryKey, sOriginForeignKey,
                eCardinality.ToString().Replace("esriRelCardinality", ""), sForwardLabel, sBackwardLabel };
            if (m_bInMemory) m_aMemoryRels.Add(a);
            else File.AppendAllText(RelFile, string.Join("\t", a) + "\n");
            return new RelationshipClassClass(this, a);
        }
        #endregion

        #region Domains
        private string DomainFile { get { return FileOf("_domains", ".txt"); } }
        private List<IDomain> DomainList
        {
            get
            {
                if (!m_bInMemory && File.Exists(DomainFile) && File.GetLastWriteTimeUtc(DomainFile) != m_dDomainStamp)
                {
                    m_dDomainStamp = File.GetLastWriteTimeUtc(DomainFile);
                    m_aDomains = GdbText.ReadDomains(File.ReadAllLines(DomainFile));
                }
                return m_aDomains;
            }
        }
        public IEnumDomain Domains { get { return new EnumDomain(DomainList); } }
        public IDomain get_DomainByName(string sName) { return DomainList.FirstOrDefault(d => string.Equals(d.Name, sName, StringComparison.OrdinalIgnoreCase)); }
        public int AddDomain(IDomain pDomain)
        {
            if (get_DomainByName(pDomain.Name) != null) throw new COMException("Domain " + pDomain.Name + " already exists.");
            DomainList.Add(pDomain);
            if (!m_bInMemory)
            {
                File.AppendAllText(DomainFile, GdbText.WriteDomain((CodedValueDomainClass)pDomain));
                m_dDomainStamp = File.GetLastWriteTimeUtc(DomainFile);
            }
            return m_aDomains.Count;
        }
        #endregion

        #region Rasters
        public IRasterDataset OpenRasterDataset(string sName)
        {
            RasterClass r;
            if (!m_bInMemory && File.Exists(FileOf(sName, ".asc"))) r = RasterClass.Read(FileOf(sName, ".asc"));
            else if (!m_aRasters.TryGetValue(sName, out r)) throw new COMException("Raster dataset " + sName + " was not found.");
            return new RasterDatasetClass(this, sName, r);
        }
        #endregion
    }

    public class WorkspaceNameClass : IName
    {
        internal bool m_bInMemory;
        internal string m_sPathName;
        public object Open() { return WorkspaceClass.Open(m_sPathName, m_bInMemory); }
    }
    internal class DatasetName : IDatasetName
    {
        public string Name { get; set; }
        public esriDatasetType Type { get; set; }
    }
    internal class EnumDatasetName : IEnumDatasetName
    {
        private readonly List<IDatasetName> m_a;
        private int m_i;
        public EnumDatasetName(List<IDatasetName> a) { m_a = a; }
        public IDatasetName Next() { return m_i < m_a.Count ? m_a[m_i++] : null; }
    }
    #endregion

    #region Tables and feature classes
    /// <summary>
    /// A table: its fields and its records (value arrays in field order), read again when its file changes on disk.
    /// </summary>
    public class TableClass : ITable, IObjectClass, IDataset, ISchemaLock, IClassSchemaEdit
    {
        #region Fields
        internal readonly WorkspaceClass m_pWorkspace;
        internal FieldsClass m_pFields;
        internal List<object[]> m_aRecords = new List<object[]>();
        internal int m_iNextOID = 1;
        private DateTime m_dStamp;
        private long m_lLength;
        #endregion

        internal TableClass(WorkspaceClass pWorkspace, string sName, FieldsClass pFields)
        {
            m_pWorkspace = pWorkspace;
            Name = sName;
            AliasName = sName;
            m_pFields = pFields;
        }

        #region Storage
        internal string FilePath { get { return m_pWorkspace.FileOf(Name, ".txt"); } }
        internal void Refresh()
        {
            if (m_pWorkspace.m_bInMemory) return;
            FileInfo f = new FileInfo(FilePath);
            if (f.Exists && (f.LastWriteTimeUtc != m_dStamp || f.Length != m_lLength)) GdbText.Load(this, File.ReadAllLines(FilePath, Encoding.UTF8));
        }
        internal void Stamp()
        {
            FileInfo f = new FileInfo(FilePath);
            m_dStamp = f.LastWriteTimeUtc;
            m_lLength = f.Length;
        }
        internal void Save()
        {
            if (m_pWorkspace.m_bInMemory) return;
            File.WriteAllText(FilePath, GdbText.Write(this), Encoding.UTF8);
            Stamp();
        }
        internal int OIDIndex { get { return m_pFields.m_aFields.FindIndex(f => f.Type == esriFieldType.esriFieldTypeOID); } }
        internal object[] NewRecord()
        {
            object[] a = Enumerable.Repeat((object)DBNull.Value, m_pFields.FieldCount).ToArray();
            if (OIDIndex >= 0) a[OIDIndex] = m_iNextOID++;
            return a;
        }
        internal void AddRecord(object[] a)
        {
            Refresh();
            m_aRecords.Add(a);
            if (m_pWorkspace.m_bInMemory) return;
            File.AppendAllText(FilePath, GdbText.WriteRecord(this, a), Encoding.UTF8);
            Stamp();
        }
        internal object Coerce(int i, object v) { return GdbText.Coerce(m_pFields.m_aFields[i].Type, v); }
        /// <summary>
        /// Adds a copy of a row from any table, matching fields by name (the shape by type).
        /// </summary>
        internal int InsertFrom(IRowBuffer pBuffer)
        {
            object[] a = NewRecord();
            for (int i = 0; i < a.Length; i++)
            {
                FieldClass f = m_pFields.m_aFields[i];
                if (f.Type == esriFieldType.esriFieldTypeOID) continue;
                if (f.Type == esriFieldType.esriFieldTypeGeometry && pBuffer is IFeatureBuffer) { a[i] = ((IFeatureBuffer)pBuffer).Shape; continue; }
                int j = pBuffer.Fields.FindField(f.Name);
                if (j >= 0) a[i] = Coerce(i, pBuffer.get_Value(j));
            }
            AddRecord(a);
            return OIDIndex >= 0 ? (int)a[OIDIndex] : -1;
        }
        internal RowClass MakeRow(object[] aRecord)
        {
            RowClass r = this is FeatureClassClass ? new FeatureRowClass() : new RowClass();
            r.m_pTable = this;
            r.m_aRecord = aRecord;
            r.m_aValues = aRecord == null ? NewRecord() : (object[])aRecord.Clone();
            return r;
        }
        internal List<object[]> Query(IQueryFilter pFilter, string sDefinition)
        {
            Refresh();
            Func<Func<string, object>, bool> pTest = WhereClause.Compile(WhereClause.And(sDefinition, pFilter == null ? null : pFilter.WhereClause));
            ISpatialFilter pSpatial = pFilter as ISpatialFilter;
            int iShape = this is FeatureClassClass ? ((FeatureClassClass)this).m_iShape : -1;
            List<object[]> a = new List<object[]>();
            foreach (object[] r in m_aRecords)
            {
                if (!pTest(s => { int i = FindField(s); if (i < 0) throw new COMException("An invalid SQL statement was used: no field " + s); return r[i]; })) continue;
                // Any intersection passes here, whatever SpatialRel and GeometryField say.
                // ArcObjects applies the requested relation, such as contains or within, to the
                // named geometry field.
                if (pSpatial != null && pSpatial.Geometry != null && iShape >= 0 && !(r[iShape] is IGeometry && Wkt.Intersects((IGeometry)r[iShape], pSpatial.Geometry))) continue;
                a.Add(r);
            }
            return a;
        }
        #endregion

        #region ITable, IObjectClass, IDataset
        public string Name { get; internal set; }
        public string AliasName { get; internal set; }
        public IWorkspace Workspace { get { return m_pWorkspace; } }
        public virtual esriDatasetType Type { get { return esriDatasetType.esriDTTable; } }
        public IFields Fields { get { Refresh(); return m_pFields; } }
        public int FindField(string sName) { return m_pFields.FindField(sName); }
        /// <summary>
        /// The bRecycling argument is ignored. Every NextRow builds a fresh row over a snapshot
        /// taken at search time. In ArcObjects a recycling cursor hands back the same row object
        /// each time, overwriting its values.
        /// </summary>
        public ICursor Search(IQueryFilter pQueryFilter, bool bRecycling) { return new CursorClass(this, Query(pQueryFilter, null)); }
        public ICursor Insert(bool bUseBuffering) { return new CursorClass(this, null); }
        public IRow CreateRow() { Refresh(); return MakeRow(null); }
        public int RowCount(IQueryFilter pQueryFilter) { return Query(pQueryFilter, null).Count; }
        #endregion

        #region Schema
        /// <summary>
        /// Takes and releases no lock in this stub, so nothing ever conflicts. In ArcObjects an
        /// exclusive schema lock is refused, with a COM error, while another lock is held.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock eSchemaLock) { }
        public void AlterDomain(string sFieldName, IDomain pDomain)
        {
            m_pFields.m_aFields[FindField(sFieldName)].Domain = pDomain;
            Save();
        }
        /// <summary>
        /// Does nothing in this stub. In ArcObjects this call registers the table with the
        /// geodatabase and adds the named ObjectID field.
        /// </summary>
        public void RegisterAsObjectClass(string sOIDFieldName, string sConfigKeyword) { }
        #endregion
    }

    public class FeatureClassClass : TableClass, IFeatureClass, IGeoDataset
    {
        internal int m_iShape;
        internal FeatureClassClass(WorkspaceClass pWorkspace, string sName, FieldsClass pFields, int iShape) : base(pWorkspace, sName, pFields) { m_iShape = iShape; }

        public override esriDatasetType Type { get { return esriDatasetType.esriDTFeatureClass; } }
        public esriGeometryType ShapeType { get { return m_pFields.m_aFields[m_iShape].GeometryDef.GeometryType; } }
        public string ShapeFieldName { get { return m_pFields.m_aFields[m_iShape].Name; } }
        public ISpatialReference SpatialReference { get { return m_pFields.m_aFields[m_iShape].GeometryDef.SpatialReference; } }
        public IEnvelope Extent
        {
            get
            {
                Refresh();
                EnvelopeClass e = new EnvelopeClass { SpatialReference = SpatialReference };
                foreach (object[] r in m_aRecords) if (r[m_iShape] is IGeometry) e.Union(((IGeometry)r[m_iShape]).Envelope);
                return e;
            }
        }
        public new IFeatureCursor Search(IQueryFilter pQueryFilter, bool bRecycling) { return new CursorClass(this, Query(pQueryFilter, null)); }
        public new IFeatureCursor Insert(bool bUseBuffering) { return new CursorClass(this, null); }
        public IFeature CreateFeature() { return (IFeature)CreateRow(); }
    }
    #endregion

    #region Rows and cursors
    public class RowClass : IRow
    {
        internal TableClass m_pTable;
        internal object[] m_aRecord;
        internal object[] m_aValues;

        public IFields Fields { get { return m_pTable.m_pFields; } }
        public object get_Value(int iIndex) { return m_aValues[iIndex]; }
        public void set_Value(int iIndex, object pValue) { m_aValues[iIndex] = m_pTable.Coerce(iIndex, pValue); }
        public int OID { get { int i = m_pTable.OIDIndex; return i >= 0 ? (int)m_aValues[i] : -1; } }
        public ITable Table { get { return m_pTable; } }
        public void Store()
        {
            if (m_aRecord == null)
            {
                m_aRecord = (object[])m_aValues.Clone();
                m_pTable.AddRecord(m_aRecord);
                return;
            }
            Array.Copy(m_aValues, m_aRecord, m_aValues.Length);
            m_pTable.Save();
        }
        public void Delete()
        {
            if (m_aRecord != null && m_pTable.m_aRecords.Remove(m_aRecord)) m_pTable.Save();
        }
    }
    public class FeatureRowClass : RowClass, IFeature, IFeatureBuffer
    {
        private int ShapeIndex { get { return ((FeatureClassClass)m_pTable).m_iShape; } }
        public IGeometry Shape
        {
            get { return m_aValues[ShapeIndex] as IGeometry; }
            set { m_aValues[ShapeIndex] = value; }
        }
        public IGeometry ShapeCopy { get { return Shape == null ? null : Wkt.Read(Wkt.Write(Shape), Shape.SpatialReference); } }
    }
    /// <summary>
    /// A search/update cursor over a snapshot of records, or an insert cursor (no records).
    /// </summary>
    public class CursorClass : ICursor, IFeatureCursor
    {
        private readonly TableClass m_pTable;
        private readonly List<object[]> m_aRecords;
        private int m_iPos;

        internal CursorClass(TableClass pTable, List<object[]> aRecords) { m_pTable = pTable; m_aRecords = aRecords; }

        internal int FindField(string sName) { return m_pTable.FindField(sName); }
        public IRow NextRow() { return m_aRecords != null && m_iPos < m_aRecords.Count ? m_pTable.MakeRow(m_aRecords[m_iPos++]) : null; }
        public IFeature NextFeature() { return (IFeature)NextRow(); }
        public object InsertRow(IRowBuffer pBuffer) { return m_pTable.InsertFrom(pBuffer); }
        public object InsertFeature(IFeatureBuffer pBuffer) { return m_pTable.InsertFrom(pBuffer); }
        /// <summary>
        /// Empty in this stub. InsertRow has already written each row through AddRecord, and
        /// bUseBuffering is ignored. An ArcObjects buffered insert cursor holds rows until Flush or
        /// its release writes them.
        /// </summary>
        public void Flush() { }
    }
    public class QueryFilterClass : IQueryFilter
    {
        public string WhereClause { get; set; }
    }
    public class SpatialFilterClass : QueryFilterClass, ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
    }
    public class SelectionSetClass : ISelectionSet { }
    public class DataStatisticsClass : IDataStatistics
    {
        private CursorClass m_pCursor;
        public string Field { get; set; }
        public ICursor Cursor { set { m_pCursor = (CursorClass)value; } }
        public IEnumerator UniqueValues
        {
            get
            {
                SortedSet<object> a = new SortedSet<object>(Comparer<object>.Create(WhereClause.Compare));
                int i = m_pCursor.FindField(Field);
                for (IRow r = m_pCursor.NextRow(); r != null; r = m_pCursor.NextRow())
                    if (!(r.get_Value(i) is DBNull)) a.Add(r.get_Value(i));
                return a.GetEnumerator();
            }
        }
    }
    #endregion

    #region Fields
    public class FieldClass : IFieldEdit
    {
        public string Name { get; set; }
        public string AliasName { get; set; }
        public esriFieldType Type { get; set; }
        internal IGeometryDef GeometryDef { get; set; }
        internal IDomain Domain { get; set; }
        public string Name_2 { set { Name = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        /// <summary>
        /// The length is discarded, so text fields carry no maximum. ArcObjects stores it as the
        /// field's length.
        /// </summary>
        public int Length_2 { set { } }
        public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }
    }
    public class FieldsClass : IFieldsEdit
    {
        internal readonly List<FieldClass> m_aFields = new List<FieldClass>();
        public int FieldCount { get { return m_aFields.Count; } }
        public IField get_Field(int iIndex) { return m_aFields[iIndex]; }
        public int FindField(string sName) { return m_aFields.FindIndex(f => string.Equals(f.Name, sName, StringComparison.OrdinalIgnoreCase)); }
        public void AddField(IField pField) { m_aFields.Add((FieldClass)pField); }
        internal static FieldsClass Copy(IFields pFields)
        {
            FieldsClass p = new FieldsClass();
            foreach (FieldClass f in ((FieldsClass)pFields).m_aFields)
                p.m_aFields.Add(new FieldClass { Name = f.Name, AliasName = f.AliasName ?? f.Name, Type = f.Type, GeometryDef = f.GeometryDef, Domain = f.Domain });
            return p;
        }
    }
    public class GeometryDefClass : IGeometryDefEdit
    {
        public esriGeometryType GeometryType { get; set; }
        public ISpatialReference SpatialReference { get; set; }
        /// <summary>
        /// Grid settings and the average point count are dropped, since no spatial index is kept.
        /// ArcObjects records them on the geometry definition.
        /// </summary>
        public int GridCount { set { } }
        public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
        public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
        public int GridCount_2 { set { } }
        public int AvgNumPoints_2 { set { } }
        public void set_GridSize(int iIndex, double dSize) { }
    }
    /// <summary>
    /// Validation returns a copy of the fields; nothing here needs fixing.
    /// </summary>
    public class FieldCheckerClass : IFieldChecker
    {
        public IWorkspace ValidateWorkspace { set { } }
        /// <summary>
        /// Reports no errors and returns the fields unchanged. The ArcObjects field checker flags
        /// invalid or reserved names and characters for the workspace and renames them in the fixed
        /// fields.
        /// </summary>
        public void Validate(IFields pFields, out IEnumFieldError pError, out IFields pFixedFields)
        {
            pError = null;
            pFixedFields = FieldsClass.Copy(pFields);
        }
    }
    public class FeatureClassDescriptionClass : IFeatureClassDescription
    {
        public UID InstanceCLSID { get { return new UIDClass { Value = "esriGeodatabase.Feature" }; } }
        public UID ClassExtensionCLSID { get { return null; } }
    }
    #endregion

    #region Domains and relationships
    public class CodedValueDomainClass : IDomain, ICodedValueDomain
    {
        internal readonly List<KeyValuePair<object, string>> m_aCodes = new List<KeyValuePair<object, string>>();
        public string Name { get; set; }
        public esriFieldType FieldType { get; set; }
        public esriSplitPolicyType SplitPolicy { get; set; }
        public esriMergePolicyType MergePolicy { get; set; }
        public esriDomainType Type { get { return esriDomainType.esriDTCodedValue; } }
        public int CodeCount { get { return m_aCodes.Count; } }
        public void AddCode(object pValue, string sName) { m_aCodes.Add(new KeyValuePair<object, string>(pValue, sName)); }
        public object get_Value(int iIndex) { return m_aCodes[iIndex].Key; }
        public string get_Name(int iIndex) { return m_aCodes[iIndex].Value; }
    }
    internal class EnumDomain : IEnumDomain
    {
        private readonly List<IDomain> m_a;
        private int m_i;
        public EnumDomain(List<IDomain> a) { m_a = a.ToList(); }
        public void Reset() { m_i = 0; }
        public IDomain Next() { return m_i < m_a.Count ? m_a[m_i++] : null; }
    }
    /// <summary>
    /// A simple relationship class: origin rows relate to destination rows whose foreign key equals the origin's primary key.
    /// </summary>
    public class RelationshipClassClass : IRelationshipClass
    {
        private readonly WorkspaceClass m_pWorkspace;
        private readonly string[] m_aDef;
        internal RelationshipClassClass(WorkspaceClass pWorkspace, string[] aDef) { m_pWorkspace = pWorkspace; m_aDef = aDef; }
        public ISet GetObjectsRelatedToObjectSet(ISet pAnObjectSet)
        {
            HashSet<string> aKeys = new HashSet<string>();
            pAnObjectSet.Reset();
            for (IRow r = (IRow)pAnObjectSet.Next(); r != null; r = (IRow)pAnObjectSet.Next())
                aKeys.Add(Convert.ToString(r.get_Value(r.Fields.FindField(m_aDef[3])), CultureInfo.InvariantCulture));
            TableClass t = m_pWorkspace.Find(m_aDef[2], true);
            int i = t.FindField(m_aDef[4]);
            ISet p = new SetClass();
            foreach (object[] a in t.Query(null, null))
                if (aKeys.Contains(Convert.ToString(a[i], CultureInfo.InvariantCulture))) p.Add(t.MakeRow(a));
            return p;
        }
    }
    #endregion
}

// Stand-in for the host's file geodatabase storage: reads and writes the plain-text .gdb format described in FORMAT.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    internal static class GdbText
    {
        #region Constants
        private const string m_cNull = "<Null>";
        private const string m_cDate = "yyyy-MM-dd HH:mm:ss";
        private const string m_cPrefix = "esriFieldType";
        #endregion

        #region Datasets
        private static Dictionary<string, string> Header(string sLine)
        {
            return sLine.TrimStart('#').Split('\t').Select(s => s.Split(new[] { '=' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0].Trim(), a => a[1].Trim(), StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// In this stub each table is a single text file parsed line by line, while a real file
        /// geodatabase keeps its tables in binary files. Nothing about this reader shows how that
        /// storage behaves.
        /// </summary>
        public static TableClass Read(WorkspaceClass pWorkspace, string sFile)
        {
            string[] aLines = File.ReadAllLines(sFile, Encoding.UTF8);
            string sName = Path.GetFileNameWithoutExtension(sFile);
            Dictionary<string, string> h = Header(aLines.Length > 0 ? aLines[0] : "");
            string sType;
            TableClass t = h.TryGetValue("type", out sType) && sType == "FeatureClass"
                ? new FeatureClassClass(pWorkspace, sName, new FieldsClass(), 0) : new TableClass(pWorkspace, sName, new FieldsClass());
            Load(t, aLines);
            return t;
        }
        public static void Load(TableClass t, string[] aLines)
        {
            Dictionary<string, string> h = Header(aLines[0]);
            string s;
            t.AliasName = h.TryGetValue("alias", out s) && s.Length > 0 ? s : t.Name;
            ISpatialReference pSR = SpatialReferenceClass.FromCode(h.TryGetValue("sr", out s) ? int.Parse(s, CultureInfo.InvariantCulture) : 0);
            esriGeometryType eShape = h.TryGetValue("geometry", out s) ? (esriGeometryType)Enum.Parse(typeof(esriGeometryType), "esriGeometry" + s, true) : esriGeometryType.esriGeometryNull;
            FieldsClass pFields = new FieldsClass();
            foreach (string sField in aLines[1].Split('\t'))
            {
                string[] a = sField.Split(':');
                FieldClass f = new FieldClass { Name = a[0], AliasName = a[0], Type = (esriFieldType)Enum.Parse(typeof(esriFieldType), m_cPrefix + a[1], true) };
                if (f.Type == esriFieldType.esriFieldTypeGeometry) f.GeometryDef = new GeometryDefClass { GeometryType = eShape, SpatialReference = pSR };
                if (a.Length > 2 && a[2].Length > 0) f.Domain = ((IWorkspaceDomains)t.Workspace).get_DomainByName(a[2]);
                pFields.m_aFields.Add(f);
            }
            t.m_pFields = pFields;
            if (t is FeatureClassClass) ((FeatureClassClass)t).m_iShape = pFields.m_aFields.FindIndex(f => f.Type == esriFieldType.esriFieldTypeGeometry);
            t.m_aRecords = new List<object[]>();
            for (int i = 2; i < aLines.Length; i++)
            {
                if (aLines[i].Length == 0) continue;
                string[] a = aLines[i].Split('\t');
                t.m_aRecords.Add(pFields.m_aFields.Select((f, j) => j < a.Length ? Parse(f, a[j], pSR) : DBNull.Value).ToArray());
            }
            int iOID = t.OIDIndex;
            t.m_iNextOID = iOID < 0 ? 1 : t.m_aRecords.Select(r => r[iOID] is int ? (int)r[iOID] : 0).DefaultIfEmpty(0).Max() + 1;
            t.Stamp();
        }
        public static string Write(TableClass t)
        {
            StringBuilder sb = new StringBuilder("#type=");
            FeatureClassClass fc = t as FeatureClassClass;
            if (fc != null)
            {
                ISpatialReference pSR = fc.SpatialReference;
                sb.Append("FeatureClass\tgeometry=" + fc.ShapeType.ToString().Substring("esriGeometry".Length) + "\tsr=" + (pSR == null ? 0 : pSR.FactoryCode));
            }
            else sb.Append("Table");
            sb.Append("\talias=" + t.AliasName + "\n");
            sb.Append(string.Join("\t", t.m_pFields.m_aFields.Select(f => f.Name + ":" + f.Type.ToString().Substring(m_cPrefix.Length) + (f.Domain != null ? ":" + f.Domain.Name : ""))) + "\n");
            foreach (object[] r in t.m_aRecords) sb.Append(WriteRecord(t, r));
            return sb.ToString();
        }
        public static string WriteRecord(TableClass t, object[] r)
        {
            return string.Join("\t", r.Select((v, i) => Format(t.m_pFields.m_aFields[i].Type, v))) + "\n";
        }
        #endregion

        #region Values
        private static string Format(esriFieldType e, object v)
        {
            if (v == null || v is DBNull) return m_cNull;
            if (v is DateTime) return ((DateTime)v).ToString(m_cDate, CultureInfo.InvariantCulture);
            if (v is IGeometry) return Wkt.Write((IGeometry)v);
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is float) return ((float)v).ToString("R", CultureInfo.InvariantCulture);
            string s = Convert.ToString(v, CultureInfo.InvariantCulture);
            return e == esriFieldType.esriFieldTypeString ? s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r") : s;
        }
        private static object Parse(FieldClass f, string s, ISpatialReference pSR)
        {
            if (s == m_cNull) return DBNull.Value;
            if (f.Type == esriFieldType.esriFieldTypeGeometry) return s.Length == 0 || s == "EMPTY" ? (object)DBNull.Value : Wkt.Read(s, pSR);
            if (f.Type != esriFieldType.esriFieldTypeString) return Coerce(f.Type, s);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i == s.Length - 1) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Converts a value to the field's type (int, short, float, double, string, DateTime, geometry); null or blank to DBNull.
        /// </summary>
        public static object Coerce(esriFieldType e, object v)
        {
            if (v == null || v is DBNull || (e != esriFieldType.esriFieldTypeString && v is string && ((string)v).Trim().Length == 0)) return DBNull.Value;
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (e)
            {
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeInteger: return Convert.ToInt32(v, c);
                case esriFieldType.esriFieldTypeSmallInteger: return Convert.ToInt16(v, c);
                case esriFieldType.esriFieldTypeSingle: return Convert.ToSingle(v, c);
                case esriFieldType.esriFieldTypeDouble: return Convert.ToDouble(v, c);
                case esriFieldType.esriFieldTypeString: return Convert.ToString(v, c);
                case esriFieldType.esriFieldTypeDate: return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, c), c);
                default: return v;
            }
        }
        #endregion

        #region Domains
        public static List<IDomain> ReadDomains(string[] aLines)
        {
            Dictionary<string, CodedValueDomainClass> a = new Dictionary<string, CodedValueDomainClass>();
            foreach (string s in aLines.Where(l => l.Trim().Length > 0))
            {
                string[] p = s.Split('\t');
                CodedValueDomainClass d;
                if (!a.TryGetValue(p[0], out d))
                    a[p[0]] = d = new CodedValueDomainClass { Name = p[0], FieldType = (esriFieldType)Enum.Parse(typeof(esriFieldType), m_cPrefix + p[1], true) };
                d.AddCode(Coerce(d.FieldType, p[2]), p[3]);
            }
            return a.Values.Cast<IDomain>().ToList();
        }
        public static string WriteDomain(CodedValueDomainClass d)
        {
            return string.Concat(d.m_aCodes.Select(c => d.Name + "\t" + d.FieldType.ToString().Substring(m_cPrefix.Length) + "\t" + Format(d.FieldType, c.Key) + "\t" + c.Value + "\n"));
        }
        #endregion
    }
}

// Stand-in for the host object library's geometry types (ESRI.ArcGIS.Geometry): points, polylines, polygons, envelopes, spatial references, WKT-like text and intersection tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ESRI.ArcGIS.Geometry
{
    #region Enums
    public enum esriGeometryType { esriGeometryNull = 0, esriGeometryPoint = 1, esriGeometryPolyline = 3, esriGeometryPolygon = 4 }
    public enum esriSRGeoCSType { esriSRGeoCS_WGS1984 = 4326 }
    public enum esriSRProjCSType { esriSRProjCS_WGS1984UTM_10N = 32610, esriSRProjCS_World_Mercator = 54004 }
    #endregion

    #region Interfaces
    public interface IGeometry
    {
        IEnvelope Envelope { get; }
        ISpatialReference SpatialReference { get; set; }
        bool IsEmpty { get; }
    }
    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        void PutCoords(double dX, double dY);
    }
    public interface IEnvelope : IGeometry
    {
        double XMin { get; set; }
        double YMin { get; set; }
        double XMax { get; set; }
        double YMax { get; set; }
        double Width { get; }
        double Height { get; }
        void PutCoords(double dXMin, double dYMin, double dXMax, double dYMax);
    }
    public interface IPointCollection
    {
        int PointCount { get; }
        void AddPoint(IPoint pPoint, ref object before, ref object after);
    }
    public interface IPolyline : IGeometry
    {
        double Length { get; }
    }
    public interface IPolygon : IGeometry
    {
        void Close();
    }
    public interface ISpatialReference
    {
        string Name { get; }
        int FactoryCode { get; }
        void SetDomain(double dXMin, double dXMax, double dYMin, double dYMax);
        void SetFalseOriginAndUnits(double dFalseX, double dFalseY, double dXYUnits);
    }
    public interface IGeographicCoordinateSystem : ISpatialReference { }
    public interface IProjectedCoordinateSystem : ISpatialReference { }
    public interface ISpatialReferenceFactory
    {
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int iGcsType);
        IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int iPcsType);
    }
    public interface ISpatialReferenceFactory2 : ISpatialReferenceFactory { }
    #endregion

    #region Spatial references
    /// <summary>
    /// A spatial reference known by its factory code only (0 = unknown).
    /// </summary>
    public class SpatialReferenceClass : IGeographicCoordinateSystem, IProjectedCoordinateSystem
    {
        public SpatialReferenceClass(int iCode) { FactoryCode = iCode; }
        public int FactoryCode { get; private set; }
        public string Name
        {
            get
            {
                if (FactoryCode == 0) return "Unknown";
                // The name is built from the enum member's own name, so 4326 gives "GCS_WGS1984"
                // and 32610 gives "WGS1984UTM_10N". The host uses its catalogue names instead,
                // such as "GCS_WGS_1984". Any other nonzero code just gives its digits.
                return Enum.IsDefined(typeof(esriSRGeoCSType), FactoryCode) ? ((esriSRGeoCSType)FactoryCode).ToString().Replace("esriSRGeoCS_", "GCS_")
                    : Enum.IsDefined(typeof(esriSRProjCSType), FactoryCode) ? ((esriSRProjCSType)FactoryCode).ToString().Replace("esriSRProjCS_", "") : FactoryCode.ToString();
            }
        }
        /// <summary>
        /// Both setters ignore their arguments in this stub, whereas the host stores the XY domain,
        /// false origin and resolution on the spatial reference.
        /// </summary>
        public void SetDomain(double dXMin, double dXMax, double dYMin, double dYMax) { }
        public void SetFalseOriginAndUnits(double dFalseX, double dFalseY, double dXYUnits) { }
        internal static ISpatialReference FromCode(int iCode) { return iCode == 0 ? new UnknownCoordinateSystemClass() : new SpatialReferenceClass(iCode); }
    }
    public class UnknownCoordinateSystemClass : SpatialReferenceClass
    {
        public UnknownCoordinateSystemClass() : base(0) { }
    }
    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory2
    {
        /// <summary>
        /// Any code is accepted here and wrapped as is, where the host throws for a code it does
        /// not know. The same object type stands for both geographic and projected systems.
        /// </summary>
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int iGcsType) { return new SpatialReferenceClass(iGcsType); }
        public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int iPcsType) { return new SpatialReferenceClass(iPcsType); }
    }
    #endregion

    #region Geometries
    public abstract class GeometryBase : IGeometry
    {
        public ISpatialReference SpatialReference { get; set; }
        internal abstract IEnumerable<double[]> Vertices { get; }
        public bool IsEmpty { get { return !Vertices.Any(); } }
        public IEnvelope Envelope
        {
            get
            {
                EnvelopeClass p = new EnvelopeClass { SpatialReference = SpatialReference };
                if (!IsEmpty) p.PutCoords(Vertices.Min(v => v[0]), Vertices.Min(v => v[1]), Vertices.Max(v => v[0]), Vertices.Max(v => v[1]));
                return p;
            }
        }
        /// <summary>
        /// Unlike the host's geometry objects, ToString here returns the WKT-like text from
        /// Wkt.Write, for example "POINT (1 2)".
        /// </summary>
        public override string ToString() { return Wkt.Write(this); }
    }
    public class PointClass : GeometryBase, IPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public void PutCoords(double dX, double dY) { X = dX; Y = dY; }
        /// <summary>
        /// A point always yields one vertex, so IsEmpty is never true and a new PointClass sits at
        /// (0, 0). In the host a newly created point is empty until its coordinates are set.
        /// </summary>
        internal override IEnumerable<double[]> Vertices { get { yield return new[] { X, Y }; } }
    }
    public class EnvelopeClass : GeometryBase, IEnvelope
    {
        private bool m_bSet;
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }
        public double Width { get { return XMax - XMin; } }
        public double Height { get { return YMax - YMin; } }
        public void PutCoords(double dXMin, double dYMin, double dXMax, double dYMax) { XMin = dXMin; YMin = dYMin; XMax = dXMax; YMax = dYMax; m_bSet = true; }
        public void Union(IEnvelope pOther)
        {
            if (pOther == null || pOther.IsEmpty) return;
            if (!m_bSet) { PutCoords(pOther.XMin, pOther.YMin, pOther.XMax, pOther.YMax); return; }
            PutCoords(Math.Min(XMin, pOther.XMin), Math.Min(YMin, pOther.YMin), Math.Max(XMax, pOther.XMax), Math.Max(YMax, pOther.YMax));
        }
        internal override IEnumerable<double[]> Vertices
        {
            get
            {
                if (!m_bSet) yield break;
                yield return new[] { XMin, YMin }; yield return new[] { XMin, YMax };
                yield return new[] { XMax, YMax }; yield return new[] { XMax, YMin }; yield return new[] { XMin, YMin };
            }
        }
    }
    /// <summary>
    /// Polylines and polygons: a list of parts (paths or rings), each a list of x/y pairs.
    /// </summary>
    public abstract class PolycurveBase : GeometryBase, IPointCollection
    {
        internal readonly List<List<double[]>> Parts = new List<List<double[]>>();
        internal override IEnumerable<double[]> Vertices { get { return Parts.SelectMany(p => p); } }
        public int PointCount { get { return Vertices.Count(); } }
        /// <summary>
        /// The before and after arguments are ignored, and the point is always appended to the last
        /// part, creating the first part if none exists. The host inserts at the position those
        /// arguments give when they are set.
        /// </summary>
        public void AddPoint(IPoint pPoint, ref object before, ref object after)
        {
            if (Parts.Count == 0) Parts.Add(new List<double[]>());
            Parts[Parts.Count - 1].Add(new[] { pPoint.X, pPoint.Y });
        }
        public double Length { get { return Parts.Sum(p => Enumerable.Range(1, Math.Max(0, p.Count - 1)).Sum(i => Math.Sqrt(Math.Pow(p[i][0] - p[i - 1][0], 2) + Math.Pow(p[i][1] - p[i - 1][1], 2)))); } }
    }
    public class PolylineClass : PolycurveBase, IPolyline { }
    public class PolygonClass : PolycurveBase, IPolygon
    {
        public void Close()
        {
            foreach (List<double[]> r in Parts)
                if (r.Count > 0 && (r[0][0] != r[r.Count - 1][0] || r[0][1] != r[r.Count - 1][1])) r.Add(r[0]);
        }
    }
    #endregion

    #region Text form and relations
    /// <summary>
    /// WKT-like text: POINT (x y), LINESTRING (x y, ...), MULTILINESTRING ((...), ...), POLYGON ((x y, ...), ...), EMPTY.
    /// </summary>
    internal static class Wkt
    {
        private static string Ring(List<double[]> r) { return "(" + string.Join(", ", r.Select(v => Num(v[0]) + " " + Num(v[1]))) + ")"; }
        private static string Num(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }

        public static string Write(IGeometry p)
        {
            if (p == null) return "";
            if (p.IsEmpty) return "EMPTY";
            if (p is IPoint) return "POINT (" + Num(((IPoint)p).X) + " " + Num(((IPoint)p).Y) + ")";
            if (p is IEnvelope)
            {
                IEnvelope e = (IEnvelope)p;
                PolygonClass pg = new PolygonClass();
                pg.Parts.Add(((GeometryBase)e).Vertices.ToList());
                return Write(pg);
            }
            PolycurveBase c = (PolycurveBase)p;
            if (c is PolygonClass) return "POLYGON (" + string.Join(", ", c.Parts.Select(Ring)) + ")";
            return c.Parts.Count == 1 ? "LINESTRING " + Ring(c.Parts[0]) : "MULTILINESTRING (" + string.Join(", ", c.Parts.Select(Ring)) + ")";
        }

        public static IGeometry Read(string s, ISpatialReference pSR)
        {
            s = s.Trim();
            if (s.Length == 0) return null;
            string sKind = new string(s.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
            List<List<double[]>> aParts = new List<List<double[]>>();
            foreach (string sPart in s.Substring(sKind.Length).Split(new[] { ')' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sCoords = sPart.Trim(' ', ',', '(');
                if (sCoords.Length == 0) continue;
                aParts.Add(sCoords.Split(',').Select(t => t.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToList());
            }
            GeometryBase g;
            if (sKind == "POINT") g = aParts.Count == 0 ? new PointClass() : new PointClass { X = aParts[0][0][0], Y = aParts[0][0][1] };
            else
            {
                PolycurveBase c = sKind == "POLYGON" ? (PolycurveBase)new PolygonClass() : new PolylineClass();
                c.Parts.AddRange(aParts);
                g = c;
            }
            g.SpatialReference = pSR;
            return g;
        }

        #region Intersection
        private static List<double[][]> Segments(GeometryBase g)
        {
            List<double[][]> a = new List<double[][]>();
            if (g is PointClass) { double[] v = g.Vertices.First(); a.Add(new[] { v, v }); return a; }
            IEnumerable<List<double[]>> aParts = g is PolycurveBase ? ((PolycurveBase)g).Parts : new List<List<double[]>> { g.Vertices.ToList() };
            foreach (List<double[]> p in aParts)
                for (int i = 0; i < p.Count; i++)
                    if (i > 0 || p.Count == 1) a.Add(new[] { p[Math.Max(0, i - 1)], p[i] });
            return a;
        }
        private static bool HasArea(IGeometry g) { return g is IPolygon || g is IEnvelope; }
        private static List<List<double[]>> Rings(GeometryBase g) { return g is PolycurveBase ? ((PolycurveBase)g).Parts : new List<List<double[]>> { g.Vertices.ToList() }; }
        private static bool Inside(double[] v, List<List<double[]>> aRings)
        {
            bool b = false;
            foreach (List<double[]> r in aRings)
                for (int i = 0, j = r.Count - 1; i < r.Count; j = i++)
                    if ((r[i][1] > v[1]) != (r[j][1] > v[1]) && v[0] < (r[j][0] - r[i][0]) * (v[1] - r[i][1]) / (r[j][1] - r[i][1]) + r[i][0]) b = !b;
            return b;
        }
        private static double Cross(double[] a, double[] b, double[] c) { return (b[0] - a[0]) * (c[1] - a[1]) - (b[1] - a[1]) * (c[0] - a[0]); }
        private static bool OnSeg(double[] a, double[] b, double[] p)
        {
            return Math.Min(a[0], b[0]) <= p[0] && p[0] <= Math.Max(a[0], b[0]) && Math.Min(a[1], b[1]) <= p[1] && p[1] <= Math.Max(a[1], b[1]);
        }
        private static bool SegsMeet(double[][] s, double[][] t)
        {
            double d1 = Cross(t[0], t[1], s[0]), d2 = Cross(t[0], t[1], s[1]), d3 = Cross(s[0], s[1], t[0]), d4 = Cross(s[0], s[1], t[1]);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            return (d1 == 0 && OnSeg(t[0], t[1], s[0])) || (d2 == 0 && OnSeg(t[0], t[1], s[1]))
                || (d3 == 0 && OnSeg(s[0], s[1], t[0])) || (d4 == 0 && OnSeg(s[0], s[1], t[1]));
        }
        public static bool Intersects(IGeometry pA, IGeometry pB)
        {
            GeometryBase a = (GeometryBase)pA, b = (GeometryBase)pB;
            if (a.IsEmpty || b.IsEmpty) return false;
            IEnvelope ea = a.Envelope, eb = b.Envelope;
            if (ea.XMin > eb.XMax || eb.XMin > ea.XMax || ea.YMin > eb.YMax || eb.YMin > ea.YMax) return false;
            if (HasArea(a) && b.Vertices.Any(v => Inside(v, Rings(a)))) return true;
            if (HasArea(b) && a.Vertices.Any(v => Inside(v, Rings(b)))) return true;
            List<double[][]> sb = Segments(b);
            return Segments(a).Any(s => sb.Any(t => SegsMeet(s, t)));
        }
        #endregion
    }
    #endregion
}

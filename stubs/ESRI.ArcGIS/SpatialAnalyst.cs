// Stand-in for the host's raster analysis (ESRI.ArcGIS.GeoAnalyst, SpatialAnalyst): the analysis environment and density operators making a simple grid from the features.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.GeoAnalyst
{
    #region Enums and interfaces
    public enum esriGeoAnalysisUnitsEnum { esriGeoAnalysisUnitsCells = 1, esriGeoAnalysisUnitsMap = 2 }
    public enum esriRasterEnvSettingEnum { esriRasterEnvValue = 3 }
    public enum esriRasterVerifyEnum { esriRasterVerifyOn = 1 }
    public interface IFeatureClassDescriptor
    {
        void Create(IFeatureClass pFeatureClass, IQueryFilter pQueryFilter, string sFieldName);
    }
    public interface IRasterNeighborhood
    {
        void SetCircle(double dRadius, esriGeoAnalysisUnitsEnum eUnits);
    }
    public interface IRasterAnalysisEnvironment
    {
        IWorkspace OutWorkspace { get; set; }
        ISpatialReference OutSpatialReference { get; set; }
        IGeoDataset Mask { get; set; }
        esriRasterVerifyEnum VerifyType { get; set; }
        void SetExtent(esriRasterEnvSettingEnum eType, ref object pExtent, ref object pSnapRaster);
        void SetCellSize(esriRasterEnvSettingEnum eType, ref object pCellSize);
        void SetAsNewDefaultEnvironment();
    }
    #endregion

    #region Classes
    public class FeatureClassDescriptorClass : IFeatureClassDescriptor, IGeoDataset
    {
        internal IFeatureClass m_pFeatureClass;
        internal string m_sField;
        /// <summary>
        /// The query filter is ignored in this stub, so every feature of the class takes part,
        /// whereas the host applies the filter's where clause. The field name is kept so that Grid
        /// can weight each feature by that field.
        /// </summary>
        public void Create(IFeatureClass pFeatureClass, IQueryFilter pQueryFilter, string sFieldName) { m_pFeatureClass = pFeatureClass; m_sField = sFieldName; }
        public ISpatialReference SpatialReference { get { return ((IGeoDataset)m_pFeatureClass).SpatialReference; } }
        public IEnvelope Extent { get { return ((IGeoDataset)m_pFeatureClass).Extent; } }
    }
    public class RasterNeighborhoodClass : IRasterNeighborhood
    {
        internal double m_dRadius;
        internal bool m_bCells;
        public void SetCircle(double dRadius, esriGeoAnalysisUnitsEnum eUnits) { m_dRadius = dRadius; m_bCells = eUnits == esriGeoAnalysisUnitsEnum.esriGeoAnalysisUnitsCells; }
    }
    /// <summary>
    /// Analysis settings; SetAsNewDefaultEnvironment makes them the ones the operators use.
    /// </summary>
    public class RasterAnalysisClass : IRasterAnalysisEnvironment
    {
        internal static RasterAnalysisClass Default = new RasterAnalysisClass();
        internal IEnvelope m_pExtent;
        internal double m_dCellSize;
        /// <summary>
        /// OutWorkspace, OutSpatialReference and VerifyType are only stored here. Grid keeps the
        /// features' spatial reference and returns the raster in memory, while the host writes its
        /// output to the output workspace in the output spatial reference.
        /// </summary>
        public IWorkspace OutWorkspace { get; set; }
        public ISpatialReference OutSpatialReference { get; set; }
        public IGeoDataset Mask { get; set; }
        public esriRasterVerifyEnum VerifyType { get; set; }
        /// <summary>
        /// The setting type and snap raster are ignored in this stub; only an envelope is kept, and
        /// any other object leaves the extent null, so Grid falls back to the features' extent.
        /// SetCellSize likewise ignores its setting type.
        /// </summary>
        public void SetExtent(esriRasterEnvSettingEnum eType, ref object pExtent, ref object pSnapRaster) { m_pExtent = pExtent as IEnvelope; }
        public void SetCellSize(esriRasterEnvSettingEnum eType, ref object pCellSize) { m_dCellSize = Convert.ToDouble(pCellSize); }
        public void SetAsNewDefaultEnvironment() { Default = this; }
    }
    #endregion
}

namespace ESRI.ArcGIS.SpatialAnalyst
{
    using ESRI.ArcGIS.GeoAnalyst;

    public interface IDensityOp
    {
        IGeoDataset KernelDensity(IGeoDataset pFeatures, ref object pRadius, ref object pScaleFactor);
        IGeoDataset LineDensity(IGeoDataset pFeatures, ref object pRadius, ref object pScaleFactor);
        IGeoDataset PointDensity(IGeoDataset pFeatures, IRasterNeighborhood pNeighborhood, ref object pScaleFactor);
    }
    /// <summary>
    /// Each cell gets the features' population (1 each, or the field's value; a line's length) within the radius of its centre,
    /// per unit area (scale factor squared); the kernel weights it by the quartic kernel. Cells outside the mask get no data.
    /// </summary>
    public class RasterDensityOpClass : IDensityOp
    {
        public IGeoDataset KernelDensity(IGeoDataset pFeatures, ref object pRadius, ref object pScaleFactor) { return Grid(pFeatures, Convert.ToDouble(pRadius), false, true, pScaleFactor); }
        public IGeoDataset LineDensity(IGeoDataset pFeatures, ref object pRadius, ref object pScaleFactor) { return Grid(pFeatures, Convert.ToDouble(pRadius), false, false, pScaleFactor); }
        public IGeoDataset PointDensity(IGeoDataset pFeatures, IRasterNeighborhood pNeighborhood, ref object pScaleFactor)
        {
            RasterNeighborhoodClass n = (RasterNeighborhoodClass)pNeighborhood;
            return Grid(pFeatures, n.m_dRadius, n.m_bCells, false, pScaleFactor);
        }

        private static List<IGeometry> Shapes(object pSource, out List<object[]> aRecords, out FeatureClassClass fc)
        {
            string sDefinition;
            fc = (FeatureClassClass)Geoprocessor.GPTool.Source(pSource, out sDefinition);
            aRecords = fc.Query(null, sDefinition);
            int i = fc.m_iShape;
            return aRecords.Select(r => r[i] as IGeometry).ToList();
        }
        private static IGeoDataset Grid(IGeoDataset pFeatures, double dRadius, bool bCells, bool bKernel, object pScaleFactor)
        {
            FeatureClassDescriptorClass d = (FeatureClassDescriptorClass)pFeatures;
            RasterAnalysisClass env = RasterAnalysisClass.Default;
            IEnvelope e = env.m_pExtent ?? d.Extent;
            double dCell = env.m_dCellSize > 0 ? env.m_dCellSize : Math.Max(Math.Min(e.Width, e.Height) / 250, 1e-9);
            if (bCells) dRadius *= dCell;
            if (dRadius <= 0) dRadius = Math.Max(Math.Min(e.Width, e.Height) / 30, dCell);
            double dScale = pScaleFactor == null ? 1 : Convert.ToDouble(pScaleFactor);
            RasterClass r = new RasterClass
            {
                m_iCols = Math.Max(1, (int)Math.Ceiling(e.Width / dCell)), m_iRows = Math.Max(1, (int)Math.Ceiling(e.Height / dCell)),
                m_dXMin = e.XMin, m_dYMin = e.YMin, m_dCell = dCell, SpatialReference = d.SpatialReference
            };
            r.m_aValues = new double[r.m_iCols * r.m_iRows];

            // Samples: points with their weight; lines as pieces of at most half a cell, weighted by length.
            List<object[]> aRecords;
            FeatureClassClass fc;
            List<IGeometry> aShapes = Shapes(d.m_pFeatureClass, out aRecords, out fc);
            int iField = string.IsNullOrEmpty(d.m_sField) ? -1 : fc.FindField(d.m_sField);
            foreach (var s in aShapes.Select((g, i) => new { g, w = iField < 0 || aRecords[i][iField] is DBNull ? 1.0 : Convert.ToDouble(aRecords[i][iField]) }).Where(s => s.g != null))
            {
                foreach (double[] p in Samples(s.g, dCell / 2))
                {
                    double w = s.w * p[2];
                    int c0 = (int)Math.Floor((p[0] - dRadius - e.XMin) / dCell), c1 = (int)Math.Floor((p[0] + dRadius - e.XMin) / dCell);
                    int r0 = (int)Math.Floor((e.YMax - p[1] - dRadius) / dCell), r1 = (int)Math.Floor((e.YMax - p[1] + dRadius) / dCell);
                    for (int row = Math.Max(0, r0); row <= Math.Min(r.m_iRows - 1, r1); row++)
                        for (int col = Math.Max(0, c0); col <= Math.Min(r.m_iCols - 1, c1); col++)
                        {
                            double dx = e.XMin + (col + 0.5) * dCell - p[0], dy = e.YMax - (row + 0.5) * dCell - p[1];
                            double q = (dx * dx + dy * dy) / (dRadius * dRadius);
                            if (q <= 1) r.m_aValues[row * r.m_iCols + col] += w * (bKernel ? 3 * (1 - q) * (1 - q) : 1) / (Math.PI * dRadius * dRadius) * dScale * dScale;
                        }
                }
            }
            if (env.Mask != null)
            {
                List<object[]> aMask;
                FeatureClassClass m;
                List<IGeometry> aAreas = Shapes(env.Mask, out aMask, out m).Where(g => g != null).ToList();
                for (int row = 0; row < r.m_iRows; row++)
                    for (int col = 0; col < r.m_iCols; col++)
                    {
                        PointClass c = new PointClass { X = e.XMin + (col + 0.5) * dCell, Y = e.YMax - (row + 0.5) * dCell };
                        if (!aAreas.Any(g => Wkt.Intersects(c, g))) r.m_aValues[row * r.m_iCols + col] = RasterClass.m_cNoData;
                    }
            }
            return r;
        }
        private static IEnumerable<double[]> Samples(IGeometry g, double dStep)
        {
            PolycurveBase c = g as PolylineClass;
            if (c == null)
            {
                foreach (double[] v in ((GeometryBase)g).Vertices.Take(g is IPoint ? 1 : int.MaxValue)) yield return new[] { v[0], v[1], 1.0 };
                yield break;
            }
            foreach (List<double[]> part in c.Parts)
                for (int i = 1; i < part.Count; i++)
                {
                    double dx = part[i][0] - part[i - 1][0], dy = part[i][1] - part[i - 1][1], dLen = Math.Sqrt(dx * dx + dy * dy);
                    int n = Math.Max(1, (int)Math.Ceiling(dLen / dStep));
                    for (int k = 0; k < n; k++) yield return new[] { part[i - 1][0] + dx * (k + 0.5) / n, part[i - 1][1] + dy * (k + 0.5) / n, dLen / n };
                }
        }
    }
}

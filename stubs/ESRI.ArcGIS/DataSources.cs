// Stand-in for the host object library's data sources (ESRI.ArcGIS.DataSourcesGDB, DataSourcesRaster) and raster datasets: workspace factories and ASCII grids.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    /// <summary>
    /// Opens and creates file geodatabases: folders named *.gdb.
    /// </summary>
    [ProgId("esriDataSourcesGDB.FileGDBWorkspaceFactory")]
    public class FileGDBWorkspaceFactoryClass : IWorkspaceFactory2
    {
        public IWorkspace OpenFromFile(string sFileName, int hWnd) { return WorkspaceClass.Open(sFileName, false); }
        public IName Create(string sParentDirectory, string sName, IPropertySet pConnectionProperties, int hWnd)
        {
            if (!sName.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase)) sName += ".gdb";
            string sPath = WorkspaceClass.Normalize(Path.Combine(WorkspaceClass.Normalize(sParentDirectory), sName));
            if (Directory.Exists(sPath)) throw new COMException("The geodatabase " + sName + " already exists.");
            Directory.CreateDirectory(sPath);
            return new WorkspaceNameClass { m_sPathName = sPath };
        }
    }
    /// <summary>
    /// Workspaces held in memory only; each Create makes a new, empty one, also under a name used before.
    /// </summary>
    [ProgId("esriDataSourcesGDB.InMemoryWorkspaceFactory")]
    public class InMemoryWorkspaceFactoryClass : IWorkspaceFactory2
    {
        public IWorkspace OpenFromFile(string sFileName, int hWnd) { return WorkspaceClass.Open(sFileName, true); }
        public IName Create(string sParentDirectory, string sName, IPropertySet pConnectionProperties, int hWnd)
        {
            return new WorkspaceNameClass { m_sPathName = sName + "#" + Guid.NewGuid().ToString("N"), m_bInMemory = true };
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterWorkspace
    {
        IRasterDataset OpenRasterDataset(string sName);
    }
}

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// A grid of cell values (row 0 at the top) with its lower-left corner and cell size; saved as an ASCII grid (.asc).
    /// </summary>
    public class RasterClass : IRaster, IRasterProps, ISaveAs, IGeoDataset
    {
        #region Fields
        internal int m_iCols, m_iRows;
        internal double m_dXMin, m_dYMin, m_dCell;
        internal double[] m_aValues;
        internal const double m_cNoData = -9999;
        #endregion

        public ISpatialReference SpatialReference { get; set; }
        public IEnvelope Extent
        {
            get
            {
                EnvelopeClass e = new EnvelopeClass { SpatialReference = SpatialReference };
                e.PutCoords(m_dXMin, m_dYMin, m_dXMin + m_iCols * m_dCell, m_dYMin + m_iRows * m_dCell);
                return e;
            }
        }
        /// <summary>
        /// This stub reports every format as supported, and its SaveAs ignores sFormat, always
        /// writing an ASCII grid or keeping the raster in memory. ArcObjects checks the format name
        /// and saves in that format.
        /// </summary>
        public bool CanSaveAs(string sFormat) { return true; }
        public IDataset SaveAs(string sName, IWorkspace pWorkspace, string sFormat)
        {
            WorkspaceClass w = (WorkspaceClass)pWorkspace;
            if (w.m_bInMemory) w.m_aRasters[sName] = this;
            else File.WriteAllText(w.FileOf(sName, ".asc"), Write());
            return new RasterDatasetClass(w, sName, this);
        }

        #region Text
        private string Write()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(c, "ncols {0}\nnrows {1}\nxllcorner {2:R}\nyllcorner {3:R}\ncellsize {4:R}\nNODATA_value {5}\n", m_iCols, m_iRows, m_dXMin, m_dYMin, m_dCell, m_cNoData);
            for (int r = 0; r < m_iRows; r++)
                sb.Append(string.Join(" ", Enumerable.Range(0, m_iCols).Select(i => m_aValues[r * m_iCols + i].ToString("R", c))) + "\n");
            return sb.ToString();
        }
        internal static RasterClass Read(string sFile)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string[] a = File.ReadAllText(sFile).Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            RasterClass p = new RasterClass
            {
                m_iCols = int.Parse(a[1], c), m_iRows = int.Parse(a[3], c), m_dXMin = double.Parse(a[5], c), m_dYMin = double.Parse(a[7], c), m_dCell = double.Parse(a[9], c)
            };
            p.m_aValues = a.Skip(12).Select(s => double.Parse(s, c)).ToArray();
            return p;
        }
        #endregion
    }
    public class RasterDatasetClass : IRasterDataset, IDataset, IGeoDataset
    {
        private readonly WorkspaceClass m_pWorkspace;
        private readonly RasterClass m_pRaster;
        internal RasterDatasetClass(WorkspaceClass pWorkspace, string sName, RasterClass pRaster) { m_pWorkspace = pWorkspace; Name = sName; m_pRaster = pRaster; }
        public string Name { get; private set; }
        public IWorkspace Workspace { get { return m_pWorkspace; } }
        public esriDatasetType Type { get { return esriDatasetType.esriDTRasterDataset; } }
        public ISpatialReference SpatialReference { get { return m_pRaster.SpatialReference; } }
        public IEnvelope Extent { get { return m_pRaster.Extent; } }
        public IRaster CreateDefaultRaster() { return m_pRaster; }
    }
}

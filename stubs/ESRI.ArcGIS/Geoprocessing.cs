// Stand-in for the host's geoprocessing (ESRI.ArcGIS.Geoprocessor, Geoprocessing, DataManagementTools, CartographyTools): the geoprocessor and the tools the add-in runs, doing their plain work on the .gdb format.
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IGPMessages
    {
        IArray Messages { get; }
    }
}

namespace ESRI.ArcGIS.Geoprocessing
{
    public interface IGeoProcessor
    {
        IGPMessages GetReturnMessages();
    }
    public interface IGeoProcessorResult { }
    public interface IGpSpRefObject
    {
        ISpatialReference SpatialReference { get; set; }
        string LinearUnitName { get; }
    }
    public class GpSpRefObjectClass : IGpSpRefObject
    {
        public ISpatialReference SpatialReference { get; set; }
        public string LinearUnitName
        {
            get
            {
                SpatialReferenceClass p = SpatialReference as SpatialReferenceClass;
                return p == null || p.FactoryCode == 0 ? "" : p.FactoryCode == (int)esriSRGeoCSType.esriSRGeoCS_WGS1984 ? "Degree" : "Meter";
            }
        }
    }
}

namespace ESRI.ArcGIS.Geoprocessor
{
    using ESRI.ArcGIS.Geoprocessing;

    /// <summary>
    /// A tool: its parameters are its properties; Run does its work.
    /// </summary>
    public abstract class GPTool
    {
        internal abstract void Run(Geoprocessor pGP);

        #region Helpers
        /// <summary>
        /// A path "folder.gdb\name", a map layer/table (with its definition expression) or a table/feature class.
        /// </summary>
        internal static TableClass Source(object pInput, out string sDefinition)
        {
            sDefinition = null;
            TableViewBase v = pInput as TableViewBase;
            if (v != null) { sDefinition = v.DefinitionExpression; return v.Source; }
            return pInput as TableClass ?? WorkspaceClass.OpenPath((string)pInput);
        }
        internal static TableClass Target(object pOutput)
        {
            if (pOutput == null) throw new COMException("Target dataset: a value is required.");
            return pOutput as TableClass ?? WorkspaceClass.OpenPath((string)pOutput);
        }
        internal static void AppendRows(TableClass pFrom, string sDefinition, TableClass pTo)
        {
            foreach (object[] r in pFrom.Query(null, sDefinition)) pTo.InsertFrom(pFrom.MakeRow(r));
        }
        /// <summary>
        /// Creates the output dataset with the input's fields and copies the rows.
        /// </summary>
        internal static void Copy(Geoprocessor pGP, object pInput, object pOutput)
        {
            string sDefinition;
            TableClass pFrom = Source(pInput, out sDefinition);
            string sPath = WorkspaceClass.Normalize((string)pOutput);
            WorkspaceClass w = WorkspaceClass.Open(System.IO.Path.GetDirectoryName(sPath), false);
            string sName = System.IO.Path.GetFileName(sPath);
            if (w.Find(sName, false) != null)
            {
                if (!pGP.OverwriteOutput) throw new COMException("Output " + sName + " already exists.");
                w.Delete(sName);
            }
            TableClass pTo = w.AddTable(sName, pFrom.m_pFields, pFrom is FeatureClassClass ? ((FeatureClassClass)pFrom).ShapeFieldName : null);
            AppendRows(pFrom, sDefinition, pTo);
        }
        #endregion
    }
    /// <summary>
    /// Runs tools; messages of the last run are kept.
    /// </summary>
    public class Geoprocessor : IGeoProcessor, IGPMessages, IGeoProcessorResult
    {
        private IArray m_pMessages = new ArrayClass();
        public bool OverwriteOutput { get; set; }
        public bool AddOutputsToMap { get; set; }
        public IGeoProcessor IGeoProcessor { get { return this; } }
        public IGPMessages GetReturnMessages() { return this; }
        public IArray Messages { get { return m_pMessages; } }
        public object Execute(GPTool pProcess, object pTrackCancel)
        {
            m_pMessages = new ArrayClass();
            m_pMessages.Add("Executing: " + pProcess.GetType().Name);
            pProcess.Run(this);
            m_pMessages.Add("Succeeded");
            return this;
        }
    }
}

namespace ESRI.ArcGIS.DataManagementTools
{
    using ESRI.ArcGIS.Geoprocessor;

    public class CopyFeatures : GPTool
    {
        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        internal override void Run(Geoprocessor pGP) { Copy(pGP, in_features, out_feature_class); }
    }
    public class CopyRows : GPTool
    {
        public object in_rows { get; set; }
        public object out_table { get; set; }
        internal override void Run(Geoprocessor pGP) { Copy(pGP, in_rows, out_table); }
    }
    /// <summary>
    /// Appends the rows of each input (a dataset, or paths separated by ';') to the target.
    /// </summary>
    public class Append : GPTool
    {
        public object inputs { get; set; }
        public object target { get; set; }
        internal override void Run(Geoprocessor pGP)
        {
            TableClass pTo = Target(target);
            foreach (object p in inputs is string ? ((string)inputs).Split(';').Cast<object>() : new[] { inputs })
            {
                string sDefinition;
                AppendRows(Source(p, out sDefinition), sDefinition, pTo);
            }
        }
    }
    /// <summary>
    /// Raster statistics are computed when read here, so this has nothing to store.
    /// </summary>
    public class CalculateStatistics : GPTool
    {
        public object in_raster_dataset { get; set; }
        internal override void Run(Geoprocessor pGP) { }
    }
}

namespace ESRI.ArcGIS.CartographyTools
{
    using ESRI.ArcGIS.Geoprocessor;

    /// <summary>
    /// Needs the top licence level, which this host does not have: it fails as the host would.
    /// </summary>
    public class SmoothLine : GPTool
    {
        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object algorithm { get; set; }
        public object tolerance { get; set; }
        public object endpoint_option { get; set; }
        public object error_option { get; set; }
        internal override void Run(Geoprocessor pGP) { throw new COMException("The tool is not licensed."); }
    }
}

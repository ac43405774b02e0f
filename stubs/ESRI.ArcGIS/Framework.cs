// Stand-in for the host application's framework and document types (ESRI.ArcGIS.Framework, ArcMapUI), colours (Display) and dialogs (CatalogUI).
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Framework
{
    public interface ICommandItem { }
    public interface ICommandBars
    {
        ICommandItem Find(object pIdentifier, bool bNoRecurse, bool bNoCreate);
    }
    public interface IDocument
    {
        ICommandBars CommandBars { get; }
    }
    public interface IApplication
    {
        IDocument Document { get; }
        ICommandItem CurrentTool { get; set; }
        int hWnd { get; }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxDocument
    {
        IMap FocusMap { get; }
        IActiveView ActiveView { get; }
        bool DelayUpdateContents { get; set; }
        void AddLayer(ILayer pLayer);
        void UpdateContents();
    }
    /// <summary>
    /// The map document: one focus map (also the active view) and the command bars the host gives it.
    /// </summary>
    public class MxDocumentClass : IMxDocument, Framework.IDocument
    {
        public IMap FocusMap { get; } = new MapClass();
        public IActiveView ActiveView { get { return (IActiveView)FocusMap; } }
        public bool DelayUpdateContents { get; set; }
        public Framework.ICommandBars CommandBars { get; set; }
        public void AddLayer(ILayer pLayer) { FocusMap.AddLayer(pLayer); }
        public void UpdateContents() { DelayUpdateContents = false; }
    }
}

namespace ESRI.ArcGIS.Display
{
    public interface IRgbColor
    {
        int Red { get; set; }
        int Green { get; set; }
        int Blue { get; set; }
    }
    public class RgbColorClass : IRgbColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
    }
    public interface IAlgorithmicColorRamp
    {
        int Size { get; set; }
        void CreateRamp(out bool bOk);
        IRgbColor FromColor { get; set; }
        IRgbColor ToColor { get; set; }
    }
    public class AlgorithmicColorRampClass : IAlgorithmicColorRamp
    {
        public int Size { get; set; }
        public IRgbColor FromColor { get; set; }
        public IRgbColor ToColor { get; set; }
        public void CreateRamp(out bool bOk) { bOk = FromColor != null && ToColor != null; }
    }
}

namespace ESRI.ArcGIS.CatalogUI
{
    public interface ISpatialReferenceDialog
    {
        ISpatialReference DoModalCreate(bool bAllowProjectedCS, bool bAllowGeographicCS, bool bAllowUnknownCS, int hParentWnd);
    }
    /// <summary>
    /// No chooser window here: the dialog is taken as cancelled.
    /// </summary>
    public class SpatialReferenceDialogClass : ISpatialReferenceDialog
    {
        public ISpatialReference DoModalCreate(bool bAllowProjectedCS, bool bAllowGeographicCS, bool bAllowUnknownCS, int hParentWnd) { return null; }
    }
}

namespace ESRI.ArcGIS.Catalog
{
    /// <summary>
    /// The add-in imports this namespace but calls nothing in it.
    /// </summary>
    internal static class CatalogNamespace { }
}

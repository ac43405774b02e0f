/*
 * Builds one polygon from the user's clicks and hands it to the rest of the add-in. The unfinished
 * polygon lives only in m_pPoints between mouse events. OnMouseDown keeps appending vertices to
 * it, and OnDoubleClick turns it into the single graphic on the focus map and into
 * clsStatic.g_pAnalyzePolygon. Activating the tool again throws away any vertices left over from
 * an unfinished drawing.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;

namespace AISDataHandler
{
    /// <summary>
    /// The area tool (GarveTec_AISDataHandler_CreateArea): each left click adds a vertex, a double-click
    /// closes the polygon, shows it as the map's graphic and makes it the area of interest.
    /// </summary>
    public class CreateArea : ESRI.ArcGIS.Desktop.AddIns.Tool
    {
        #region Private variables
        private IPointCollection m_pPoints;
        #endregion

        public CreateArea()
        {
            ArcMap.Application = (IApplication)Hook;
        }

        protected override void OnActivate()
        {
            // Dropping the partial collection means the next click starts a fresh polygon.
            m_pPoints = null;
        }

        protected override void OnMouseDown(MouseEventArgs arg)
        {
            if (arg.Button != System.Windows.Forms.MouseButtons.Left) return;
            // A PolygonClass is created as the collection, so OnDoubleClick can later cast the
            // same object to IPolygon.
            if (m_pPoints == null) m_pPoints = new PolygonClass();
            IPoint pPoint = new PointClass();
            pPoint.PutCoords(arg.X, arg.Y);
            // Passing Type.Missing for both the before and after arguments appends the point at
            // the end of the collection.
            object oMissing = System.Type.Missing;
            m_pPoints.AddPoint(pPoint, ref oMissing, ref oMissing);
        }

        protected override void OnDoubleClick()
        {
            // With fewer than three vertices the double-click is ignored and the vertices are
            // kept, so the user can keep clicking.
            if (m_pPoints == null || m_pPoints.PointCount < 3) return;
            IPolygon pPolygon = (IPolygon)m_pPoints;
            pPolygon.Close();
            m_pPoints = null;

            IGraphicsContainer pGC = (IGraphicsContainer)ArcMap.Document.FocusMap;
            // Every existing element is removed first, so only the newest area is ever drawn.
            pGC.DeleteAllElements();
            IElement pElement = new PolygonElementClass();
            pElement.Geometry = pPolygon;
            pGC.AddElement(pElement, 0);
            ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
            clsStatic.g_pAnalyzePolygon = pPolygon;
        }
    }
}

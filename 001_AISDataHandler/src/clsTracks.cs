using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace AISDataHandler
{
    /// <summary>
    /// Builds the voyage tracks of a broadcast layer as &lt;layer&gt;_Tracks in its workspace: polylines through each
    /// vessel's (MMSI) points in time order, split by the method of its VoyageTrack options. Times and gaps are
    /// in minutes. A track has the voyage fields: its MMSI and VoyageID from its first point, StartTime and
    /// EndTime from its first and last point, the rest from that voyage in the layer's voyage table.
    /// </summary>
    public class clsTracks
    {
        #region Private variables
        /// <summary>
        /// Minutes in one of the window's time units (Minutes, Hours, Days).
        /// </summary>
        private static readonly double[] m_aUnitMinutes = { 1, 60, 1440 };
        #endregion

        #region Public methods
        /// <summary>
        /// Standard tracks end where the time between two points is longer than MaxTime. Time tracks end at each
        /// multiple of the user's time interval. Purposeful motion starts at a point of InitSOG or more and ends
        /// once the speed has stayed below EndSOG for EndTime, or where the time between two points is longer
        /// than EndGap; it is kept only with MinPositions points. A track needs two points. Returns the new layer,
        /// or null when the output could not be created.
        /// </summary>
        public IFeatureLayer CreateTracks(VoyageTrack pOptions)
        {
            IWorkspace pWS = clsStatic.OpenWorkspace(pOptions.Workspace);
            IFeatureClass pPoints = clsStatic.GetFeatureLayer(pWS, pOptions.Layername).FeatureClass;
            ITable pVoyages = clsStatic.GetTable(pWS, pOptions.Layername.Replace("Broadcast", "Voyage"));
            string sOutput = pOptions.Layername + "_Tracks";

            IFieldsEdit pFields = new FieldsClass();
            pFields.AddField(clsStatic.CreateField("OBJECTID", esriFieldType.esriFieldTypeOID));
            pFields.AddField(clsStatic.CreateShapeField(((IGeoDataset)pPoints).SpatialReference, esriGeometryType.esriGeometryPolyline));
            foreach (string sField in clsStatic.GetVoyageFields())
            {
                IClass pFrom = pVoyages != null && pVoyages.FindField(sField) >= 0 ? (IClass)pVoyages : pPoints;
                if (pFrom.FindField(sField) >= 0) { pFields.AddField(pFrom.Fields.get_Field(pFrom.FindField(sField))); }
                else if (sField.EndsWith("Time")) { pFields.AddField(clsStatic.CreateField(sField, esriFieldType.esriFieldTypeDate)); }
            }
            IFeatureClass pTracks = clsStatic.CreateFeatureClass((IFeatureWorkspace)pWS, sOutput, pFields);
            if (pTracks == null) { return null; }

            // split the points of each vessel into tracks
            int iMMSI = pPoints.FindField("MMSI"), iTime = pPoints.FindField("BaseDateTime"), iSOG = pPoints.FindField("SOG");
            Func<IFeature, DateTime> Time = p => Convert.ToDateTime(p.get_Value(iTime));
            bool bMotion = pOptions.TrackType == VoyageTrackType.MotionTracks;
            double dInterval = pOptions.UserTime * m_aUnitMinutes[pOptions.UserUnits];
            Func<DateTime, DateTime, bool> Split = (tLast, t) =>
                pOptions.TrackType == VoyageTrackType.TimeTracks ? Math.Floor(tLast.Ticks / TimeSpan.TicksPerMinute / dInterval) != Math.Floor(t.Ticks / TimeSpan.TicksPerMinute / dInterval)
                : (t - tLast).TotalMinutes > (bMotion ? pOptions.EndGap : pOptions.MaxTime);

            List<IFeature> aPoints = new List<IFeature>();
            IFeatureCursor pCursor = pPoints.Search(null, false);
            for (IFeature p = pCursor.NextFeature(); p != null; p = pCursor.NextFeature()) { aPoints.Add(p); }

            List<List<IFeature>> aTracks = new List<List<IFeature>>();
            foreach (IGrouping<object, IFeature> pVessel in aPoints.GroupBy(p => p.get_Value(iMMSI)))
            {
                List<IFeature> aTrack = null;
                DateTime? dSlowSince = null;
                foreach (IFeature p in pVessel.OrderBy(Time))
                {
                    DateTime t = Time(p);
                    double dSOG = Convert.ToDouble(p.get_Value(iSOG));
                    if (aTrack != null && Split(Time(aTrack.Last()), t)) { aTrack = null; }
                    if (aTrack == null)
                    {
                        if (bMotion && dSOG < pOptions.InitSOG) { continue; }
                        aTracks.Add(aTrack = new List<IFeature>());
                        dSlowSince = null;
                    }
                    aTrack.Add(p);
                    if (!bMotion) { continue; }
                    dSlowSince = dSOG < pOptions.EndSOG ? dSlowSince ?? t : (DateTime?)null;
                    if (dSlowSince.HasValue && (t - dSlowSince.Value).TotalMinutes >= pOptions.EndTime) { aTrack = null; }
                }
            }

            // store the tracks with their voyage values
            object pMissing = Type.Missing;
            foreach (List<IFeature> aTrack in aTracks.Where(a => a.Count >= Math.Max(2, bMotion ? pOptions.MinPositions : 0)))
            {
                IPointCollection pLine = new PolylineClass();
                foreach (IFeature p in aTrack) { pLine.AddPoint((IPoint)p.ShapeCopy, ref pMissing, ref pMissing); }
                IFeature pTrack = pTracks.CreateFeature();
                pTrack.Shape = (IGeometry)pLine;
                object pVoyageID = aTrack[0].get_Value(pPoints.FindField("VoyageID"));
                IRow pVoyage = pVoyages == null || pVoyageID is DBNull ? null
                    : pVoyages.Search(new QueryFilterClass { WhereClause = "VoyageID = " + pVoyageID }, false).NextRow();
                foreach (string sField in clsStatic.GetVoyageFields())
                {
                    object pValue = sField == "StartTime" ? (object)Time(aTrack[0]) : sField == "EndTime" ? Time(aTrack.Last()) : Value(aTrack[0], sField) ?? Value(pVoyage, sField);
                    if (pValue != null && pTrack.Fields.FindField(sField) >= 0) { pTrack.set_Value(pTrack.Fields.FindField(sField), pValue); }
                }
                pTrack.Store();
            }

            return clsStatic.GetFeatureLayer(pWS, sOutput);
        }
        #endregion

        #region Private methods
        private static object Value(IRow pRow, string sField)
        {
            int iField = pRow == null ? -1 : pRow.Fields.FindField(sField);
            return iField < 0 ? null : pRow.get_Value(iField);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;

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
                IClass pFrom = pPoints;
                if (pVoyages != null && pVoyages.FindField(sField) >= 0)
                {
                    pFrom = pVoyages;
                }

                if (pFrom.FindField(sField) >= 0)
                {
                    pFields.AddField(pFrom.Fields.get_Field(pFrom.FindField(sField)));
                }
                else if (sField.EndsWith("Time"))
                {
                    pFields.AddField(clsStatic.CreateField(sField, esriFieldType.esriFieldTypeDate));
                }
            }
            IFeatureClass pTracks = clsStatic.CreateFeatureClass((IFeatureWorkspace)pWS, sOutput, pFields);
            if (pTracks == null)
            {
                return null;
            }

            // each vessel's points in time order, the vessels in the order of their first point
            int iMMSI = pPoints.FindField("MMSI");
            int iTime = pPoints.FindField("BaseDateTime");
            int iSOG = pPoints.FindField("SOG");
            List<List<IFeature>> aVessels = new List<List<IFeature>>();
            Dictionary<object, List<IFeature>> aVesselOf = new Dictionary<object, List<IFeature>>();
            IFeatureCursor pCursor = pPoints.Search(null, false);
            for (IFeature p = pCursor.NextFeature(); p != null; p = pCursor.NextFeature())
            {
                object pMMSI = p.get_Value(iMMSI);
                List<IFeature> aVessel;
                if (!aVesselOf.TryGetValue(pMMSI, out aVessel))
                {
                    aVessel = new List<IFeature>();
                    aVesselOf.Add(pMMSI, aVessel);
                    aVessels.Add(aVessel);
                }
                InsertInTimeOrder(aVessel, p, iTime);
            }

            // split the points of each vessel into tracks
            bool bMotion = pOptions.TrackType == VoyageTrackType.MotionTracks;
            double dInterval = pOptions.UserTime * m_aUnitMinutes[pOptions.UserUnits];
            List<List<IFeature>> aTracks = new List<List<IFeature>>();
            foreach (List<IFeature> aVessel in aVessels)
            {
                List<IFeature> aTrack = null;
                bool bSlow = false;
                DateTime tSlowSince = DateTime.MinValue;
                foreach (IFeature p in aVessel)
                {
                    DateTime t = Time(p, iTime);
                    double dSOG = Convert.ToDouble(p.get_Value(iSOG));
                    if (aTrack != null && Split(pOptions, dInterval, Time(aTrack[aTrack.Count - 1], iTime), t))
                    {
                        aTrack = null;
                    }

                    if (aTrack == null)
                    {
                        if (bMotion && dSOG < pOptions.InitSOG)
                        {
                            continue;
                        }
                        aTrack = new List<IFeature>();
                        aTracks.Add(aTrack);
                        bSlow = false;
                    }
                    aTrack.Add(p);

                    if (bMotion)
                    {
                        // the time the speed has stayed below EndSOG is counted from its first slow point
                        if (dSOG >= pOptions.EndSOG)
                        {
                            bSlow = false;
                        }
                        else if (!bSlow)
                        {
                            bSlow = true;
                            tSlowSince = t;
                        }

                        if (bSlow && (t - tSlowSince).TotalMinutes >= pOptions.EndTime)
                        {
                            aTrack = null;
                        }
                    }
                }
            }

            // the voyage rows by their VoyageID, the first of each
            Dictionary<string, IRow> aVoyages = new Dictionary<string, IRow>();
            if (pVoyages != null)
            {
                int iVoyageID = pVoyages.FindField("VoyageID");
                ICursor pVoyageCursor = pVoyages.Search(null, false);
                for (IRow pRow = pVoyageCursor.NextRow(); pRow != null; pRow = pVoyageCursor.NextRow())
                {
                    string sVoyageID = Convert.ToString(pRow.get_Value(iVoyageID), CultureInfo.InvariantCulture);
                    if (!aVoyages.ContainsKey(sVoyageID))
                    {
                        aVoyages.Add(sVoyageID, pRow);
                    }
                }
            }

            // store the tracks with their voyage values
            int iMinPositions = 2;
            if (bMotion)
            {
                iMinPositions = Math.Max(2, pOptions.MinPositions);
            }
            object pMissing = Type.Missing;
            foreach (List<IFeature> aTrack in aTracks)
            {
                if (aTrack.Count < iMinPositions)
                {
                    continue;
                }

                IPointCollection pLine = new PolylineClass();
                foreach (IFeature p in aTrack)
                {
                    pLine.AddPoint((IPoint)p.ShapeCopy, ref pMissing, ref pMissing);
                }
                IFeature pTrack = pTracks.CreateFeature();
                pTrack.Shape = (IGeometry)pLine;

                IRow pVoyage = null;
                object pVoyageID = aTrack[0].get_Value(pPoints.FindField("VoyageID"));
                if (!(pVoyageID is DBNull))
                {
                    aVoyages.TryGetValue(Convert.ToString(pVoyageID, CultureInfo.InvariantCulture), out pVoyage);
                }

                foreach (string sField in clsStatic.GetVoyageFields())
                {
                    object pValue;
                    if (sField == "StartTime")
                    {
                        pValue = Time(aTrack[0], iTime);
                    }
                    else if (sField == "EndTime")
                    {
                        pValue = Time(aTrack[aTrack.Count - 1], iTime);
                    }
                    else
                    {
                        pValue = Value(aTrack[0], sField);
                        if (pValue == null)
                        {
                            pValue = Value(pVoyage, sField);
                        }
                    }

                    int iField = pTrack.Fields.FindField(sField);
                    if (pValue != null && iField >= 0)
                    {
                        pTrack.set_Value(iField, pValue);
                    }
                }
                pTrack.Store();
            }

            return clsStatic.GetFeatureLayer(pWS, sOutput);
        }
        #endregion

        #region Private methods
        private static DateTime Time(IFeature pFeature, int iTime)
        {
            return Convert.ToDateTime(pFeature.get_Value(iTime));
        }

        /// <summary>
        /// Puts the point after every point of the vessel of its time or earlier, so points of one time keep their order.
        /// </summary>
        private static void InsertInTimeOrder(List<IFeature> aVessel, IFeature pFeature, int iTime)
        {
            DateTime t = Time(pFeature, iTime);
            int i = aVessel.Count;
            while (i > 0 && Time(aVessel[i - 1], iTime) > t)
            {
                i--;
            }
            aVessel.Insert(i, pFeature);
        }

        /// <summary>
        /// Whether a track ends between a point at tLast and the next at t.
        /// </summary>
        private static bool Split(VoyageTrack pOptions, double dInterval, DateTime tLast, DateTime t)
        {
            if (pOptions.TrackType == VoyageTrackType.TimeTracks)
            {
                return Math.Floor(tLast.Ticks / TimeSpan.TicksPerMinute / dInterval) != Math.Floor(t.Ticks / TimeSpan.TicksPerMinute / dInterval);
            }
            else if (pOptions.TrackType == VoyageTrackType.MotionTracks)
            {
                return (t - tLast).TotalMinutes > pOptions.EndGap;
            }
            else
            {
                return (t - tLast).TotalMinutes > pOptions.MaxTime;
            }
        }

        private static object Value(IRow pRow, string sField)
        {
            if (pRow == null)
            {
                return null;
            }

            int iField = pRow.Fields.FindField(sField);
            if (iField < 0)
            {
                return null;
            }
            return pRow.get_Value(iField);
        }
        #endregion
    }
}

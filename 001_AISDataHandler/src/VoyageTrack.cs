namespace AISDataHandler
{
    /// <summary>
    /// Per-layer choices for building voyage tracks from broadcast points: whether to build them,
    /// the method, and the time, speed and gap limits the methods use.
    /// </summary>
    public class VoyageTrack : LayerOperation
    {
        #region Public variables
        public bool CreateTracks { get; set; }
        public VoyageTrackType TrackType { get; set; }
        public int MaxTime { get; set; }
        public double InitSOG { get; set; }
        public double EndSOG { get; set; }
        public int EndTime { get; set; }
        public int EndGap { get; set; }
        public int MinPositions { get; set; }
        public int UserTime { get; set; }
        /// <summary>
        /// Index of the time unit in the window's unit list.
        /// </summary>
        public int UserUnits { get; set; }
        #endregion
    }
}

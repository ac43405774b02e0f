/*
 * Declares two enums with fixed numeric values and a struct that holds a status code, its
 * description and a checked flag.
 */
namespace AISDataHandler
{
    public enum AnalyzeType
    {
        Tabular = 0,
        Graphical = 1
    }

    public enum VoyageTrackType
    {
        StandardTracks = 0,
        TimeTracks = 1,
        MotionTracks = 2
    }

    public struct StatusValue
    {
        public string Code;
        public string Description;
        public bool Checked;
    }
}

// Stand-in for the host object library's types that the add-in framework (002) uses: extension state,
// dock flags and the framework module's start-up settings.
namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>
    /// The state of an extension.
    /// </summary>
    public enum esriExtensionState
    {
        esriESEnabled = 1,
        esriESDisabled = 2,
        esriESUnavailable = 4
    }
}

namespace ESRI.ArcGIS.Framework
{
    /// <summary>
    /// Where and how a dockable window first appears; a state and a position are combined.
    /// </summary>
    [System.Flags]
    public enum esriDockFlags
    {
        esriDockShow = 1,
        esriDockHide = 2,
        esriDockLeft = 4,
        esriDockRight = 8,
        esriDockTop = 16,
        esriDockBottom = 32,
        esriDockFloat = 64,
        esriDockTabbed = 128,
        esriDockUnPinned = 256
    }
}

namespace ESRI.ArcGIS.Framework.Internal
{
    /// <summary>
    /// The framework module's start-up settings.
    /// </summary>
    public static class ModuleInit
    {
        /// <summary>
        /// True when the user interface language reads right to left.
        /// </summary>
        public static bool get_IsRightToLeft()
        {
            return System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
        }
    }
}

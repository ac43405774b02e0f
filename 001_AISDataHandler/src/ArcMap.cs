using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;

namespace AISDataHandler
{
    /// <summary>
    /// The host application the add-in runs in. Application is the hook the framework hands the
    /// add-in's entry class, which stores it here; Document is that application's map document.
    /// </summary>
    public static class ArcMap
    {
        #region Private variables
        private static IApplication s_pApplication;
        #endregion

        #region Public variables
        public static IApplication Application
        {
            get { return s_pApplication; }
            set { s_pApplication = value; }
        }

        public static IMxDocument Document
        {
            get { return (IMxDocument)s_pApplication.Document; }
        }
        #endregion
    }
}

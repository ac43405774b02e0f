using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        #region Constants
        /// <summary>Height of a closed option panel: its check box row only.</summary>
        private const int m_cClosedHeight = 21;
        /// <summary>Option panel width beside the container's vertical scroll bar, and without it.</summary>
        private const int m_cSmallPanel = 303;
        private const int m_cFullPanel = 320;
        /// <summary>imgTools keys of the dataset kinds.</summary>
        private const string m_cFeatureClassPoint = "FeatureClassPoint16.png";
        private const string m_cFeatureClassLine = "FeatureClassLine16.png";
        private const string m_cFeatureClassPoly = "FeatureClassPolygon16.png";
        private const string m_cFeatureClassEmpty = "FeatureClass16.png";
        private const string m_cTable = "Table16.png";
        private const string m_cRasterGrid = "RasterGrid16.png";
        /// <summary>SetWindowLong index of a window's owner.</summary>
        private const int GWL_HWNDPARENT = -8;
        #endregion

        #region Members
        /// <summary>Output spatial reference chosen for the density surface; null until chosen.</summary>
        private ISpatialReference m_pDensitySR;
        /// <summary>Index of the last outlook bar button that showed a panel.</summary>
        private int m_iPreviousItem = 0;
        /// <summary>The help window while it is open.</summary>
        private frmWebHelp m_pWebHelp;
        #endregion

        [DllImport("user32.dll")]
        private static extern int SetWindowLongA(int hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Fills the lists from the map and rebuilds them whenever a layer or table is added or removed.
        /// </summary>
        private void frmAISTools_Load(object sender, EventArgs e)
        {
            IActiveViewEvents_Event pEvents = (IActiveViewEvents_Event)ArcMap.Document.FocusMap;
            pEvents.ItemAdded += MapItemsChanged;
            pEvents.ItemDeleted += MapItemsChanged;
            LoadLayers();
        }

        private void frmAISTools_FormClosed(object sender, FormClosedEventArgs e)
        {
            IActiveViewEvents_Event pEvents = (IActiveViewEvents_Event)ArcMap.Document.FocusMap;
            pEvents.ItemAdded -= MapItemsChanged;
            pEvents.ItemDeleted -= MapItemsChanged;
        }
    }
}

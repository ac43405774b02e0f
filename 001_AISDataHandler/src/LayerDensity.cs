/*
 * Extends LayerOperation with one settable field name and no methods of its own.
 */
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessor;
using System.Windows.Forms;

namespace AISDataHandler
{
    public class LayerDensity : LayerOperation
    {
        #region Private variables
        /// <summary>
        /// Stays null until DensityField is assigned; nothing in this class reads it.
        /// </summary>
        private string m_sDensityField;

        #endregion
        #region Public variables

        public string DensityField
        {
            get { return m_sDensityField; }
            set { m_sDensityField = value; }
        }

        #endregion
    }
}

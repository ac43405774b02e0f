using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace AISDataHandler
{
    public partial class clsDensity
    {
        #region Private Functions
        /// <summary>
        /// Draws the raster layer with a stretch from pLowColor at its lowest value to pHighColor
        /// at its highest, using the statistics computed before.
        /// </summary>
        private void CreateRasterStretchRenderer(IRasterLayer pRasterLayer, IRgbColor pHighColor, IRgbColor pLowColor)
        {
            IAlgorithmicColorRamp pRamp = new AlgorithmicColorRampClass();
            pRamp.FromColor = pLowColor;
            pRamp.ToColor = pHighColor;
            pRamp.Size = 255;
            bool bCreated;
            pRamp.CreateRamp(out bCreated);

            IRasterStretchColorRampRenderer pStretchRenderer = new RasterStretchColorRampRendererClass();
            IRasterRenderer pRasterRenderer = (IRasterRenderer)pStretchRenderer;
            pRasterRenderer.Raster = pRasterLayer.Raster;
            pRasterRenderer.Update();
            pStretchRenderer.ColorRamp = pRamp;
            pRasterRenderer.Update();
            pRasterLayer.Renderer = pRasterRenderer;
        }
        #endregion
    }
}

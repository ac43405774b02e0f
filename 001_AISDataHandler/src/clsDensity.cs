/*
 * Builds a density raster from the features of one feature class and adds it to the focused ArcMap
 * map. Callers fill the properties first and then call CreateDensity, which opens the workspace,
 * finds the feature layer, installs a default raster analysis environment from the extent, output
 * spatial reference, cell size and mask, and passes the feature class to Density. Density picks
 * kernel, line or point density, stamps the layer spatial reference on the result, saves it as a
 * GRID in OutPath, computes statistics on the saved dataset and adds it to the map with a
 * two-colour stretch. Exceptions in these steps go to clsStatic.ShowErrorMessage instead of
 * reaching the caller.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GeoAnalyst;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SpatialAnalyst;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.esriSystem;


namespace AISDataHandler
{
    public partial class clsDensity
    {
        #region Private Variables
        /// <summary>
        /// Extent for the analysis; when it is null, no extent is set in the environment.
        /// </summary>
        IEnvelope m_pDensityEnvelope = null;
        /// <summary>
        /// Mask dataset; when it is null, the environment gets no mask.
        /// </summary>
        IGeoDataset m_pDensityMask = null;
        /// <summary>
        /// Spatial reference written onto the output raster's properties in Density, separate from
        /// the environment's output reference below.
        /// </summary>
        ISpatialReference m_pLayerSR = null;
        ISpatialReference m_pSelectedSR = null;
        /// <summary>
        /// A value of 0 or below means no cell size is set in the environment.
        /// </summary>
        double m_dCellSize = 0;
        /// <summary>
        /// Search radius for kernel and line density, and the circle radius of the neighbourhood
        /// for point density.
        /// </summary>
        double m_dRadius = 0;
        /// <summary>
        /// Only the exact text "Cells" selects cell units for the point neighbourhood; any other
        /// value means map units.
        /// </summary>
        string m_sRadiusType;
        string m_sMapUnits;
        string m_sDensityUnits;
        string m_sDensityType;
        /// <summary>
        /// The text "None" means no weight field is used.
        /// </summary>
        string m_sField;
        string m_sOutPath;
        /// <summary>
        /// Output is saved under the feature class alias, an underscore, then this name.
        /// </summary>
        string m_sOutName;
        #endregion

        #region Properties
        public IEnvelope DensityEnvelope
        {
            get
            {
                return m_pDensityEnvelope;
            }

            set
            {
                m_pDensityEnvelope = value;
            }
        }
        public IGeoDataset DensityMask
        {
            get
            {
                return m_pDensityMask;
            }

            set
            {
                m_pDensityMask = value;
            }
        }
        public ISpatialReference LayerSR
        {
            get
            {
                return m_pLayerSR;
            }

            set
            {
                m_pLayerSR = value;
            }
        }
        public ISpatialReference SelectedSR
        {
            get
            {
                return m_pSelectedSR;
            }

            set
            {
                m_pSelectedSR = value;
            }
        }
        public double CellSize
        {
            get
            {
                return m_dCellSize;
            }

            set
            {
                m_dCellSize = value;
            }
        }
        public double Radius
        {
            get
            {
                return m_dRadius;
            }

            set
            {
                m_dRadius = value;
            }
        }
        public string RadiusType
        {
            get
            {
                return m_sRadiusType;
            }

            set
            {
                m_sRadiusType = value;
            }
        }
        public string MapUnits
        {
            get
            {
                return m_sMapUnits;
            }

            set
            {
                m_sMapUnits = value;
            }
        }
        public string DensityUnits
        {
            get
            {
                return m_sDensityUnits;
            }

            set
            {
                m_sDensityUnits = value;
            }
        }
        public string DensityType
        {
            get
            {
                return m_sDensityType;
            }

            set
            {
                m_sDensityType = value;
            }
        }
        public string Field
        {
            get
            {
                return m_sField;
            }

            set
            {
                m_sField = value;
            }
        }
        public string OutPath
        {
            get
            {
                return m_sOutPath;
            }

            set
            {
                m_sOutPath = value;
            }
        }
        public string OutName
        {
            get
            {
                return m_sOutName;
            }

            set
            {
                m_sOutName = value;
            }
        }
        #endregion


        #region Private Functions
        private IRaster Density(IFeatureClass pFC)
        {
            IRaster pRaster = null;
            try
            {
                // Created after SetRasterAnalysisEnvironment has installed the new default
                // environment, so it works with that extent, cell size, mask and output spatial
                // reference.
                ESRI.ArcGIS.SpatialAnalyst.IDensityOp pDensityOp = new RasterDensityOpClass();

                ESRI.ArcGIS.GeoAnalyst.IFeatureClassDescriptor pFCDescriptor = new ESRI.ArcGIS.GeoAnalyst.FeatureClassDescriptorClass();
                // With "None" the descriptor is created without a value field, so no field weights
                // the features.
                if (m_sField != "None")
                {
                    pFCDescriptor.Create(pFC, null, m_sField);
                }
                else
                {
                    pFCDescriptor.Create(pFC, null, null);
                }
                // Stays 1 when the units pair matches no case below, so unknown combinations get
                // no conversion.
                object pScaleFactor = 1;
#pragma warning disable IDE0066 // Convert switch statement to expression
                // The key is the two strings run together: "per square km" + "Meter" gives "per
                // square kmMeter" and a factor of 1000, the meters in a kilometre. The other
                // factors are meters per mile (1609.344), feet per mile (5280), feet per kilometre
                // (3280.84), meters per nautical mile (1852) and feet per nautical mile (6076.12).
                switch (m_sDensityUnits + m_sMapUnits)
                {
                    case "per square kmMeter":
                        pScaleFactor = 1000;
                        break;
                    case "per square mileMeter":
                        pScaleFactor = 1609.344;
                        break;
                    case "per square mileFoot_US":
                    case "per square mileFoot":
                        pScaleFactor = 5280;
                        break;
                    case "per square kmFoot_US":
                    case "per square kmFoot":
                        pScaleFactor = 3280.84;
                        break;
                    case "per square nmMeter":
                        pScaleFactor = 1852;
                        break;
                    case "per square nmFoot_US":
                    case "per square nmFoot":
                        pScaleFactor = 6076.12;
                        break;
                }
#pragma warning restore IDE0066 // Convert switch statement to expression

                // Boxed because the density calls take the radius and scale factor by ref as
                // objects.
                object pRadius = m_dRadius;
                IGeoDataset pGeoDataset = null;
                if (m_sDensityType == "Kernel")
                {
                    pGeoDataset = pDensityOp.KernelDensity((IGeoDataset)pFCDescriptor, ref pRadius, ref pScaleFactor);
                }
                else
                {
                    // decide if feature class is point or line
                    esriGeometryType pGT = pFC.ShapeType;
                    // Polylines get line density and points get point density. Other shape types
                    // match neither branch and leave pGeoDataset null, so the steps after it fail
                    // into the catch.
                    if (pGT == esriGeometryType.esriGeometryPolyline) // line
                    {
                        pGeoDataset = pDensityOp.LineDensity((IGeoDataset)pFCDescriptor, ref pRadius, ref pScaleFactor);
                    }
                    else if (pGT == esriGeometryType.esriGeometryPoint) // point
                    {
                        ESRI.ArcGIS.GeoAnalyst.IRasterNeighborhood pRN = new RasterNeighborhoodClass();
                        // The neighbourhood is a circle of m_dRadius, in cells or in map units
                        // depending on RadiusType.
                        if (m_sRadiusType == "Cells")
                        {
                            pRN.SetCircle(m_dRadius, ESRI.ArcGIS.GeoAnalyst.esriGeoAnalysisUnitsEnum.esriGeoAnalysisUnitsCells);
                        }
                        else
                        {
                            pRN.SetCircle(m_dRadius, ESRI.ArcGIS.GeoAnalyst.esriGeoAnalysisUnitsEnum.esriGeoAnalysisUnitsMap);
                        }
                        pGeoDataset = pDensityOp.PointDensity((IGeoDataset)pFCDescriptor, pRN, ref pScaleFactor);
                    }
                }
                pRaster = (IRaster)pGeoDataset;
                IRasterProps pRP = (IRasterProps)pRaster;
                // Uses LayerSR, not the SelectedSR given to the environment.
                pRP.SpatialReference = m_pLayerSR;

                IWorkspace pWS = clsStatic.OpenWorkspace(m_sOutPath);

                ISaveAs pSA = (ISaveAs)pRaster;
                // The raster is written only when GRID output is possible, and the name built here
                // must match the one reopened two steps later.
                if (pSA.CanSaveAs("GRID"))
                {
                    pSA.SaveAs(pFC.AliasName + "_" + m_sOutName, pWS, "GRID");
                }

                IMap pMap = ArcMap.Document.FocusMap;
                // Reopens the saved dataset by path and name, so statistics are computed on the
                // stored GRID before the layer is built from it.
                IRasterDataset pRDS = clsStatic.OpenRasterDataset(m_sOutPath, (pFC.AliasName + "_" + m_sOutName));
                CalcStats(pRDS);
                IRasterLayer pRL = clsStatic.RasterDataset2RasterLayer(m_sOutPath, pFC.AliasName + "_" + m_sOutName, false, pMap);
                        
                IRgbColor pRGB = new RgbColorClass();
                IRgbColor pLow = new RgbColorClass();

                // pLow is pure red and pRGB is pure blue; they are passed to
                // CreateRasterStretchRenderer with blue first.
                pLow.Blue = 0;
                pLow.Green = 0;
                pLow.Red = 255;
                pRGB.Blue = 255;
                pRGB.Green = 0;
                pRGB.Red = 0;
                CreateRasterStretchRenderer(pRL, pRGB, pLow);

                pMap.AddLayer(pRL);
                pRL = null;

                return pRaster;
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
            // Reached after an exception, returning null, or the raster if it had been made before
            // the failure.
            return pRaster;
        }
        private void CalcStats(IRasterDataset pRDS)
        {
            // Overwrite is on so existing outputs do not stop the tool, and AddOutputsToMap is off
            // so the tool adds no second layer, because Density adds the layer itself.
            Geoprocessor pGP = new Geoprocessor();
            pGP.OverwriteOutput = true;
            pGP.AddOutputsToMap = false;
            ESRI.ArcGIS.DataManagementTools.CalculateStatistics pCalcStat = new ESRI.ArcGIS.DataManagementTools.CalculateStatistics();
            pCalcStat.in_raster_dataset = pRDS;
            pGP.Execute(pCalcStat, null);
        }
        /// <summary>
        /// Each setting is applied only when it is given (non-null, or a cell size above 0), so any
        /// missing setting keeps its current default. The whole environment then becomes the
        /// default for raster operators made afterwards.
        /// </summary>
        private void SetRasterAnalysisEnvironment(IWorkspace pWS, IEnvelope pEnv, ISpatialReference pSR, double dCellSize, IGeoDataset pMask)
        {
            IRasterAnalysisEnvironment pRAE = new RasterAnalysisClass();
            object pExtent = pEnv;
            object pCellSize = dCellSize;
            object pIsInit = true;
            try
            {
                if (pWS != null)
                {
                    pRAE.OutWorkspace = pWS;
                }
                if (pEnv != null)
                {
                    pRAE.SetExtent(ESRI.ArcGIS.GeoAnalyst.esriRasterEnvSettingEnum.esriRasterEnvValue, ref pExtent, ref pIsInit);
                }
                if (pSR != null)
                {
                    pRAE.OutSpatialReference = pSR;
                }
                if (dCellSize > 0)
                {
                    pRAE.SetCellSize(ESRI.ArcGIS.GeoAnalyst.esriRasterEnvSettingEnum.esriRasterEnvValue, ref pCellSize);
                }
                if (pMask != null)
                {
                    pRAE.Mask = pMask;
                }

                pRAE.VerifyType = ESRI.ArcGIS.GeoAnalyst.esriRasterVerifyEnum.esriRasterVerifyOn;
                pRAE.SetAsNewDefaultEnvironment();
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// The workspace named here becomes the analysis output workspace, but Density saves to
        /// OutPath. If no feature layer comes back, the next lines fail into the catch.
        /// </summary>
        public void CreateDensity(string sWorkspace, string sFCName)
        {
            try
            {
                IWorkspace pWorkspace = clsStatic.OpenWorkspace(sWorkspace);
                IFeatureLayer pFL = clsStatic.GetFeatureLayer(pWorkspace, sFCName);
                // Must run before Density, because the density operator takes its defaults from
                // the environment set here.
                SetRasterAnalysisEnvironment(pWorkspace, m_pDensityEnvelope, m_pSelectedSR, m_dCellSize, m_pDensityMask);
                // The returned raster is not used further, because Density has already saved it
                // and added its layer.
                IRaster pRaster = Density(pFL.FeatureClass);
            }
            catch (Exception ex)
            {
                clsStatic.ShowErrorMessage(ex.ToString());
            }
        }
        #endregion
    }
}

using System;
using System.Globalization;
using System.Linq;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.esriSystem;
using System.Windows.Forms;
using System.Xml;
using ESRI.ArcGIS.CartographyTools;

namespace AISDataHandler
{
    /// <summary>
    /// Holds the settings for one of two clean-up steps on a track layer: thinning points by
    /// distance, or smoothing lines.
    /// </summary>
    public class LayerFilter : LayerOperation
    {
        #region Private variables
        // filter distance
        private bool m_bFilterDistance;
        private double m_dMaximumDistance;

        // smooth lines
        private bool m_bSmoothLines;
        /// <summary>
        /// Defaults to PAEK smoothing with fixed closed endpoints and no topology check; Tolerance
        /// starts at 0.
        /// </summary>
        private string m_sAlgorithm = @"PAEK";
        private int m_iTolerance;
        private string m_sEndpointOption = @"FIXED_CLOSED_ENDPOINT";
        private string m_sErrorOption = @"NO_CHECK";

        #endregion

        #region Public variables

        public bool FilterDistance
        {
            get { return m_bFilterDistance; }
            set { m_bFilterDistance = value; }
        }

        public double MaximumDistance
        {
            get { return m_dMaximumDistance; }
            set { m_dMaximumDistance = value; }
        }

        public bool SmoothLines
        {
            get { return m_bSmoothLines; }
            set { m_bSmoothLines = value; }
        }

        public string Algorithm
        {
            get { return m_sAlgorithm; }
            set { m_sAlgorithm = value; }
        }

        public int Tolerance
        {
            get { return m_iTolerance; }
            set { m_iTolerance = value; }
        }

        public string EndpointOption
        {
            get { return m_sEndpointOption; }
            set { m_sEndpointOption = value; }
        }

        public string ErrorOption
        {
            get { return m_sErrorOption; }
            set { m_sErrorOption = value; }
        }

        #endregion

        #region Public methods
       
        /// <summary>
        /// Only one step runs per call; when both flags are set, the distance filter wins. Output
        /// is named layer_suffix in the same workspace, e.g. Tracks with suffix "F" gives Tracks_F,
        /// and thinned-out points go to Tracks_F_Deleted.
        /// </summary>
        public IFeatureLayer FilterLayer(string sSuffix)
        {
            IFeatureLayer pFilterLayer = null;
            IFeatureLayer pFeatureLayer = null;

            string sWorkspace = m_sWorkspace;
            string sLayername = m_sLayername;
 
            try
            {
                // filter the layer - density of AIS points
                if (m_bFilterDistance)
                {
                    // create XML document for handling site information
                    XmlDocument xmlDoc = new XmlDocument();

                    // create the root element - and add it to the document
                    XmlElement xmlRootElement = xmlDoc.CreateElement("Settings");

                    XmlElement xmlElement;
                    // INPUT PARAMETERS
                    xmlElement = xmlDoc.CreateElement("InputFC");
                    xmlElement.InnerText = sWorkspace + @"\" + sLayername;
                    xmlRootElement.AppendChild(xmlElement);

                    // create output feature layer
                    xmlElement = xmlDoc.CreateElement("OutputCleanedFeature");
                    xmlElement.InnerText = sWorkspace + @"\" + sLayername + @"_" + sSuffix;
                    xmlRootElement.AppendChild(xmlElement);

                    // deleted features
                    xmlElement = xmlDoc.CreateElement("OutputDeletedFeature");
                    xmlElement.InnerText = sWorkspace + @"\" + sLayername + @"_" + sSuffix + "_Deleted";
                    xmlRootElement.AppendChild(xmlElement);

                    // create XML element for the filter distance flag
                    xmlElement = xmlDoc.CreateElement("FilterDistance");
                    // Always "T" here, since this branch only runs when the flag is set.
                    xmlElement.InnerText = m_bFilterDistance ? "T" : "F";
                    xmlRootElement.AppendChild(xmlElement);

                    // create XML element for maximum distance between track points
                    xmlElement = xmlDoc.CreateElement("MaximumDistance");
                    // Formatted with the invariant culture, so 1.5 is written as "1.5".
                    xmlElement.InnerText = m_dMaximumDistance.ToString(CultureInfo.InvariantCulture);
                    xmlRootElement.AppendChild(xmlElement);

                    // append root element to the document
                    xmlDoc.AppendChild(xmlRootElement);

                    // run python script
                    clsPython pPython = new clsPython();
                    // The element names built above are what the script receives under
                    // FilterSettings.xml.
                    pPython.RunPythonScript(@"filter_fortrackgen.py", xmlDoc, @"FilterSettings.xml");
                }
                // smooth polylines
                else if (m_bSmoothLines)
                {
                    IMxDocument pMxDocument = ArcMap.Document;
                    pFeatureLayer = clsStatic.GetLayerFromMap(sWorkspace, sLayername);
                    // first, remove the existing feature layer
                    if (pFeatureLayer != null)
                    {
                        // The input layer is taken out of the map while the tool runs and added
                        // back afterwards.
                        pMxDocument.DelayUpdateContents = true;
                        pMxDocument.FocusMap.DeleteLayer(pFeatureLayer);
                    }

                    Geoprocessor pGeoprocessor = new Geoprocessor();

                    // set overwrite true
                    pGeoprocessor.OverwriteOutput = true;
                    // The result is not added here; it is looked up by name once the tool has run.
                    pGeoprocessor.AddOutputsToMap = false;

                    SmoothLine pSmoothLine = new SmoothLine();
                    pSmoothLine.in_features = sWorkspace + @"\" + sLayername;
                    pSmoothLine.out_feature_class = sWorkspace + @"\" + sLayername + @"_" + sSuffix;
                    pSmoothLine.algorithm = m_sAlgorithm;
                    // Exact, case-sensitive match. Only PAEK gets the tolerance and endpoint
                    // option; other algorithms get tolerance 0 and the tool's default endpoint
                    // option.
                    if (m_sAlgorithm == "PAEK")
                    {
                        pSmoothLine.tolerance = m_iTolerance;
                        pSmoothLine.endpoint_option = m_sEndpointOption;
                    }
                    else
                    {
                        pSmoothLine.tolerance = 0;
                    }
                    pSmoothLine.error_option = m_sErrorOption;

                    // run the tool as a geoprocess
                    pGeoprocessor.Execute(pSmoothLine, null);

                    // Process any messages from the tool
                    ProcessGPMessages(pGeoprocessor);

                    // need to put old layer back (click on the map)
                    if (pFeatureLayer != null)
                    {
                        pMxDocument.FocusMap.AddLayer(pFeatureLayer);
                        pMxDocument.DelayUpdateContents = false;
                    }
                    pFeatureLayer = null;
                }

                // The output is looked up only after a step that ran through, so a failed run
                // returns no layer, not one left by an earlier run.
                pFilterLayer = clsStatic.GetFeatureLayer(sWorkspace, sLayername + "_" + sSuffix);
            }
            // if ArcInfo license isn't available, this error results
            catch (System.Runtime.InteropServices.COMException)
            {
                // Any COM failure from either step ends up here with this message.
                MessageBox.Show("You need an ArcInfo license to access this operation.", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception pException)
            {
                clsStatic.ShowErrorMessage(pException.ToString());
            }
            finally
            {
                // A failed tool leaves the input layer out of the map; it is put back here.
                if (pFeatureLayer != null)
                {
                    ArcMap.Document.FocusMap.AddLayer(pFeatureLayer);
                    ArcMap.Document.DelayUpdateContents = false;
                }
            }

            return pFilterLayer;
        }

        private void ProcessGPMessages(Geoprocessor gp)
        {
            // Retrieve the geoprocessing messages
            IGPMessages pGPMessages = gp.IGeoProcessor.GetReturnMessages();
            IArray pMessageArray = pGPMessages.Messages;

            int iCount = pMessageArray.Count;
            for (int i = 0; i < iCount; i++)
            {
            }
        }

        #endregion
    }
}

/*
 * Collects the cleaning options chosen for a workspace layer or table, writes them into a Settings
 * XML document, and runs an external Python script on that document. CleanLayer is the entry
 * point. ItemsChecked first confirms that at least one master switch is on. The layer type then
 * picks CleanFeatureClass or CleanTable, and each builds its own document from the shared option
 * fields, runs its script through clsPython, and reopens the output by its suffixed name.
 * CleanLayer adds a non-null result to the focus map. The country list is loaded once in the
 * constructor and flattened into a comma list by GetCountryCodes for both documents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace AISDataHandler
{
    /// <summary>
    /// The fields fall into two groups. The fifteen master switches (the m_bClean flags plus the
    /// three removal flags) are the only ones ItemsChecked reads. The sub-options and thresholds
    /// only travel into the XML. Master switches start false and most sub-options start true, so a
    /// master switch turned on with nothing else changed is written next to a full set of T
    /// sub-options.
    /// </summary>
    public class LayerClean : LayerOperation
    {
        // checking items
        private bool m_bCleanMMSI;
        /// <summary>
        /// Each entry carries a Code and a Checked flag. GetCountryCodes joins the codes of the
        /// checked entries, and the same list object is handed out by CleanCountryCodes.
        /// </summary>
        private List<StatusValue> m_aCleanCountryCodes;

        private bool m_bCleanStatus;

        private bool m_bCleanSOG;
        /// <summary>
        /// These four cargo sub-options start true and are written to both documents whether or not
        /// CleanCargo is on, as NACargo, FutureCargo, RegionalCargo and NoAdditionalInfoCargo.
        /// </summary>
        private bool m_bCargoRemoveNAValues = true;
        private bool m_bCargoRemoveFutureValues = true;
        private bool m_bCargoRemoveRegionalValues = true;
        private bool m_bCargoNoAddInfo = true;

        /// <summary>
        /// Name sub-options reach only the table document, as CleanEmptyNames,
        /// CleanManySpacesNames, CleanSpecialCharNames and CleanUserCharNames.
        /// </summary>
        private bool m_bNameRemoveEmptyStrings = true;
        private bool m_bNameRemoveMultiSpace = true;
        private bool m_bNameRemoveSpecialChar = true;
        private bool m_bNameRemoveUserChar = true;
        /// <summary>
        /// Written as UserCharNames in the table document. The UserChar setter keeps an empty
        /// string from replacing it.
        /// </summary>
        private string m_sUserChar = "#";
        /// <summary>
        /// These four go only into the table document, as RemoveFirstCharSpecial,
        /// RemoveSpecialAnywhere, RemoveSpace and RemoveBlankZero.
        /// </summary>
        private bool m_bRemoveLeadingSpecialChar = true;
        private bool m_bRemoveAnySpecialChar = true;
        private bool m_bRemoveSpaces = true;
        private bool m_bRemoveBlanks = true;
        /// <summary>
        /// Ship type sub-options are written only into the table document, next to CleanShiptype,
        /// as NAShiptype, FutureShiptype and RegionalShiptype.
        /// </summary>
        private bool m_bShipRemoveNAValues = true;
        private bool m_bShipRemoveFutureValues = true;
        private bool m_bShipRemoveRegionalValues = true;

        // max SOG
        private int m_iCleanSOGLower;
        /// <summary>
        /// With m_iCleanSOGLower this bounds speed over ground, written as SOGLowerThresh and
        /// SOGUpperThresh in the feature class document only. Both stay 0 unless set, and this
        /// class applies no ordering between them.
        /// </summary>
        private int m_iCleanSOGUpper;

        

        private bool m_bCleanNumReports;
        /// <summary>
        /// Written as ReportsLowerThresh in the feature class document even when CleanNumReports is
        /// off. Only the switch counts toward ItemsChecked.
        /// </summary>
        private int m_iNumReports;
            
        private bool m_bCleanBaseDistance;
        /// <summary>
        /// The distance goes out as UserDistance, longitude as UserPositionX and latitude as
        /// UserPositionY, all in the feature class document only.
        /// </summary>
        private int m_iMaxDistance;
        private double m_dMaxDistLongitude;
        private double m_dMaxDistLatitude;

        private bool m_bCleanETA;
        /// <summary>
        /// Both ETA thresholds are written to both documents, as EarlyThreshold and LateThreshold,
        /// using plain int.ToString().
        /// </summary>
        private int m_iETAEarlyThresh;
        private int m_iETALateThresh;

        // type of cargo
        private bool m_bCleanCargo;

        // Name
        private bool m_bCleanName;
        
        // IMO
        private bool m_bCleanIMO;

        // callsign
        private bool m_bCleanCallsign;

        // shiptype
        private bool m_bCleanShiptype;

        // ship dimensions
        private bool m_bCleanDimensions;
        /// <summary>
        /// Dimension bounds reach only the table document, under MinWidth, MaxWidth, MinLength and
        /// MaxLength, and default to 0 like the other thresholds.
        /// </summary>
        private int m_iMinWidth;
        private int m_iMaxWidth;
        private int m_iMinLength;
        private int m_iMaxLength;
        
        // other options
        private bool m_bRemoveDuplicates;
        /// <summary>
        /// RemoveInconsistentEntries reaches only the table document, as CleanInconsistentRecords.
        /// RemoveDuplicates and RemoveNoStaticRecords reach only the feature class document.
        /// </summary>
        private bool m_bRemoveInconsistentEntries;
        private bool m_bRemoveNoStaticRecords;

        // override the constructor to install the country codes
        public LayerClean()
        {
            // Filling the list here lets GetCountryCodes iterate it on any new object. Assigning
            // CleanCountryCodes later replaces it with the caller's list.
            m_aCleanCountryCodes = clsStatic.GetCodes("CountryCodes", "CountryCode", "CountryName", "CountryName", true);
        }

        // checking items
        public bool CleanMMSI
		{
			get{ return m_bCleanMMSI; }
			set{ m_bCleanMMSI = value; }
		}

        /// <summary>
        /// The getter returns the field itself, so ticking entries through it changes the
        /// CountryCodes text of the next settings document.
        /// </summary>
        public List<StatusValue> CleanCountryCodes
        {
            get { return m_aCleanCountryCodes; }
            set { m_aCleanCountryCodes = value; }
        }

        /// <summary>
        /// Master switch that only the feature class document carries, under the same element name.
        /// </summary>
        public bool CleanStatus
		{
			get{ return m_bCleanStatus; }
			set{ m_bCleanStatus = value; }
		}
        
		public bool CleanSOG
		{
			get{ return m_bCleanSOG; }
			set{ m_bCleanSOG = value; }
		}

        public bool CargoRemoveNAValues
        {
            get { return m_bCargoRemoveNAValues; }
            set { m_bCargoRemoveNAValues = value; }
        }

        public bool CargoRemoveFutureValues
        {
            get { return m_bCargoRemoveFutureValues; }
            set { m_bCargoRemoveFutureValues = value; }
        }

        public bool CargoRemoveRegionalValues
        {
            get { return m_bCargoRemoveRegionalValues; }
            set { m_bCargoRemoveRegionalValues = value; }
        }

        /// <summary>
        /// Backs m_bCargoNoAddInfo, which is written as NoAdditionalInfoCargo.
        /// </summary>
        public bool CargoRemoveNoAdditionalInfo
        {
            get { return m_bCargoNoAddInfo; }
            set { m_bCargoNoAddInfo = value; }
        }

        /// <summary>
        /// Master switch for the name sub-options. It is written as CleanNames in the table
        /// document only.
        /// </summary>
        public bool CleanName
        {
            get { return m_bCleanName; }
            set { m_bCleanName = value; }
        }

        public bool NameRemoveEmptyStrings
        {
            get { return m_bNameRemoveEmptyStrings; }
            set { m_bNameRemoveEmptyStrings = value; }
        }

        public bool NameRemoveMultiSpace
        {
            get { return m_bNameRemoveMultiSpace; }
            set { m_bNameRemoveMultiSpace = value; }
        }

        public bool NameRemoveSpecialChar
        {
            get { return m_bNameRemoveSpecialChar; }
            set { m_bNameRemoveSpecialChar = value; }
        }

        public bool NameRemoveUserChar
        {
            get { return m_bNameRemoveUserChar; }
            set { m_bNameRemoveUserChar = value; }
        }

        public string UserChar
        {
            get { return m_sUserChar; }
            set
            {
                // An empty value falls back to "#", the same value the field starts with, so "" is
                // never written as UserCharNames. Any other string, including one longer than a
                // single character, is kept as given.
                if (value != "")
                    m_sUserChar = value;
                else
                    m_sUserChar = "#";
            }
        }

        /// <summary>
        /// Master switch written as CleanIMO in the table document only. Like the other table-only
        /// switches, it still makes ItemsChecked true for a feature class.
        /// </summary>
        public bool CleanIMO
        {
            get{ return m_bCleanIMO; }
            set{ m_bCleanIMO = value; }
        }

        public bool CleanCallsign
        {
            get{ return m_bCleanCallsign; }
            set{ m_bCleanCallsign = value; }
        }

        /// <summary>
        /// Written as RemoveFirstCharSpecial.
        /// </summary>
        public bool RemoveLeadingSpecialChar
        {
            get { return m_bRemoveLeadingSpecialChar; }
            set { m_bRemoveLeadingSpecialChar = value; }
        }

        public bool RemoveAnySpecialChar
        {
            get { return m_bRemoveAnySpecialChar; }
            set { m_bRemoveAnySpecialChar = value; }
        }

        public bool RemoveSpaces
        {
            get { return m_bRemoveSpaces; }
            set { m_bRemoveSpaces = value; }
        }

        /// <summary>
        /// Written as RemoveBlankZero.
        /// </summary>
        public bool RemoveBlanks
        {
            get { return m_bRemoveBlanks; }
            set { m_bRemoveBlanks = value; }
        }

        public bool CleanShiptype
        {
            get{ return m_bCleanShiptype; }
            set{ m_bCleanShiptype = value; }
        }

        public bool ShipRemoveNAValues
        {
            get { return m_bShipRemoveNAValues; }
            set { m_bShipRemoveNAValues = value; }
        }

        public bool ShipRemoveFutureValues
        {
            get { return m_bShipRemoveFutureValues; }
            set { m_bShipRemoveFutureValues = value; }
        }

        public bool ShipRemoveRegionalValues
        {
            get { return m_bShipRemoveRegionalValues; }
            set { m_bShipRemoveRegionalValues = value; }
        }

        /// <summary>
        /// Master switch for the four dimension bounds, written as CleanDimensions in the table
        /// document.
        /// </summary>
        public bool CleanDimensions
        {
            get { return m_bCleanDimensions; }
            set { m_bCleanDimensions = value; }
        }

        // max SOG
        public int CleanSOGLower
        {
            get { return m_iCleanSOGLower; }
            set { m_iCleanSOGLower = value; }
        }

        public int CleanSOGUpper
        {
            get { return m_iCleanSOGUpper; }
            set { m_iCleanSOGUpper = value; }
        }

        // num reports Options

        public bool CleanNumReports
        {
            get { return m_bCleanNumReports; }
            set { m_bCleanNumReports = value; }
        }
        
        /// <summary>
        /// Lower report-count threshold, serialized as ReportsLowerThresh.
        /// </summary>
        public int NumReports
        {
            get { return m_iNumReports; }
            set { m_iNumReports = value; }
        }

        // distance to base station options

        public bool CleanBaseDistance
        {
            get { return m_bCleanBaseDistance; }
            set { m_bCleanBaseDistance = value; }
        }

        public int MaxDistance
        {
            get { return m_iMaxDistance; }
            set { m_iMaxDistance = value; }
        }

        /// <summary>
        /// Serialized with the invariant culture as UserPositionX. The latitude below becomes
        /// UserPositionY.
        /// </summary>
        public double MaxDistanceLongitude
        {
            get { return m_dMaxDistLongitude; }
            set { m_dMaxDistLongitude = value; }
        }

        public double MaxDistanceLatitude
        {
            get { return m_dMaxDistLatitude; }
            set { m_dMaxDistLatitude = value; }
        }

        // ETA Options
        public bool CleanETA
        {
            get { return m_bCleanETA; }
            set { m_bCleanETA = value; }
        }
        
        public int ETAEarlyThreshold
        {
            get { return m_iETAEarlyThresh; }
            set { m_iETAEarlyThresh = value; }
        }

        public int ETALateThreshold
        {
            get { return m_iETALateThresh; }
            set { m_iETALateThresh = value; }
        }

        // type of cargo
        public bool CleanCargo
        {
            get{ return m_bCleanCargo; }
            set{ m_bCleanCargo = value; }
        }


        // ship dimensions

        public int MinWidth
        {
            set { m_iMinWidth = value; }
            get { return m_iMinWidth; }
        }

        public int MaxWidth
        {
            set { m_iMaxWidth = value; }
            get { return m_iMaxWidth; }
        }

        public int MinLength
        {
            set{m_iMinLength = value;}
            get{return m_iMinLength;}
        }

        public int MaxLength
        {
            set { m_iMaxLength = value; }
            get { return m_iMaxLength; }
        }

        // other options
        
        public bool RemoveDuplicates
        {
            get{ return m_bRemoveDuplicates; }
            set{ m_bRemoveDuplicates = value; }
        }

        public bool RemoveInconsistentEntries
        {
            get{ return m_bRemoveInconsistentEntries; }
            set{ m_bRemoveInconsistentEntries = value; }
        }

        public bool RemoveNoStaticRecords
        {
            get { return m_bRemoveNoStaticRecords; }
            set { m_bRemoveNoStaticRecords = value; }
        }

        /// <summary>
        /// Builds a comma list of the Code of each checked entry, in list order, then drops the
        /// trailing comma. With codes X and Y checked, the loop yields "X,Y," and the trim gives
        /// "X,Y".
        /// </summary>
        private string GetCountryCodes()
        {

            string sCodes = "";

            foreach (StatusValue sv in m_aCleanCountryCodes)
            {
                if (sv.Checked)
                {
                    sCodes += sv.Code + ",";
                }
            }

            // The length test matters when nothing is checked: Substring(0, -1) would throw, so
            // the empty string is returned instead.
            if (sCodes.Length > 0)
                sCodes = sCodes.Substring(0, sCodes.Length - 1);

            return sCodes;

        }

        /// <summary>
        /// Returns true when any of the fifteen master switches is on. Sub-options, thresholds and
        /// the country list play no part, so CargoRemoveNAValues alone never makes it true. Layer
        /// type is not considered, so a switch carried only by the other document still counts.
        /// </summary>
        public bool ItemsChecked()
        {
            bool bReturn = false;

            if (m_bCleanMMSI)
            {
                bReturn = true;
            }
            if (m_bCleanStatus)
            {
                bReturn = true;
               
            }
            if (m_bCleanSOG)
            {
                bReturn = true;


            }

            if (m_bCleanNumReports)
            {
                bReturn = true;
                
            }
            if (m_bCleanBaseDistance)
            {
                bReturn = true;
               
            }
            if (m_bCleanETA)
            {
                bReturn = true;

            }

            // type of cargo
            if (m_bCleanCargo)
            {
                bReturn = true;
                
            }

            if(m_bCleanName){
                bReturn = true;
                
            }
            
            if (m_bCleanIMO)
            {
                bReturn = true;
              
            }

            if (m_bCleanCallsign)
            {
                bReturn = true;

            }

            if (m_bCleanShiptype)
            {
                bReturn = true;
                
            }

            if (m_bCleanDimensions)
            {
                bReturn = true;
                
            }
            
            if (m_bRemoveDuplicates)
            {
                bReturn = true;
                
            }
            if (m_bRemoveInconsistentEntries)
            {
                bReturn = true;
               
            }
            if (m_bRemoveNoStaticRecords)
            {
                bReturn = true;

            }
            return bReturn;
        }

        /// <summary>
        /// Returns false when no master switch is on, or when the output name already exists, in
        /// which case the user is warned and nothing runs. Otherwise it returns true once the
        /// branch for the layer type has run, even if cleaning failed. It also returns true when
        /// the type is neither "FeatureClass" nor "Table".
        /// </summary>
        public bool CleanLayer(string sSuffix)
        {
            bool bReturn = false;

            if (ItemsChecked())
            {
                ITableCollection tc;
                // The focus map is cast here for the table branch, which adds results through
                // ITableCollection.AddTable. The feature class branch uses
                // ArcMap.Document.AddLayer instead.
                tc = (ITableCollection)ArcMap.Document.FocusMap;

                if (m_sLayertype == "FeatureClass")
                {
                    // see if the fc already exists
                    IFeatureLayer pFcLayer;
                    // The lookup uses the same name CleanFeatureClass gives its output: layer
                    // "Zone_Broadcast" with suffix "C1" is looked up as "Zone_Broadcast_C1". The
                    // "_Deleted" companion name is not checked.
                    pFcLayer = clsStatic.GetFeatureLayer(m_sWorkspace, m_sLayername + "_" + sSuffix);

                    if (pFcLayer != null)
                    {
                        // FC of similar name exists
                        MessageBox.Show("The output featureclass already exists. Choose another output suffix", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Leaving here skips the m_sNewLayername assignment at the end, unlike
                        // every other exit.
                        return bReturn;
                    }

                    IFeatureLayer pNewFC;

                    // CleanFeatureClass catches its own exceptions and returns null, so a null
                    // result only means nothing is added to the map.
                    pNewFC = CleanFeatureClass(sSuffix);

                    if (pNewFC != null)
                    {
                        ArcMap.Document.AddLayer(pNewFC);
                    }

                    pNewFC = null;
                }

                if (m_sLayertype == "Table")
                {
                    // see if the table already exists
                    ITable pTable;
                 
                    // Same clash test as for feature classes, using the table lookup with the
                    // identical suffixed name.
                    pTable = clsStatic.GetTable(m_sWorkspace, m_sLayername + "_" + sSuffix);

                    if (pTable != null)
                    {
                        // Table of similar name exists
                        MessageBox.Show("The output table already exists. Choose another output suffix.", clsStatic.g_cProjectName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return bReturn;
                    }

                    // CleanTable also reports its own errors and returns null rather than
                    // throwing.
                    ITable pNewTable = CleanTable(sSuffix);

                    // REFRESH THE DISPLAY
                    if (pNewTable != null) { tc.AddTable(pNewTable); }

                    pNewTable = null;
                }

                // Reached after either branch whatever its result, so true means a run was
                // attempted, not that an output exists.
                bReturn = true;

            }

            // Set on every path except the two name-clash returns, including when ItemsChecked is
            // false, so it names the output that would have been created.
            m_sNewLayername = m_sLayername +  "_" + sSuffix;

            return bReturn;
        }

        /// <summary>
        /// Writes the feature class settings: input, the two related tables, the two outputs, the
        /// base station table and the options. It runs Clean_FeatureClass.py with the file name
        /// FCSettings.xml, then reopens the cleaned output by name. Any exception while building,
        /// running or reopening is shown and turned into null.
        /// </summary>
        private IFeatureLayer CleanFeatureClass(string sSuffix)
        {
            try
            {
                // get the path to our input Feature Class
                string sPath;
                sPath = m_sWorkspace;
                string sFCName;
                sFCName = m_sLayername;

                // create the xml document string
                XmlDocument d = new XmlDocument();

                XmlElement eSettings = d.CreateElement("Settings");

                // add the input and output elements to the settings element
                XmlElement eInpFC = d.CreateElement("InputFC");
                // Every path joins the workspace and a name with a backslash, so a workspace
                // string that already ends in one would give a doubled separator.
                eInpFC.InnerText = sPath + "\\" + sFCName;
                eSettings.AppendChild(eInpFC);

                XmlElement eInpVoyageTable = d.CreateElement("VoyageTable");
                // The related tables come from replacing "Broadcast" with "Voyage" or "Vessel" in
                // the layer name, so "Zone_Broadcast" gives "Zone_Voyage" and "Zone_Vessel".
                // Replace changes every occurrence, and a name without "Broadcast" yields the
                // input path unchanged.
                eInpVoyageTable.InnerText = sPath + "\\" + sFCName.Replace("Broadcast", "Voyage");
                eSettings.AppendChild(eInpVoyageTable);

                XmlElement eInpVesselTable = d.CreateElement("VesselTable");
                eInpVesselTable.InnerText = sPath + "\\" + sFCName.Replace("Broadcast", "Vessel");
                eSettings.AppendChild(eInpVesselTable);

                XmlElement eCleanedFC = d.CreateElement("OutputCleanedFeature");
                // Both output paths are named up front: "Zone_Broadcast_C1" and
                // "Zone_Broadcast_C1_Deleted" for suffix "C1". The first is the name reopened
                // after the script runs.
                eCleanedFC.InnerText = sPath + "\\" + sFCName + "_" + sSuffix;
                eSettings.AppendChild(eCleanedFC);

                XmlElement eDeletedFC = d.CreateElement("OutputDeletedFeature");
                eDeletedFC.InnerText = sPath + "\\" + sFCName + "_" + sSuffix + "_Deleted";
                eSettings.AppendChild(eDeletedFC);

                XmlElement eVesselTable = d.CreateElement("BaseStationTable");
                // This path does not depend on the layer name: it is always a table called
                // BaseStations in the same workspace.
                eVesselTable.InnerText = sPath + "\\BaseStations";
                eSettings.AppendChild(eVesselTable);

                // add the boolean values for the cleaning options
                XmlElement eCleanStatus = d.CreateElement("CleanStatus");
                // Every boolean option in both documents is written as the single letter T or F.
                eCleanStatus.InnerText = m_bCleanStatus ? "T" : "F";
                eSettings.AppendChild(eCleanStatus);

                XmlElement eCleanNumReports = d.CreateElement("CleanNumReports");
                eCleanNumReports.InnerText = m_bCleanNumReports ? "T" : "F";
                eSettings.AppendChild(eCleanNumReports);

                XmlElement eNumReports = d.CreateElement("ReportsLowerThresh");
                // Thresholds are written unconditionally. When CleanNumReports is F, the value is
                // still present in the document.
                eNumReports.InnerText = m_iNumReports.ToString();
                eSettings.AppendChild(eNumReports);

                XmlElement eCleanMMSI = d.CreateElement("CleanMMSI");
                eCleanMMSI.InnerText = m_bCleanMMSI ? "T" : "F";
                eSettings.AppendChild(eCleanMMSI);

                XmlElement eCountryCode = d.CreateElement("CountryCodes");
                // Becomes an empty element when no country entry is checked.
                eCountryCode.InnerText = GetCountryCodes();
                eSettings.AppendChild(eCountryCode);

                XmlElement eCleanSOG = d.CreateElement("CleanSOG");
                eCleanSOG.InnerText = m_bCleanSOG ? "T" : "F";
                eSettings.AppendChild(eCleanSOG);

                XmlElement eMaxSOGLower = d.CreateElement("SOGLowerThresh");
                eMaxSOGLower.InnerText = m_iCleanSOGLower.ToString();
                eSettings.AppendChild(eMaxSOGLower);


                XmlElement eMaxSOGUpper = d.CreateElement("SOGUpperThresh");
                eMaxSOGUpper.InnerText = m_iCleanSOGUpper.ToString();
                eSettings.AppendChild(eMaxSOGUpper);


                XmlElement eCleanBaseDist = d.CreateElement("CleanBaseStationDistance");
                eCleanBaseDist.InnerText = m_bCleanBaseDistance ? "T" : "F";
                eSettings.AppendChild(eCleanBaseDist);

                XmlElement eUserDistance = d.CreateElement("UserDistance");
                eUserDistance.InnerText = m_iMaxDistance.ToString();
                eSettings.AppendChild(eUserDistance);

                XmlElement eUserPosX = d.CreateElement("UserPositionX");
                // Written in the invariant culture, so 12.5 stays "12.5" whatever the machine's
                // decimal separator. Integer thresholds have no such separator.
                eUserPosX.InnerText = m_dMaxDistLongitude.ToString(CultureInfo.InvariantCulture);
                eSettings.AppendChild(eUserPosX);

                XmlElement eUserPosY = d.CreateElement("UserPositionY");
                eUserPosY.InnerText = m_dMaxDistLatitude.ToString(CultureInfo.InvariantCulture);
                eSettings.AppendChild(eUserPosY);

                XmlElement eRemoveDuplicates = d.CreateElement("RemoveDuplicates");
                eRemoveDuplicates.InnerText = m_bRemoveDuplicates ? "T" : "F";
                eSettings.AppendChild(eRemoveDuplicates);

                XmlElement eRemoveNoStatic = d.CreateElement("RemoveNoStaticRecords");
                eRemoveNoStatic.InnerText = m_bRemoveNoStaticRecords ? "T" : "F";
                eSettings.AppendChild(eRemoveNoStatic);

                XmlElement eCleanCargo = d.CreateElement("CleanCargotype");
                eCleanCargo.InnerText = m_bCleanCargo ? "T" : "F";
                eSettings.AppendChild(eCleanCargo);

                XmlElement eCargoNAValues= d.CreateElement("NACargo");
                eCargoNAValues.InnerText = m_bCargoRemoveNAValues ? "T" : "F";
                eSettings.AppendChild(eCargoNAValues);

                XmlElement eCargoFutureValues = d.CreateElement("FutureCargo");
                eCargoFutureValues.InnerText = m_bCargoRemoveFutureValues ? "T" : "F";
                eSettings.AppendChild(eCargoFutureValues);

                XmlElement eCargoRegionalValues = d.CreateElement("RegionalCargo");
                eCargoRegionalValues.InnerText = m_bCargoRemoveRegionalValues ? "T" : "F";
                eSettings.AppendChild(eCargoRegionalValues);

                XmlElement eCargoNoAddInfo = d.CreateElement("NoAdditionalInfoCargo");
                eCargoNoAddInfo.InnerText = m_bCargoNoAddInfo ? "T" : "F";
                eSettings.AppendChild(eCargoNoAddInfo);

                XmlElement eCleanETA = d.CreateElement("CleanETA");
                eCleanETA.InnerText = m_bCleanETA ? "T" : "F";
                eSettings.AppendChild(eCleanETA);

                XmlElement eEarlyThresh = d.CreateElement("EarlyThreshold");
                eEarlyThresh.InnerText = m_iETAEarlyThresh.ToString();
                eSettings.AppendChild(eEarlyThresh);

                XmlElement eLateThresh = d.CreateElement("LateThreshold");
                eLateThresh.InnerText = m_iETALateThresh.ToString();
                eSettings.AppendChild(eLateThresh);

                // Settings becomes the document root only after all its children are attached. The
                // children keep the order in which they were appended.
                d.AppendChild(eSettings);

                // GO RUN THE TOOL
                clsPython oPython = new clsPython();
                // The feature class run passes Clean_FeatureClass.py and FCSettings.xml. The table
                // run uses a different script and file name, so the two settings files stay apart.
                oPython.RunPythonScript("Clean_FeatureClass.py", d, "FCSettings.xml");

                // get the cleaned feature class
                return clsStatic.GetFeatureLayer(sPath, sFCName + "_" + sSuffix);
            }
            catch (System.Exception ex)
            {
                // ex.ToString() carries the exception type and stack trace as well as the message.
                clsStatic.ShowErrorMessage(ex.ToString());
                return null;
                
            }
        }

        /// <summary>
        /// Follows the same pattern as CleanFeatureClass, with the same path scheme and "_Deleted"
        /// output, but writes a different option set. Cargo, MMSI with country codes, and ETA
        /// appear in both documents. Status, SOG, report count, base distance, duplicates and the
        /// static-record flag are left out here, and IMO, callsign, the character rules, ship type,
        /// names, dimensions and inconsistent records are added.
        /// </summary>
        private ITable CleanTable(string sSuffix)
        {
            try
            {
                // get the path to our input table
                string sPath;
                sPath = m_sWorkspace;

                string sFCName;
                sFCName = m_sLayername;

                // create the xml document string
                XmlDocument d = new XmlDocument();

                XmlElement eSettings = d.CreateElement("Settings");

                // add the input and output elements to the settings element
                XmlElement eInpFC = d.CreateElement("InputTable");
                // A table run writes only its input and two outputs. No Voyage, Vessel or
                // BaseStations paths are included.
                eInpFC.InnerText = sPath + "\\" + sFCName;
                eSettings.AppendChild(eInpFC);

                XmlElement eCleanedFC = d.CreateElement("OutputCleanedTable");
                eCleanedFC.InnerText = sPath + "\\" + sFCName + "_" + sSuffix;
                eSettings.AppendChild(eCleanedFC);

                XmlElement eDeletedFC = d.CreateElement("OutputDeletedTable");
                eDeletedFC.InnerText = sPath + "\\" + sFCName + "_" + sSuffix + "_Deleted";
                eSettings.AppendChild(eDeletedFC);

                XmlElement eCleanIMO = d.CreateElement("CleanIMO");
                eCleanIMO.InnerText = m_bCleanIMO ? "T" : "F";
                eSettings.AppendChild(eCleanIMO);

                XmlElement eCleanCallSign = d.CreateElement("CleanCallsign");
                eCleanCallSign.InnerText = m_bCleanCallsign ? "T" : "F";
                eSettings.AppendChild(eCleanCallSign);

                XmlElement eRemoveFirstCharSpecial = d.CreateElement("RemoveFirstCharSpecial");
                eRemoveFirstCharSpecial.InnerText = m_bRemoveLeadingSpecialChar ? "T" : "F";
                eSettings.AppendChild(eRemoveFirstCharSpecial);

                XmlElement eRemoveSpecialAnywhere = d.CreateElement("RemoveSpecialAnywhere");
                eRemoveSpecialAnywhere.InnerText = m_bRemoveAnySpecialChar ? "T" : "F";
                eSettings.AppendChild(eRemoveSpecialAnywhere);

                XmlElement eRemoveSpace = d.CreateElement("RemoveSpace");
                eRemoveSpace.InnerText = m_bRemoveSpaces ? "T" : "F";
                eSettings.AppendChild(eRemoveSpace);

                XmlElement eRemoveBlanks = d.CreateElement("RemoveBlankZero");
                eRemoveBlanks.InnerText = m_bRemoveBlanks ? "T" : "F";
                eSettings.AppendChild(eRemoveBlanks);

                XmlElement eCleanShiptype = d.CreateElement("CleanShiptype");
                eCleanShiptype.InnerText = m_bCleanShiptype ? "T" : "F";
                eSettings.AppendChild(eCleanShiptype);

                XmlElement eRemoveNAShip = d.CreateElement("NAShiptype");
                eRemoveNAShip.InnerText = m_bShipRemoveNAValues ? "T" : "F";
                eSettings.AppendChild(eRemoveNAShip);

                XmlElement eRemoveFutureShip = d.CreateElement("FutureShiptype");
                eRemoveFutureShip.InnerText = m_bShipRemoveFutureValues ? "T" : "F";
                eSettings.AppendChild(eRemoveFutureShip);

                XmlElement eRemoveRegionalShip = d.CreateElement("RegionalShiptype");
                eRemoveRegionalShip.InnerText = m_bShipRemoveRegionalValues ? "T" : "F";
                eSettings.AppendChild(eRemoveRegionalShip);

                XmlElement eCleanCargotype = d.CreateElement("CleanCargotype");
                // Reuses the element names of the feature class document (CleanCargotype, NACargo
                // and so on) with the same fields behind them.
                eCleanCargotype.InnerText = m_bCleanCargo? "T" : "F";
                eSettings.AppendChild(eCleanCargotype);

                XmlElement eCargoNA = d.CreateElement("NACargo");
                eCargoNA.InnerText = m_bCargoRemoveNAValues ? "T" : "F";
                eSettings.AppendChild(eCargoNA);

                XmlElement eCargoFuture = d.CreateElement("FutureCargo");
                eCargoFuture.InnerText = m_bCargoRemoveFutureValues ? "T" : "F";
                eSettings.AppendChild(eCargoFuture);

                XmlElement eCargoRegional = d.CreateElement("RegionalCargo");
                eCargoRegional.InnerText = m_bCargoRemoveRegionalValues ? "T" : "F";
                eSettings.AppendChild(eCargoRegional);

                XmlElement eCargoNoAdditionalInfo = d.CreateElement("NoAdditionalInfoCargo");
                eCargoNoAdditionalInfo.InnerText = m_bCargoNoAddInfo ? "T" : "F";
                eSettings.AppendChild(eCargoNoAdditionalInfo);

                XmlElement eCleanMMSI = d.CreateElement("CleanMMSI");
                eCleanMMSI.InnerText = m_bCleanMMSI ? "T" : "F";
                eSettings.AppendChild(eCleanMMSI);

                XmlElement eCountryCode = d.CreateElement("CountryCodes");
                eCountryCode.InnerText = GetCountryCodes();
                eSettings.AppendChild(eCountryCode);

                XmlElement eCleanName = d.CreateElement("CleanNames");
                eCleanName.InnerText = m_bCleanName ? "T" : "F";
                eSettings.AppendChild(eCleanName);

                XmlElement eRemoveEmptyNames = d.CreateElement("CleanEmptyNames");
                eRemoveEmptyNames.InnerText = m_bNameRemoveEmptyStrings? "T" : "F";
                eSettings.AppendChild(eRemoveEmptyNames);

                XmlElement eRemoveDouble = d.CreateElement("CleanManySpacesNames");
                eRemoveDouble.InnerText = m_bNameRemoveMultiSpace ? "T" : "F";
                eSettings.AppendChild(eRemoveDouble);

                XmlElement eNameRemoveSpecialChar = d.CreateElement("CleanSpecialCharNames");
                eNameRemoveSpecialChar.InnerText = m_bNameRemoveSpecialChar ? "T" : "F";
                eSettings.AppendChild(eNameRemoveSpecialChar);

                XmlElement eNameRemoveUserChar = d.CreateElement("CleanUserCharNames");
                eNameRemoveUserChar.InnerText = m_bNameRemoveUserChar ? "T" : "F";
                eSettings.AppendChild(eNameRemoveUserChar);

                XmlElement eNameUserChar = d.CreateElement("UserCharNames");
                // Written as raw text. InnerText escapes markup characters such as < or &, so any
                // user character still gives well-formed XML.
                eNameUserChar.InnerText = m_sUserChar;
                eSettings.AppendChild(eNameUserChar);

                XmlElement eCleanDim = d.CreateElement("CleanDimensions");
                eCleanDim.InnerText = m_bCleanDimensions ? "T" : "F";
                eSettings.AppendChild(eCleanDim);

                XmlElement eMinWidth = d.CreateElement("MinWidth");
                eMinWidth.InnerText = m_iMinWidth.ToString();
                eSettings.AppendChild(eMinWidth);

                XmlElement eMaxWidth = d.CreateElement("MaxWidth");
                eMaxWidth.InnerText = m_iMaxWidth.ToString();
                eSettings.AppendChild(eMaxWidth);

                XmlElement eMinLength = d.CreateElement("MinLength");
                eMinLength.InnerText = m_iMinLength.ToString();
                eSettings.AppendChild(eMinLength);

                XmlElement eMaxLength = d.CreateElement("MaxLength");
                eMaxLength.InnerText = m_iMaxLength.ToString();
                eSettings.AppendChild(eMaxLength);

                XmlElement eCleanETA = d.CreateElement("CleanETA");
                eCleanETA.InnerText = m_bCleanETA ? "T" : "F";
                eSettings.AppendChild(eCleanETA);

                XmlElement eEarlyThresh = d.CreateElement("EarlyThreshold");
                eEarlyThresh.InnerText = m_iETAEarlyThresh.ToString();
                eSettings.AppendChild(eEarlyThresh);

                XmlElement eLateThresh = d.CreateElement("LateThreshold");
                eLateThresh.InnerText = m_iETALateThresh.ToString();
                eSettings.AppendChild(eLateThresh);

                XmlElement eCleanInconsistentRecords = d.CreateElement("CleanInconsistentRecords");
                eCleanInconsistentRecords.InnerText = m_bRemoveInconsistentEntries ? "T" : "F";
                eSettings.AppendChild(eCleanInconsistentRecords);

                // As before, the root is attached last so the document holds exactly one fully
                // built Settings element.
                d.AppendChild(eSettings);

                // GO RUN THE TOOL
                clsPython oPython = new clsPython();
                // Runs Clean_Table.py with this document under the name TableSettings.xml. The
                // cleaned table is then looked up under the same suffixed name that CleanLayer
                // checked for a clash.
                oPython.RunPythonScript("Clean_Table.py", d, "TableSettings.xml");

                // get the cleaned table
                return clsStatic.GetTable(sPath, sFCName + "_" + sSuffix);
            }
            catch (System.Exception ex)
            {
                // The full exception text is shown and null returned, so CleanLayer adds nothing
                // but still reports true.
                clsStatic.ShowErrorMessage(ex.ToString());
                return null;

            }
        }
    }
}

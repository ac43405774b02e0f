using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using UIToolbox35;
using UIToolbox35.OutlookBar;

namespace AISDataHandler
{
    partial class frmAISTools
    {
        #region Controls
        private System.ComponentModel.IContainer components = null;
        private OutlookBar outlookBar1;
        private ImageList imgTools;
        private System.Windows.Forms.Timer tmrPolygon;
        private TD.SandDock.TabControl tabAnalyze;
        private Panel pnlClean, pnlQuery, pnlAnalyze, pnlFilter, pnlAggregate;
        private Panel pnlCleanContainer, pnlCleanCountry, pnlCleanStatus, pnlCleanSOG, pnlCleanNumReports, pnlBaseDist, pnlRemoveDup, pnlCleanNoStatic;
        private Panel pnlCleanVoyageTimes, pnlCleanCargo, pnlCleanVesselName, pnlCleanVesselIMO, pnlCleanVesselCallsign, pnlCleanVesselShiptype, pnlCleanVesselDimensions, pnlVesselInconsistent;
        private Panel pnlQueryContainer, pnlQueryCountry, pnlQueryStatus, pnlQueryCargo, pnlQueryVesselType;
        private Panel pnlCreateVoyageTracks, pnlFilterDistance, pnlSmooth, pnlAggTables;
        private ImageComboBox cmbCleanLayers, cmbQueryLayers, cmbAOILayers, cmbStatistics, cmbDensityInput, cmbVoyageTrack, cmbFilterLayer, cmbAgg1, cmbAgg2;
        private ComboBox cmbDensityField, cboDensityType, cboRadius, cboUnits, cmbUserUnits;
        private CheckBox chkCleanCountry, chkCleanStatus, chkCleanSOG, chkCleanNumberReports, chkCleanBaseStationDistance, chkRemoveDup, chkCleanNoStatic;
        private CheckBox chkCleanVoyageTimes, chkCleanCargo, chkCargoNotAvailable, chkCargoFutureUse, chkCargoRegional, chkCargoNoAddInfo;
        private CheckBox chkCleanVesselNames, chkNameCleanEmpty, chkNameManySpaces, chkNameSpecialChar, chkNameUserChar, chkCleanVesselIMO;
        private CheckBox chkCleanVesselCallsign, chkCallsignFirstChar, chkCallsignAnyChar, chkCallsignSpace, chkCallsignBlanks;
        private CheckBox chkCleanVesselShipType, chkShipNotAvailable, chkShipFutureUse, chkShipRegionalUse, chkCleanVesselDims, chkCleanInconsistent;
        private CheckBox chkQueryCountry, chkQueryStatus, chkQueryCargo, chkQueryVesselType;
        private CheckBox chkCountPoints, chkCountVoyageTrack, chkAvgSpeed, chkAvgLength, chkAvgWidth, chkAvgDraught, chkListStatus, chkListCargo, chkListType, chkSumDistance, chkSumTransitTime;
        private CheckBox chkVoyageTracks, chkFilterDistance, chkSmoothLines, chkEndpoint, chkFlagErrors;
        private RadioButton optDefaultAOI, optMapAOI, optLayerAOI, optUserAOI, optTabular, optGraph, optAnalysisSR;
        private RadioButton optStandard, optUser, optPurposefulMotion, optPaek, optBezier;
        private NumericTextBox txtLowerThresh, txtUpperThresh, txtMinReports, txtMaxDistance, txtLongitude, txtLatitude, txtEarlyThreshold, txtLateThreshold;
        private NumericTextBox txtMinWidth, txtMaxWidth, txtMinLength, txtMaxLength, txtCellSize, txtRadius;
        private NumericTextBox txtMaxTime, txtUserTime, txtInitSOG, txtEndSOG, txtEndTime, txtEndGap, txtMinPos, txtFilterDist, txtTolerance;
        private TextBox txtUserChar, txtSR, txtUnits, txtBaseName, txtDestination, txtName, txtCleanSuffix, txtFilterSuffix;
        private Button btnClean, btnFilter, btnCreateTracks, btnCleanCountry, btnQuery, btnClearQuery, cmdDraw, btnRemoveAOI, btnAnalyze, btnDensityTool, cmdAggregate;
        private Label lblQueryCountry, lblQueryStatus, lblQueryCargo, lblQueryVessel;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            imgTools = new ImageList(components);
            imgTools.ColorDepth = ColorDepth.Depth32Bit;
            foreach (string sKey in new string[] { "Geodatabase16.png", m_cFeatureClassPoint, m_cFeatureClassLine, m_cFeatureClassPoly, m_cFeatureClassEmpty, m_cTable, m_cRasterGrid })
            {
                imgTools.Images.Add(sKey, (Image)Properties.Resources.ResourceManager.GetObject(Path.GetFileNameWithoutExtension(sKey)));
            }
            tmrPolygon = new System.Windows.Forms.Timer(components);
            tmrPolygon.Interval = 500;
            tmrPolygon.Tick += tmrPolygon_Tick;
            SuspendLayout();

            outlookBar1 = Place(this, new OutlookBar(), 0, 0, 84, 520, "");
            outlookBar1.Dock = DockStyle.Left;
            foreach (string sName in new string[] { "clean", "Query", "analyze", "filter", "Aggregate", "Help", "About" })
            {
                outlookBar1.Buttons.Add(new OutlookBarButton(char.ToUpperInvariant(sName[0]) + sName.Substring(1), (Image)Properties.Resources.ResourceManager.GetObject(sName)));
            }
            outlookBar1.SelectedButton = outlookBar1.Buttons[0];
            outlookBar1.Click += outlookBar1_Click;
            pnlClean = Page(true);
            pnlQuery = Page(false);
            pnlAnalyze = Page(false);
            pnlFilter = Page(false);
            pnlAggregate = Page(false);

            #region Clean
            cmbCleanLayers = Datasets(pnlClean, 0, 18, m_cFullPanel, cmbCleanLayers_SelectedIndexChanged, "Dataset to clean:");
            Caption(pnlClean, 0, 48, "Cleaning options:");
            pnlCleanContainer = Place(pnlClean, new Panel(), 0, 64, m_cFullPanel, 360, "");
            Caption(pnlClean, 0, 435, "Output suffix:");
            txtCleanSuffix = Place(pnlClean, new TextBox(), 90, 432, 100, 20, "Clean");
            btnClean = Command(pnlClean, 196, 430, 100, "Clean", btnClean_Click);
            pnlCleanContainer.AutoScroll = true;
            pnlCleanContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

            pnlCleanCountry = Box(pnlCleanContainer, 0, true, "Remove invalid country codes (MMSI)", chkCountryCodes_CheckedChanged, out chkCleanCountry);
            btnCleanCountry = Command(pnlCleanCountry, 22, 22, 120, "Country Codes...", btnMMSIOptions_Click);
            btnCleanCountry.Enabled = false;
            pnlCleanStatus = Box(pnlCleanContainer, 22, false, "Remove invalid navigation status", null, out chkCleanStatus);
            pnlCleanSOG = Box(pnlCleanContainer, 44, false, "Remove speeds outside thresholds", chkSOG_CheckedChanged, out chkCleanSOG);
            txtLowerThresh = Number(pnlCleanSOG, 22, "Lower threshold (knots):");
            txtUpperThresh = Number(pnlCleanSOG, 44, "Upper threshold (knots):");
            pnlCleanNumReports = Box(pnlCleanContainer, 66, false, "Remove vessels with few reports", chkNumberReports_CheckedChanged, out chkCleanNumberReports);
            txtMinReports = Number(pnlCleanNumReports, 22, "Minimum number of reports:");
            pnlBaseDist = Box(pnlCleanContainer, 88, false, "Remove reports far from the base station", chkBaseStationDistance_CheckedChanged, out chkCleanBaseStationDistance);
            txtMaxDistance = Number(pnlBaseDist, 21, "Maximum distance:");
            txtLongitude = Number(pnlBaseDist, 42, "Base station longitude:");
            txtLatitude = Number(pnlBaseDist, 63, "Base station latitude:");
            pnlRemoveDup = Box(pnlCleanContainer, 88, false, "Remove duplicate reports", null, out chkRemoveDup);
            pnlCleanNoStatic = Box(pnlCleanContainer, 110, false, "Remove vessels without static data", chkCleanNoStatic_CheckedChanged, out chkCleanNoStatic);

            pnlCleanVoyageTimes = Box(pnlCleanContainer, 22, false, "Remove invalid ETA and end times", chkETAEndTime_CheckedChanged, out chkCleanVoyageTimes);
            txtEarlyThreshold = Number(pnlCleanVoyageTimes, 22, "Early threshold:");
            txtLateThreshold = Number(pnlCleanVoyageTimes, 44, "Late threshold:");
            pnlCleanCargo = Box(pnlCleanContainer, 44, false, "Remove cargo codes", chkVoyageCargo_CheckedChanged, out chkCleanCargo);
            chkCargoNotAvailable = Check(pnlCleanCargo, 22, 22, "Not available");
            chkCargoFutureUse = Check(pnlCleanCargo, 22, 41, "Reserved for future use");
            chkCargoRegional = Check(pnlCleanCargo, 22, 60, "Regional use");
            chkCargoNoAddInfo = Check(pnlCleanCargo, 22, 79, "No additional information");

            pnlCleanVesselName = Box(pnlCleanContainer, 22, false, "Clean vessel names", chkVesselNames_CheckedChanged, out chkCleanVesselNames);
            chkNameCleanEmpty = Check(pnlCleanVesselName, 22, 22, "Remove empty names");
            chkNameManySpaces = Check(pnlCleanVesselName, 22, 41, "Remove repeated spaces");
            chkNameSpecialChar = Check(pnlCleanVesselName, 22, 60, "Remove special characters");
            chkNameUserChar = Check(pnlCleanVesselName, 22, 79, "Remove these characters:", chkNameUserChar_CheckedChanged);
            txtUserChar = Place(pnlCleanVesselName, new TextBox(), 220, 77, 60, 20, "");
            txtUserChar.Enabled = false;
            pnlCleanVesselIMO = Box(pnlCleanContainer, 44, false, "Remove invalid IMO numbers", null, out chkCleanVesselIMO);
            pnlCleanVesselCallsign = Box(pnlCleanContainer, 66, false, "Clean call signs", chkVesselCallsign_CheckedChanged, out chkCleanVesselCallsign);
            chkCallsignFirstChar = Check(pnlCleanVesselCallsign, 22, 22, "Remove a leading special character");
            chkCallsignAnyChar = Check(pnlCleanVesselCallsign, 22, 41, "Remove any special character");
            chkCallsignSpace = Check(pnlCleanVesselCallsign, 22, 60, "Remove spaces");
            chkCallsignBlanks = Check(pnlCleanVesselCallsign, 22, 79, "Remove blank call signs");
            pnlCleanVesselShiptype = Box(pnlCleanContainer, 88, false, "Remove ship type codes", chkVesselShipType_CheckedChanged, out chkCleanVesselShipType);
            chkShipNotAvailable = Check(pnlCleanVesselShiptype, 22, 22, "Not available");
            chkShipFutureUse = Check(pnlCleanVesselShiptype, 22, 41, "Reserved for future use");
            chkShipRegionalUse = Check(pnlCleanVesselShiptype, 22, 60, "Regional use");
            pnlCleanVesselDimensions = Box(pnlCleanContainer, 110, false, "Remove vessels outside dimensions", chkVesselDims_CheckedChanged, out chkCleanVesselDims);
            txtMinWidth = Number(pnlCleanVesselDimensions, 22, "Minimum width (m):");
            txtMaxWidth = Number(pnlCleanVesselDimensions, 44, "Maximum width (m):");
            txtMinLength = Number(pnlCleanVesselDimensions, 66, "Minimum length (m):");
            txtMaxLength = Number(pnlCleanVesselDimensions, 88, "Maximum length (m):");
            pnlVesselInconsistent = Box(pnlCleanContainer, 132, false, "Remove inconsistent entries", chkCleanInconsistent_CheckedChanged, out chkCleanInconsistent);
            #endregion

            #region Query
            cmbQueryLayers = Datasets(pnlQuery, 0, 18, m_cFullPanel, cmbQueryLayers_SelectedIndexChanged, "Dataset to query:");
            Caption(pnlQuery, 0, 48, "Query options:");
            pnlQueryContainer = Place(pnlQuery, new Panel(), 0, 64, m_cFullPanel, 360, "");
            pnlQueryContainer.AutoScroll = true;
            pnlQueryCountry = Box(pnlQueryContainer, 0, true, "Country codes (MMSI)", chkQueryCountry_CheckedChanged, out chkQueryCountry);
            lblQueryCountry = QueryOptions(pnlQueryCountry, btnQueryCountry_Click);
            pnlQueryStatus = Box(pnlQueryContainer, 22, false, "Broadcast status", chkQueryStatus_CheckedChanged, out chkQueryStatus);
            lblQueryStatus = QueryOptions(pnlQueryStatus, btnQueryStatus_Click);
            pnlQueryCargo = Box(pnlQueryContainer, 22, false, "Voyage cargo", chkQueryCargo_CheckedChanged, out chkQueryCargo);
            lblQueryCargo = QueryOptions(pnlQueryCargo, btnQueryCargo_Click);
            pnlQueryVesselType = Box(pnlQueryContainer, 22, false, "Vessel type", chkQueryVesselType_CheckedChanged, out chkQueryVesselType);
            lblQueryVessel = QueryOptions(pnlQueryVesselType, btnQueryVesselType_Click);
            btnQuery = Command(pnlQuery, 0, 432, 100, "Apply Query", btnQuery_Click);
            btnClearQuery = Command(pnlQuery, 106, 432, 100, "Clear Query", btnClearQuery_Click);
            btnClearQuery.Enabled = false;
            #endregion

            #region Analyze
            tabAnalyze = Place(pnlAnalyze, new TD.SandDock.TabControl(), 0, 0, 324, 508, "");
            tabAnalyze.Dock = DockStyle.Fill;
            TabPage pAOI = Tab("AOI"), pStatistics = Tab("Statistics"), pDensity = Tab("Density"), pTracks = Tab("Tracks");

            optDefaultAOI = Option(pAOI, 8, 10, "Use all data (no area of interest)", true);
            optMapAOI = Option(pAOI, 8, 34, "Current map extent", false);
            optLayerAOI = Option(pAOI, 8, 58, "Extent of a layer:", false, optLayerAOI_CheckedChanged);
            cmbAOILayers = Datasets(pAOI, 26, 80, 280, null);
            cmbAOILayers.Enabled = false;
            optUserAOI = Option(pAOI, 8, 112, "User-drawn polygon:", false, optUserAOI_CheckedChanged);
            cmdDraw = Command(pAOI, 26, 134, 90, "Draw", cmdDraw_Click, Properties.Resources.GenericPencilArea16);
            btnRemoveAOI = Command(pAOI, 122, 134, 90, "Remove", btnRemoveAOI_Click, Properties.Resources.GenericDeleteRed16);
            cmdDraw.Enabled = btnRemoveAOI.Enabled = false;

            cmbStatistics = Datasets(pStatistics, 8, 24, 296, cmbStatistics_SelectedIndexChanged, "Dataset:");
            Caption(pStatistics, 8, 56, "Output:");
            optTabular = Option(pStatistics, 70, 54, "Tabular", true, optTabular_CheckedChanged);
            optGraph = Option(pStatistics, 170, 54, "Graphical", false, optGraph_CheckedChanged);
            chkCountPoints = Check(pStatistics, 8, 84, "Count Position Points");
            chkCountVoyageTrack = Check(pStatistics, 8, 105, "Count Voyage Tracks");
            chkAvgSpeed = Check(pStatistics, 8, 126, "Average Speed");
            chkAvgLength = Check(pStatistics, 8, 147, "Average Vessel Length");
            chkAvgWidth = Check(pStatistics, 8, 168, "Average Vessel Width");
            chkAvgDraught = Check(pStatistics, 8, 189, "Average Vessel Draught");
            chkListStatus = Check(pStatistics, 8, 210, "List Status");
            chkListCargo = Check(pStatistics, 8, 231, "List Cargo");
            chkListType = Check(pStatistics, 8, 252, "List Vessel Type");
            chkSumDistance = Check(pStatistics, 8, 273, "Sum Distance");
            chkSumTransitTime = Check(pStatistics, 8, 294, "Sum Transit Time");
            btnAnalyze = Command(pStatistics, 8, 326, 100, "Analyze", btnAnalyze_Click);

            cmbDensityInput = Datasets(pDensity, 120, 8, 186, cmbDensityInput_SelectedIndexChanged);
            cmbDensityField = Choice(pDensity, 120, 36, 186, cmbDensityField_SelectedIndexChanged);
            cboDensityType = Choice(pDensity, 120, 64, 186, cboDensityType_SelectedIndexChanged, "Kernel", "Simple");
            txtCellSize = Place(pDensity, new NumericTextBox(), 120, 92, 80, 20, "");
            txtRadius = Place(pDensity, new NumericTextBox(), 120, 120, 80, 20, "");
            cboRadius = Choice(pDensity, 206, 120, 100, null);
            cboUnits = Choice(pDensity, 120, 148, 186, null, "per square km", "per square mile", "per square nm");
            txtSR = Place(pDensity, new TextBox(), 120, 176, 186, 20, "");
            txtSR.ReadOnly = true;
            txtSR.Click += txtSR_Click;
            txtUnits = Place(pDensity, new TextBox(), 120, 204, 186, 20, "");
            Option(pDensity, 8, 232, "Use the input layer's spatial reference", true);
            optAnalysisSR = Option(pDensity, 8, 254, "Use the chosen spatial reference", false);
            txtBaseName = Place(pDensity, new TextBox(), 120, 282, 186, 20, "Density");
            btnDensityTool = Command(pDensity, 8, 316, 110, "Create Density", btnDensityTool_Click);
            string[] aDensityCaptions = { "Input layer:", "Population field:", "Density type:", "Cell size:", "Search radius:", "Density units:", "Spatial reference:", "Map units:" };
            for (int i = 0; i < aDensityCaptions.Length; i++)
            {
                Caption(pDensity, 8, 11 + i * 28, aDensityCaptions[i]);
            }
            Caption(pDensity, 8, 285, "Output name:");

            cmbVoyageTrack = Datasets(pTracks, 8, 24, 296, cmbVoyageTrack_SelectedIndexChanged, "Broadcast layer:");
            pnlCreateVoyageTracks = Place(pTracks, new Panel(), 8, 56, 296, m_cClosedHeight, "");
            pnlCreateVoyageTracks.BorderStyle = BorderStyle.FixedSingle;
            chkVoyageTracks = Check(pnlCreateVoyageTracks, 4, 2, "Create voyage tracks", chkVoyageTracks_CheckedChanged);
            optStandard = Option(pnlCreateVoyageTracks, 10, 24, "Standard tracks", true, optStandard_CheckedChanged);
            txtMaxTime = Number(pnlCreateVoyageTracks, 44, "Maximum time gap (minutes):");
            optUser = Option(pnlCreateVoyageTracks, 10, 66, "Split at a time interval", false, optUser_CheckedChanged);
            Caption(pnlCreateVoyageTracks, 22, 89, "Interval:");
            txtUserTime = Place(pnlCreateVoyageTracks, new NumericTextBox(), 100, 86, 60, 20, "");
            cmbUserUnits = Choice(pnlCreateVoyageTracks, 166, 86, 100, null, "Minutes", "Hours", "Days");
            txtUserTime.Enabled = cmbUserUnits.Enabled = false;
            optPurposefulMotion = Option(pnlCreateVoyageTracks, 10, 108, "Purposeful motion", false, optPurposefulMotion_CheckedChanged);
            txtInitSOG = Number(pnlCreateVoyageTracks, 128, "Initial SOG:");
            txtEndSOG = Number(pnlCreateVoyageTracks, 148, "End SOG:");
            txtEndTime = Number(pnlCreateVoyageTracks, 168, "End time (minutes):");
            txtEndGap = Number(pnlCreateVoyageTracks, 188, "End gap (minutes):");
            txtMinPos = Number(pnlCreateVoyageTracks, 208, "Minimum positions:");
            txtInitSOG.Enabled = txtEndSOG.Enabled = txtEndTime.Enabled = txtEndGap.Enabled = txtMinPos.Enabled = false;
            btnCreateTracks = Command(pTracks, 8, 316, 110, "Create Tracks", btnCreateTracks_Click);
            #endregion

            #region Filter
            cmbFilterLayer = Datasets(pnlFilter, 0, 18, m_cFullPanel, cmbFilterLayer_SelectedIndexChanged, "Dataset to filter:");
            pnlFilterDistance = Box(pnlFilter, 50, true, "Filter points by distance", chkFilterDistance_CheckedChanged, out chkFilterDistance);
            txtFilterDist = Number(pnlFilterDistance, 22, "Maximum distance:");
            pnlSmooth = Box(pnlFilter, 72, true, "Smooth lines", chkSmoothLines_CheckedChanged, out chkSmoothLines);
            optPaek = Option(pnlSmooth, 22, 22, "PAEK", true, optPaek_CheckedChanged);
            txtTolerance = Number(pnlSmooth, 42, "Tolerance:");
            optBezier = Option(pnlSmooth, 22, 62, "Bezier interpolation", false);
            chkEndpoint = Check(pnlSmooth, 22, 82, "Fixed closed endpoints");
            chkFlagErrors = Check(pnlSmooth, 22, 100, "Flag errors");
            Caption(pnlFilter, 0, 435, "Output suffix:");
            txtFilterSuffix = Place(pnlFilter, new TextBox(), 90, 432, 100, 20, "Filter");
            btnFilter = Command(pnlFilter, 196, 430, 100, "Filter", btnFilter_Click);
            #endregion

            #region Aggregate
            cmbAgg1 = Datasets(pnlAggregate, 6, 18, 142, cmbAgg1_SelectedIndexChanged, "First geodatabase:");
            cmbAgg2 = Datasets(pnlAggregate, 158, 18, 142, cmbAgg2_SelectedIndexChanged, "Second geodatabase:");
            Caption(pnlAggregate, 6, 48, "Datasets to merge:");
            pnlAggTables = Place(pnlAggregate, new Panel(), 0, 64, m_cFullPanel, 280, "");
            pnlAggTables.AutoScroll = true;
            pnlAggTables.BorderStyle = BorderStyle.FixedSingle;
            Caption(pnlAggregate, 6, 352, "Output folder:");
            txtDestination = Place(pnlAggregate, new TextBox(), 6, 368, 266, 20, "");
            txtDestination.Click += txtDestination_Click;
            Command(pnlAggregate, 278, 367, 28, "", cmdAggBrowse_Click, Properties.Resources.DataAdd_B_16);
            Caption(pnlAggregate, 6, 396, "Output geodatabase name:");
            txtName = Place(pnlAggregate, new TextBox(), 6, 412, 200, 20, "");
            cmdAggregate = Command(pnlAggregate, 6, 444, 100, "Aggregate", cmdAggregate_Click);
            #endregion

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(420, 520);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = clsStatic.g_cProjectName;
            Load += frmAISTools_Load;
            FormClosed += frmAISTools_FormClosed;
            Disposed += frmAISTools_Disposed;
            ResumeLayout(false);
        }
        #endregion

        #region Layout helpers
        /// <summary>Places a control on its parent with its bounds and text and returns it.</summary>
        private static T Place<T>(Control pParent, T pControl, int x, int y, int iWidth, int iHeight, string sText) where T : Control
        {
            pControl.SetBounds(x, y, iWidth, iHeight);
            pControl.Text = sText;
            pParent.Controls.Add(pControl);
            return pControl;
        }

        /// <summary>One of the five panels the outlook bar switches between.</summary>
        private Panel Page(bool bVisible)
        {
            Panel pPanel = Place(this, new Panel(), 90, 6, 324, 508, "");
            pPanel.BackColor = Color.Transparent;
            pPanel.Visible = bVisible;
            return pPanel;
        }

        private TabPage Tab(string sText)
        {
            TD.SandDock.TabPage pPage = new TD.SandDock.TabPage();
            pPage.Text = sText;
            tabAnalyze.TabPages.Add(pPage);
            return pPage;
        }

        /// <summary>An option panel, closed to its check box row, and that row's check box.</summary>
        private static Panel Box(Control pParent, int y, bool bVisible, string sText, EventHandler pHandler, out CheckBox pCheck)
        {
            Panel pPanel = Place(pParent, new Panel(), 0, y, m_cFullPanel, m_cClosedHeight, "");
            pPanel.BorderStyle = BorderStyle.FixedSingle;
            pPanel.Visible = bVisible;
            pCheck = Check(pPanel, 4, 2, sText, pHandler);
            return pPanel;
        }

        private static Label Caption(Control pParent, int x, int y, string sText)
        {
            Label pLabel = Place(pParent, new Label(), x, y, 0, 0, sText);
            pLabel.AutoSize = true;
            pLabel.BackColor = Color.Transparent;
            return pLabel;
        }

        private static CheckBox Check(Control pParent, int x, int y, string sText, EventHandler pHandler = null)
        {
            CheckBox pCheck = Place(pParent, new CheckBox(), x, y, 0, 0, sText);
            pCheck.AutoSize = true;
            pCheck.CheckedChanged += pHandler;
            return pCheck;
        }

        /// <summary>A radio button; the checked state is set before the handler is attached.</summary>
        private static RadioButton Option(Control pParent, int x, int y, string sText, bool bChecked, EventHandler pHandler = null)
        {
            RadioButton pOption = Place(pParent, new RadioButton(), x, y, 0, 0, sText);
            pOption.AutoSize = true;
            pOption.Checked = bChecked;
            pOption.CheckedChanged += pHandler;
            return pOption;
        }

        /// <summary>A captioned number box on an option panel row.</summary>
        private static NumericTextBox Number(Control pParent, int y, string sCaption)
        {
            Caption(pParent, 40, y + 3, sCaption);
            return Place(pParent, new NumericTextBox(), 220, y, 60, 20, "");
        }

        private static Button Command(Control pParent, int x, int y, int iWidth, string sText, EventHandler pHandler, Image pImage = null)
        {
            Button pButton = Place(pParent, new Button(), x, y, iWidth, 24, sText);
            pButton.Image = pImage;
            pButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            pButton.UseVisualStyleBackColor = true;
            pButton.Click += pHandler;
            return pButton;
        }

        private static ComboBox Choice(Control pParent, int x, int y, int iWidth, EventHandler pHandler, params string[] aItems)
        {
            ComboBox pCombo = Place(pParent, new ComboBox(), x, y, iWidth, 21, "");
            pCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            pCombo.Items.AddRange(aItems);
            if (aItems.Length > 0) pCombo.SelectedIndex = 0;
            pCombo.SelectedIndexChanged += pHandler;
            return pCombo;
        }

        /// <summary>A combo box listing datasets with the imgTools image of their kind, under its caption if any.</summary>
        private ImageComboBox Datasets(Control pParent, int x, int y, int iWidth, EventHandler pHandler, string sCaption = null)
        {
            if (sCaption != null) Caption(pParent, x, y - 16, sCaption);
            ImageComboBox pCombo = Place(pParent, new ImageComboBox(), x, y, iWidth, 21, "");
            pCombo.ImageList = imgTools;
            pCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            pCombo.SelectedIndexChanged += pHandler;
            return pCombo;
        }

        /// <summary>The options button of a query panel and its label shown while no code is chosen.</summary>
        private static Label QueryOptions(Panel pPanel, EventHandler pHandler)
        {
            Command(pPanel, 22, 22, 90, "Options...", pHandler);
            Label pLabel = Caption(pPanel, 120, 27, "No codes selected");
            pLabel.ForeColor = Color.Firebrick;
            return pLabel;
        }
        #endregion
    }
}

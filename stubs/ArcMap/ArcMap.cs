// Stand-in for the host map application: a main window with a toolbar and a blank map panel. It opens the file
// geodatabases named on its command line into its map, loads the add-in packages of its AddIns folder through the
// add-in framework's entry points, and passes them button clicks, the current tool and the map panel's mouse events.
namespace ArcMap
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.DataSourcesGDB;
    using ESRI.ArcGIS.Desktop.AddIns;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;

    /// <summary>
    /// One command of an add-in in its native block, laid out as the framework reads it: caption at 36, tooltip at
    /// 120, application pointer at 252 (left 0, the hook goes on the hook stack), target handle at 256, loader at 260,
    /// events at 268.
    /// </summary>
    public sealed unsafe class CommandItem : ICommandItem, IDisposable
    {
        public readonly string Id;
        public readonly bool IsTool;
        public readonly NativeBlock Block = new NativeBlock();

        internal CommandItem(string sId, bool bTool, string sCaption, string sTip, string sAssembly, string sClass, IApplication pHook)
        {
            Id = sId;
            IsTool = bTool;
            Block.Text(36, sCaption);
            Block.Text(120, sTip);
            Block.Slot(256, null);
            Block.Slot(260, new RefImplType(sAssembly, sClass));
            AddInEntryPointManager.AddInHookStack.Push(pHook);
            try
            {
                if (bTool) Module1.TryLoadToolTarget((ToolData*)Block.P);
                else Module1.TryLoadButtonTarget((ButtonData*)Block.P);
            }
            finally
            {
                AddInEntryPointManager.AddInHookStack.Pop();
            }
        }

        /// <summary>
        /// The add-in's object; null when it failed to load.
        /// </summary>
        public object Target
        {
            get { return Block.Target(256); }
        }

        /// <summary>
        /// The caption, asked of the framework as the host's native side asks it; the string it gives is freed here.
        /// </summary>
        public string Caption
        {
            get
            {
                char* pText;
                if (IsTool) Module1.GetToolCaption((ToolData*)Block.P, &pText);
                else Module1.GetButtonCaption((ButtonData*)Block.P, &pText);
                return Take(pText);
            }
        }

        public string Tooltip
        {
            get
            {
                char* pText;
                if (IsTool) Module1.GetToolTooltip((ToolData*)Block.P, &pText);
                else Module1.GetButtonTooltip((ButtonData*)Block.P, &pText);
                return Take(pText);
            }
        }

        private static string Take(char* pText)
        {
            string s = new string(pText);
            Module1.SysFreeString(pText);
            return s;
        }

        internal CCWTool* Events
        {
            get { return (CCWTool*)(Block.P + 268); }
        }

        public void Dispose()
        {
            Block.Dispose();
        }
    }

    /// <summary>
    /// The application (the add-ins' hook) and its main window; its document's map holds the opened datasets.
    /// </summary>
    public sealed unsafe class MxApplication : Form, IApplication, ICommandBars
    {
        #region Fields
        private delegate int MouseEntry(CCWTool* pEvents, int iButton, int iShift, int iX, int iY);
        private readonly MxDocumentClass m_pDocument = new MxDocumentClass();
        private readonly List<CommandItem> m_aCommands = new List<CommandItem>();
        private CommandItem m_pTool;
        public readonly ToolStrip Toolbar = new ToolStrip();
        public readonly Panel MapPanel = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
        #endregion

        public MxApplication(IEnumerable<string> aGeodatabases, string sAddInFolder)
        {
            Text = "Map";
            // The host's Python finds its arcpy beside the host program (its original place, also when shadow-copied).
            Environment.SetEnvironmentVariable("PYTHONPATH", Path.Combine(Path.GetDirectoryName(new Uri(typeof(MxApplication).Assembly.CodeBase).LocalPath), "arcpy"));
            ClientSize = new Size(800, 600);
            m_pDocument.CommandBars = this;
            Controls.Add(MapPanel);
            Controls.Add(Toolbar);
            foreach (string s in aGeodatabases) AddGeodatabase(s);
            foreach (string s in Directory.GetFiles(sAddInFolder, "*.addin")) LoadAddIn(s);
            MapPanel.MouseDown += (o, e) => MapMouse(Module1.InvokeToolMouseDown, e);
            MapPanel.MouseMove += (o, e) => MapMouse(Module1.InvokeToolMouseMove, e);
            MapPanel.MouseUp += (o, e) => MapMouse(Module1.InvokeToolMouseUp, e);
            MapPanel.MouseDoubleClick += (o, e) => { if (m_pTool != null) Module1.InvokeToolDoubleClick(m_pTool.Events); };
        }

        [STAThread]
        public static void Main(string[] aArgs)
        {
            string sBin = Path.GetDirectoryName(typeof(MxApplication).Assembly.Location);
            Application.Run(new MxApplication(aArgs, Path.Combine(Path.GetDirectoryName(sBin), "AddIns")));
        }

        #region Start
        /// <summary>
        /// Every feature class becomes a feature layer and every table a standalone table.
        /// </summary>
        private void AddGeodatabase(string sPath)
        {
            IFeatureWorkspace pWorkspace = (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile(sPath, 0);
            IEnumDatasetName pNames = ((IWorkspace)pWorkspace).get_DatasetNames(esriDatasetType.esriDTAny);
            for (IDatasetName p = pNames.Next(); p != null; p = pNames.Next())
            {
                if (p.Type == esriDatasetType.esriDTFeatureClass)
                    m_pDocument.AddLayer(new FeatureLayerClass { Name = p.Name, FeatureClass = pWorkspace.OpenFeatureClass(p.Name) });
                else if (p.Type == esriDatasetType.esriDTTable)
                    ((IStandaloneTableCollection)m_pDocument.FocusMap).AddStandaloneTable(new StandaloneTableClass { Table = pWorkspace.OpenTable(p.Name) });
            }
        }

        /// <summary>
        /// Unpacks the package into the add-in cache, loads each of its commands with this application as hook
        /// and puts it on the toolbar under the caption and tooltip that the framework gives for it.
        /// </summary>
        private void LoadAddIn(string sPackage)
        {
            AddInItem pItem = new AddInItem(sPackage, CultureInfo.CurrentUICulture.Name, true);
            string sCache = Path.Combine(Path.GetTempPath(), "AddInCache", pItem.GetID());
            if (Directory.Exists(sCache)) Directory.Delete(sCache, true);
            ZipFile.ExtractToDirectory(sPackage, sCache);
            XElement pAddIn = XElement.Load(Path.Combine(sCache, "config.xml")).Descendants().First(p => p.Name.LocalName == "AddIn");
            string sAssembly = Path.Combine(sCache, "Install", (string)pAddIn.Attribute("library"));
            foreach (XElement p in pAddIn.Descendants().Where(p => p.Name.LocalName == "Commands").SelectMany(p => p.Elements()))
            {
                CommandItem pCommand = new CommandItem((string)p.Attribute("id"), p.Name.LocalName == "Tool", (string)p.Attribute("caption"), (string)p.Attribute("tip"), sAssembly, pAddIn.Attribute("namespace").Value + "." + p.Attribute("class").Value, this);
                m_aCommands.Add(pCommand);
                ToolStripButton pButton = new ToolStripButton(pCommand.Caption) { Tag = pCommand, ToolTipText = pCommand.Tooltip };
                pButton.Enabled = pCommand.Target != null && (pCommand.IsTool || ((ESRI.ArcGIS.Desktop.AddIns.Button)pCommand.Target).InternalGetEnabled());
                pButton.Click += (o, e) => Execute(pCommand);
                Toolbar.Items.Add(pButton);
            }
        }
        #endregion

        #region Commands
        private void Execute(CommandItem pCommand)
        {
            if (pCommand.IsTool) CurrentTool = pCommand;
            else Module1.InvokeButtonClick((CCWButton*)pCommand.Block.P);
        }

        /// <summary>
        /// A map panel mouse event for the current tool, in map units: the panel shows the map's extent.
        /// </summary>
        private void MapMouse(MouseEntry fnEntry, MouseEventArgs e)
        {
            if (m_pTool == null) return;
            IEnvelope pExtent = m_pDocument.ActiveView.Extent;
            Size pSize = MapPanel.ClientSize;
            int iX = (int)Math.Round(pExtent.XMin + e.X * pExtent.Width / pSize.Width);
            int iY = (int)Math.Round(pExtent.YMax - e.Y * pExtent.Height / pSize.Height);
            fnEntry(m_pTool.Events, ((int)e.Button >> 20) & 7, ((int)ModifierKeys >> 16) & 7, iX, iY);
        }

        public ICommandItem Find(object pIdentifier, bool bNoRecurse, bool bNoCreate)
        {
            return m_aCommands.FirstOrDefault(p => p.Id == (string)((UID)pIdentifier).Value);
        }
        #endregion

        #region IApplication
        public IDocument Document
        {
            get { return m_pDocument; }
        }

        /// <summary>
        /// The tool that gets the map panel's mouse events: the old one is deactivated (it may refuse), the new one activated.
        /// </summary>
        public ICommandItem CurrentTool
        {
            get { return m_pTool; }
            set
            {
                if (value == m_pTool) return;
                short iDone = -1;
                if (m_pTool != null) Module1.InvokeToolDeactivate(m_pTool.Events, &iDone);
                if (iDone == 0) return;
                m_pTool = (CommandItem)value;
                if (m_pTool != null) Module1.InvokeToolActivate((CCWTool*)m_pTool.Block.P);
                foreach (ToolStripButton b in Toolbar.Items) b.Checked = b.Tag == m_pTool;
            }
        }

        public int hWnd
        {
            get { return Handle.ToInt32(); }
        }
        #endregion

        protected override void Dispose(bool bDisposing)
        {
            base.Dispose(bDisposing);
            m_aCommands.ForEach(p => p.Dispose());
            m_aCommands.Clear();
        }
    }
}

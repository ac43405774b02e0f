namespace Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using AISDataHandler;
    using ArcMap;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Geometry;

    /// <summary>
    /// Opens the host stand-in on copies of tests/data geodatabases with the built add-in, opens the tools window
    /// through the add-in's button and reaches the window's controls and handlers as a user's clicks would.
    /// </summary>
    public static class AddInHost
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        /// <summary>
        /// A fresh copy of tests/data/&lt;sName&gt; in a new temporary folder; returns its path.
        /// </summary>
        public static string CopyData(string sName = "sample.gdb")
        {
            string sTarget = Path.Combine(Path.GetTempPath(), "ais" + Guid.NewGuid().ToString("N").Substring(0, 8), sName);
            Directory.CreateDirectory(sTarget);
            foreach (string s in Directory.GetFiles(Path.Combine(Root, "tests/data", sName))) File.Copy(s, Path.Combine(sTarget, Path.GetFileName(s)));
            return sTarget;
        }

        /// <summary>
        /// The rows of a dataset in its .gdb text file, each split into its fields, the OID first.
        /// </summary>
        public static string[][] Rows(string sGdb, string sName)
        {
            return File.ReadAllLines(Path.Combine(sGdb, sName + ".txt")).Skip(2).Select(s => s.Split('\t')).ToArray();
        }

        public static string Oids(string sGdb, string sName)
        {
            return string.Join(",", Rows(sGdb, sName).Select(r => r[0]));
        }

        public static MxApplication OpenHost(params string[] aGeodatabases)
        {
            // A tools window left open by an earlier failed test would be reused by the button.
            foreach (frmAISTools f in Application.OpenForms.OfType<frmAISTools>().ToArray()) f.Close();
            MxApplication pHost = new MxApplication(aGeodatabases, Path.Combine(Root, "build/AddIns"));
            pHost.Show();
            return pHost;
        }

        public static frmAISTools OpenTools(MxApplication pHost)
        {
            pHost.Toolbar.Items[0].PerformClick();
            return Application.OpenForms.OfType<frmAISTools>().Single();
        }

        public static T Field<T>(object p, string sName)
        {
            return (T)p.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
        }

        /// <summary>
        /// Selects the combo's item whose text is sText or ends in "\" + sText (a dataset by its name).
        /// </summary>
        public static void Select(ComboBox p, string sText)
        {
            p.SelectedIndex = p.Items.Cast<object>().ToList().FindIndex(o => ("\\" + o).EndsWith("\\" + sText));
        }

        /// <summary>
        /// Raises a control's event the way WinForms does, through its protected On... method.
        /// </summary>
        public static void Raise(Control p, string sMethod, EventArgs e)
        {
            typeof(Control).GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { e });
        }

        public static void Click(object pForm, string sControl)
        {
            Raise(Field<Control>(pForm, sControl), "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Clicks the map panel at each point (map units: x, y, x, y, ...) as a user would, double-clicking the last.
        /// </summary>
        public static void Draw(MxApplication pHost, params int[] aXY)
        {
            Panel pMap = pHost.MapPanel;
            IEnvelope e = ((IMxDocument)pHost.Document).ActiveView.Extent;
            for (int i = 0; i < aXY.Length; i += 2)
                for (int n = 1; n <= (i + 2 < aXY.Length ? 1 : 2); n++)
                {
                    MouseEventArgs a = new MouseEventArgs(MouseButtons.Left, n, (int)((aXY[i] - e.XMin) * pMap.ClientSize.Width / e.Width),
                        (int)((e.YMax - aXY[i + 1]) * pMap.ClientSize.Height / e.Height), 0);
                    Raise(pMap, "OnMouseDown", a);
                    if (n == 2) Raise(pMap, "OnMouseDoubleClick", a);
                    Raise(pMap, "OnMouseUp", a);
                }
        }

        /// <summary>
        /// Runs pAction; the code list of the status dialog it opens is handed to pChoose, then the dialog is closed with OK.
        /// </summary>
        public static void Choose(Action pAction, Action<CheckedListBox> pChoose)
        {
            using (Timer pTimer = new Timer { Interval = 50 })
            {
                pTimer.Tick += (o, e) =>
                {
                    frmQueryStatus f = Application.OpenForms.OfType<frmQueryStatus>().FirstOrDefault();
                    if (f == null) return;
                    pTimer.Stop();
                    pChoose(Field<CheckedListBox>(f, "clbStatus"));
                    f.DialogResult = DialogResult.OK;
                };
                pTimer.Start();
                pAction();
            }
        }

        /// <summary>
        /// Runs pAction; each modal dialog it opens (a message box) is closed and its text collected, one per line.
        /// </summary>
        public static string Dialogs(Action pAction)
        {
            string sText = "";
            Form[] aBefore = Application.OpenForms.Cast<Form>().ToArray();
            Timer pTimer = new Timer { Interval = 100 };
            pTimer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(aBefore).Where(f => f.Modal).ToArray())
                {
                    // Mono's message box paints its text, held in the field msgbox_text, instead of a label.
                    FieldInfo pMessage = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    sText += f.Text + " " + (pMessage != null ? pMessage.GetValue(f) : string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))) + "\n";
                    f.Close();
                }
            };
            pTimer.Start();
            try { pAction(); }
            finally { pTimer.Dispose(); }
            return sText;
        }
    }
}

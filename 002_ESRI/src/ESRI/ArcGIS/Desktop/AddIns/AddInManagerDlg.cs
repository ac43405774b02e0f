using System.Windows.Forms;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// The add-in manager window; its Customize button closes it and asks for the customize dialog.
    /// </summary>
    internal class AddInManagerDlg : Form
    {
        private bool m_bLaunchCustomizeDlg;

        public AddInManagerDlg()
        {
            Text = "Add-In Manager";
            System.Windows.Forms.Button pCustomize = new System.Windows.Forms.Button();
            pCustomize.Text = "Customize...";
            pCustomize.Dock = DockStyle.Bottom;
            pCustomize.Click += delegate
            {
                m_bLaunchCustomizeDlg = true;
                Close();
            };
            Controls.Add(pCustomize);
        }

        public bool GetLaunchCustomizeDlg()
        {
            return m_bLaunchCustomizeDlg;
        }
    }
}

using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AISDataHandler
{
    /// <summary>
    /// Shows the help text Help.txt from the data folder. Each topic starts with a line holding
    /// its bookmark in brackets, e.g. [Clean].
    /// </summary>
    public class frmWebHelp : Form
    {
        #region Private variables
        private TextBox txtHelp = new TextBox();
        #endregion

        public frmWebHelp()
        {
            Text = clsStatic.g_cProjectName + " Help";
            ClientSize = new Size(480, 560);
            ShowInTaskbar = false;
            txtHelp.Multiline = true;
            txtHelp.ReadOnly = true;
            txtHelp.ScrollBars = ScrollBars.Vertical;
            txtHelp.Dock = DockStyle.Fill;
            txtHelp.Lines = File.ReadAllLines(Path.Combine(clsPython.DataFolder, "Help.txt"));
            Controls.Add(txtHelp);
        }

        #region Public methods
        /// <summary>
        /// Scrolls to the topic marked [sBookmark]; an unknown bookmark leaves the view where it is.
        /// </summary>
        public void NavigateToBookmark(string sBookmark)
        {
            int iIndex = txtHelp.Text.IndexOf("[" + sBookmark + "]");
            if (iIndex < 0) return;

            txtHelp.Select(txtHelp.TextLength, 0);
            txtHelp.ScrollToCaret();
            txtHelp.Select(iIndex, 0);
            txtHelp.ScrollToCaret();
        }
        #endregion
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using TabControl = TD.SandDock.TabControl;
using TabPage = TD.SandDock.TabPage;

namespace AISDataHandler
{
    /// <summary>
    /// Runs the analysis it is given when it opens and shows the results on tab pages: a grid per
    /// kind of data for tabular output, a graph page per kind for graphical output. Kinds that were
    /// not analysed get no page.
    /// </summary>
    public class frmAnalyzeResults : Form
    {
        #region Private variables
        private clsAnalyze m_pAnalysisInputs;
        private TabControl tabResults = new TabControl();
        #endregion

        public frmAnalyzeResults()
        {
            Text = "Analysis Results";
            ClientSize = new Size(720, 520);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            tabResults.Dock = DockStyle.Fill;
            Controls.Add(tabResults);
            Load += new EventHandler(frmAnalyzeResults_Load);
        }

        #region Public variables
        public clsAnalyze AnalysisInputs
        {
            get { return m_pAnalysisInputs; }
            set { m_pAnalysisInputs = value; }
        }
        #endregion

        #region Private methods
        private void frmAnalyzeResults_Load(object sender, EventArgs e)
        {
            try
            {
                m_pAnalysisInputs.BroadcastGrid = AddGrid("Broadcast");
                m_pAnalysisInputs.VoyageGrid = AddGrid("Voyage");
                m_pAnalysisInputs.VesselGrid = AddGrid("Vessel");
                m_pAnalysisInputs.BroadcastGraph = AddPage("Broadcast Graphs");
                m_pAnalysisInputs.VoyageGraph = AddPage("Voyage Graphs");
                m_pAnalysisInputs.VesselGraph = AddPage("Vessel Graphs");

                m_pAnalysisInputs.AnalyzeData();

                // Pages run grids 0-2 then graphs 3-5, each in the order broadcast, voyage, vessel.
                bool[] aAnalyzed = { m_pAnalysisInputs.BroadcastAnalyzed, m_pAnalysisInputs.VoyageAnalyzed, m_pAnalysisInputs.VesselAnalyzed };
                bool bTabular = (m_pAnalysisInputs.OutputType == AnalyzeType.Tabular);
                for (int i = 5; i >= 0; i--)
                {
                    if (!aAnalyzed[i % 3] || (i < 3) != bTabular) { tabResults.TabPages.RemoveAt(i); }
                    // A kept page is selected before the pages before it go, so it shows as the first page.
                    else { tabResults.SelectedIndex = i; }
                }
            }
            catch (Exception ex) { clsStatic.ShowErrorMessage(ex.ToString()); }
        }

        /// <summary>
        /// Column 0 holds the row labels that clsAnalyze matches and sorts on; there is no blank
        /// new-row line, since every row needs a label.
        /// </summary>
        private DataGridView AddGrid(string sText)
        {
            DataGridView pGrid = new DataGridView();
            pGrid.Dock = DockStyle.Fill;
            pGrid.AllowUserToAddRows = false;
            pGrid.ReadOnly = true;
            pGrid.RowHeadersVisible = false;
            pGrid.Columns.Add("Statistic", "Statistic");
            AddPage(sText).Controls.Add(pGrid);
            return pGrid;
        }

        private TabPage AddPage(string sText)
        {
            TabPage pPage = new TabPage();
            pPage.Text = sText;
            tabResults.TabPages.Add(pPage);
            return pPage;
        }
        #endregion
    }
}

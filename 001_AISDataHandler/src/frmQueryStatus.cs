using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AISDataHandler
{
    /// <summary>
    /// Lets the user tick codes in a list; the caller sets the window's Text and StatusValues and
    /// reads StatusValues back after OK.
    /// </summary>
    public class frmQueryStatus : Form
    {
        #region Private variables
        private List<StatusValue> m_aStatusValues = new List<StatusValue>();
        private CheckedListBox clbStatus = new CheckedListBox();
        #endregion

        public frmQueryStatus()
        {
            ClientSize = new Size(360, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            clbStatus.SetBounds(8, 8, 344, 350);
            clbStatus.CheckOnClick = true;
            Controls.Add(clbStatus);
            AcceptButton = AddButton("OK", DialogResult.OK, 196);
            CancelButton = AddButton("Cancel", DialogResult.Cancel, 277);
        }

        #region Public variables
        /// <summary>
        /// Reading gives a new list with each entry ticked as it is shown, so the list that was set
        /// stays unchanged when the dialog is cancelled.
        /// </summary>
        public List<StatusValue> StatusValues
        {
            get
            {
                List<StatusValue> aValues = new List<StatusValue>();
                for (int i = 0; i < m_aStatusValues.Count; i++)
                {
                    StatusValue sv = m_aStatusValues[i];
                    sv.Checked = clbStatus.GetItemChecked(i);
                    aValues.Add(sv);
                }
                return aValues;
            }
            set
            {
                m_aStatusValues = value;
                clbStatus.Items.Clear();
                foreach (StatusValue sv in value)
                {
                    clbStatus.Items.Add(sv.Code + " - " + sv.Description, sv.Checked);
                }
            }
        }
        #endregion

        private Button AddButton(string sText, DialogResult pResult, int iLeft)
        {
            Button pButton = new Button();
            pButton.Text = sText;
            pButton.DialogResult = pResult;
            pButton.SetBounds(iLeft, 366, 75, 25);
            Controls.Add(pButton);
            return pButton;
        }
    }
}

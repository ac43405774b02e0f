/*
 * Builds a fixed-size modal about dialog entirely in code: two logo pictures side by side, the
 * project name below them and a single OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AISDataHandler
{
    /// <summary>
    /// The about box: the makers' logos and the product name.
    /// </summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            Text = "About";
            ClientSize = new Size(360, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // Each logo is 168 pixels wide and they start at x 8 and x 184, so they end at 176 and
            // 352. That leaves 8 pixels at both edges and between the two logos in the 360-pixel
            // client area.
            AddLogo(Properties.Resources.welledor_logo, 8);
            AddLogo(Properties.Resources.DALMELIA_Transparent_Logo, 184);

            Label lblProduct = new Label();
            lblProduct.Text = clsStatic.g_cProjectName;
            lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            lblProduct.SetBounds(8, 136, 344, 48);
            Controls.Add(lblProduct);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(142, 204, 75, 25);
            Controls.Add(btnOK);
            // OK is both the accept and the cancel button, so Enter and Escape each close the
            // dialog with DialogResult.OK.
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }

        private void AddLogo(Image pLogo, int iLeft)
        {
            PictureBox picLogo = new PictureBox();
            picLogo.Image = pLogo;
            picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            picLogo.SetBounds(iLeft, 8, 168, 120);
            Controls.Add(picLogo);
        }
    }
}

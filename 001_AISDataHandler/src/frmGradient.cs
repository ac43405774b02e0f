using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AISDataHandler
{
    /// <summary>
    /// Form whose background runs from white at the top to a light blue at the bottom.
    /// </summary>
    public class frmGradient : Form
    {
        public frmGradient()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0) return;
            using (LinearGradientBrush pBrush = new LinearGradientBrush(ClientRectangle, Color.White, Color.LightSteelBlue, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(pBrush, ClientRectangle);
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        private void btnFilter_Click(object sender, EventArgs e)
        {
        }

        private void btnCreateTracks_Click(object sender, EventArgs e)
        {
        }
    }
}

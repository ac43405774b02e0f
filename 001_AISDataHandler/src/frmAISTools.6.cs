using System;
using System.Windows.Forms;

namespace AISDataHandler
{
    public partial class frmAISTools : frmGradient
    {
        private void btnClean_Click(object sender, EventArgs e)
        {
        }
    }
}

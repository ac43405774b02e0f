using System;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;

namespace AISDataHandler
{
    /// <summary>
    /// The toolbar button: opens the one tools window, modeless and owned by the host's main window.
    /// </summary>
    public class AISToolsButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        #region Private variables
        private static frmAISTools s_pTools;
        #endregion

        public AISToolsButton()
        {
            ArcMap.Application = (IApplication)Hook;
        }

        protected override void OnClick()
        {
            if (s_pTools == null || s_pTools.IsDisposed)
            {
                s_pTools = new frmAISTools();
            }
            if (!s_pTools.Visible)
            {
                s_pTools.Show(Control.FromHandle(new IntPtr(ArcMap.Application.hWnd)));
            }
            s_pTools.Activate();
        }
    }
}

// Stands in for the SandDock tabbed containers: a plain tab control and its tab pages.
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>
    /// The tabbed container: TabPages, SelectedIndex and SelectedIndexChanged as a Windows Forms tab control.
    /// </summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
    }

    /// <summary>
    /// A page of the container, with its Text and its child Controls.
    /// </summary>
    public class TabPage : System.Windows.Forms.TabPage
    {
    }
}

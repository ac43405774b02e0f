using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// An add-in dockable window: the host docks the child window it creates.
    /// </summary>
    public abstract class DockableWindow : IDisposable
    {
        private object _hook;
        private IntPtr _hWndChild;

        protected DockableWindow()
        {
            if (AddInEntryPointManager.AddInHookStack.Count > 0)
            {
                _hook = AddInEntryPointManager.AddInHookStack.Peek();
            }
        }

        /// <summary>
        /// The child window is created on the first request and kept.
        /// </summary>
        internal int InternalGetChildWnd()
        {
            if (_hWndChild == IntPtr.Zero)
            {
                _hWndChild = OnCreateChild();
            }
            return _hWndChild.ToInt32();
        }

        /// <summary>
        /// Returns the handle of the window to dock.
        /// </summary>
        protected virtual IntPtr OnCreateChild()
        {
            return IntPtr.Zero;
        }

        protected object Hook
        {
            get { return _hook; }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

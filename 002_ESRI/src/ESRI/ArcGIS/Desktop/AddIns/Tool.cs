using System;
using WinForms = System.Windows.Forms;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// An add-in tool: the host activates it and passes it the map's mouse and key events.
    /// </summary>
    public abstract class Tool : IDisposable
    {
        #region Event arguments
        /// <summary>
        /// A mouse event in the host's terms: buttons 1 left, 2 right, 4 middle (the WinForms values >> 20); shift 1 Shift, 2 Ctrl, 4 Alt.
        /// </summary>
        public class MouseEventArgs : EventArgs
        {
            public WinForms.MouseButtons Button { get; internal set; }
            public int Shift { get; internal set; }
            public int X { get; internal set; }
            public int Y { get; internal set; }
        }

        public class KeyEventArgs : EventArgs
        {
            public WinForms.Keys KeyCode { get; internal set; }
            public int Shift { get; internal set; }
        }
        #endregion

        private object _hook;

        protected Tool()
        {
            // The hook on top of the entry-point stack during construction, as for Button.
            if (AddInEntryPointManager.AddInHookStack.Count > 0)
            {
                _hook = AddInEntryPointManager.AddInHookStack.Peek();
            }
        }

        #region Internal dispatch
        /// <summary>
        /// eventType 0 is down, 1 up and 2 move.
        /// </summary>
        internal void InternalMouseEvent(int eventType, int button, int shift, int x, int y)
        {
            MouseEventArgs pArgs = new MouseEventArgs();
            pArgs.Button = (WinForms.MouseButtons)((button & 7) << 20);
            pArgs.Shift = shift;
            pArgs.X = x;
            pArgs.Y = y;
            if (eventType == 0)
                OnMouseDown(pArgs);
            else if (eventType == 1)
                OnMouseUp(pArgs);
            else
                OnMouseMove(pArgs);
        }

        internal void InternalKeyEvent(bool bDown, int keyCode, int shift)
        {
            KeyEventArgs pArgs = new KeyEventArgs();
            pArgs.KeyCode = (WinForms.Keys)keyCode;
            pArgs.Shift = shift;
            if (bDown)
                OnKeyDown(pArgs);
            else
                OnKeyUp(pArgs);
        }
        #endregion

        #region Overridable Functions
        protected internal virtual void OnActivate() { }

        /// <summary>
        /// Returns whether the tool may be deactivated.
        /// </summary>
        protected internal virtual bool OnDeactivate() { return true; }

        protected virtual void OnMouseDown(MouseEventArgs arg) { }

        protected virtual void OnMouseUp(MouseEventArgs arg) { }

        protected virtual void OnMouseMove(MouseEventArgs arg) { }

        protected virtual void OnKeyDown(KeyEventArgs arg) { }

        protected virtual void OnKeyUp(KeyEventArgs arg) { }

        protected internal virtual void OnDoubleClick() { }

        protected internal virtual void OnRefresh(int hDC) { }

        /// <summary>
        /// Returns true when the tool showed its own menu, so the host shows none.
        /// </summary>
        protected internal virtual bool OnContextMenu(int x, int y) { return false; }
        #endregion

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

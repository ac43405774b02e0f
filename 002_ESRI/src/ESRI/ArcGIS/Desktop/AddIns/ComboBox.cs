using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// An add-in combo box: the host passes it enter, selection, edit and focus events.
    /// </summary>
    public abstract class ComboBox : IDisposable
    {
        private object _hook;

        protected ComboBox()
        {
            if (AddInEntryPointManager.AddInHookStack.Count > 0)
            {
                _hook = AddInEntryPointManager.AddInHookStack.Peek();
            }
        }

        #region Overridable Functions
        /// <summary>
        /// The user pressed Enter in the edit box.
        /// </summary>
        protected internal virtual void OnEnter() { }

        /// <summary>
        /// cookie identifies the item the host selected.
        /// </summary>
        protected internal virtual void OnSelChange(int cookie) { }

        protected internal virtual void OnEditChange(string editString) { }

        protected internal virtual void OnFocus(bool focus) { }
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

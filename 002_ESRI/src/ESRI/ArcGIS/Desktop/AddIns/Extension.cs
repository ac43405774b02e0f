using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// Values match the host's extension states.
    /// </summary>
    public enum ExtensionState
    {
        Enabled = 1,
        Disabled = 2,
        Unavailable = 4
    }

    /// <summary>
    /// An add-in extension: started with the host's hook, asked and told its state, shut down on
    /// release.
    /// </summary>
    public abstract class Extension : IDisposable
    {
        private object _hook;
        private ExtensionState _state = ExtensionState.Enabled;

        internal void SetHook(object hook)
        {
            _hook = hook;
        }

        #region Overridable Functions
        protected internal virtual void OnStartup() { }

        protected internal virtual void OnShutdown() { }

        protected internal virtual ExtensionState OnGetState()
        {
            return _state;
        }

        /// <summary>
        /// Returns false to refuse the new state.
        /// </summary>
        protected internal virtual bool OnSetState(ExtensionState state)
        {
            _state = state;
            return true;
        }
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

/*
 * Base for add-in buttons that holds enabled, checked and hook state, letting subclasses refresh
 * that state in OnUpdate just before the host reads it.
 */
using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
  public abstract class Button : IDisposable
  {
    private bool _enabled;
    private bool _checked;
    private object _hook;

    /// <summary>
    /// OnUpdate runs before each read, so a subclass can set Enabled or Checked right when it is
    /// queried.
    /// </summary>
    internal bool InternalGetEnabled()
    {
      OnUpdate();
      return _enabled;
    }

    internal bool InternalGetChecked()
    {
      OnUpdate();
      return _checked;
    }

    protected Button()
    {
      _hook = null;
      _enabled = true;
      _checked = false;
      // Takes the hook on top of AddInEntryPointManager.AddInHookStack without popping it; with an
      // empty stack, Hook stays null.
      if (AddInEntryPointManager.AddInHookStack.Count > 0)
      {
        _hook = AddInEntryPointManager.AddInHookStack.Peek();
      }
    }

    protected internal virtual void OnClick()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }

    protected bool Checked
    {
      get { return _checked; }
      set { _checked = value; }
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

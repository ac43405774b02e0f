/*
 * Bridges native wrapper objects for dockable windows, extensions and multi-item menus to managed
 * add-in objects. Each native object stores GCHandles at fixed byte offsets. SlotTarget and
 * SetSlotTarget read and rewrite the target behind such a handle, and AllocEmptyHandle creates one
 * with no target. Load routines take a loader from one slot and store the created add-in in
 * another; for windows and extensions they also store an AddInDispatch wrapper in a third slot.
 * Release routines dispose these objects and clear the slots. Getters check the out pointer, then
 * copy fixed fields or query the managed object, and report HRESULT-style ints.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;

internal unsafe partial class Module1
{
  /// <summary>
  /// HResultPointer reports a null out pointer, HResultFail reports a failed load or rejected
  /// state, and HResultNotImpl comes from GetSizeMax.
  /// </summary>
  private const int HResultPointer = -2147467261;
  private const int HResultFail = -2147467259;
  private const int HResultNotImpl = -2147467263;

  /// <summary>
  /// Each slot stores a GCHandle as a 32-bit value; this rebuilds the handle and returns its
  /// target, which may be null.
  /// </summary>
  private static object SlotTarget(void* slot)
  {
    return GCHandle.FromIntPtr(new IntPtr(*(int*)slot)).Target;
  }

  /// <summary>
  /// Rewrites the target of the existing handle instead of allocating a new one, so the slot must
  /// already hold a handle, such as one made by AllocEmptyHandle.
  /// </summary>
  private static void SetSlotTarget(void* slot, object value)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
    handle.Target = value;
  }

  internal static int ComboBoxOnEnter(CCWComboBox* pThis)
  {
    // The combo box handle sits 12 bytes before pThis; a null target means the call does nothing
    // but still reports success.
    ComboBox comboBox = (ComboBox)SlotTarget((byte*)pThis - 12);
    if (comboBox != null)
    {
      comboBox.OnEnter();
    }
    return 0;
  }

  internal static bool IsFlagSet(ComboBoxData* pThis)
  {
    // Any nonzero byte at offset 264 counts as set.
    return *((byte*)pThis + 264) != 0;
  }

  [DebuggerStepThrough]
  internal static ComboBoxHandle* AllocEmptyHandle(ComboBoxHandle* pThis)
  {
    // Allocates a handle with no target, so that later SetSlotTarget calls have a handle to
    // update; it is stored as 32 bits and is not freed here.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *(int*)pThis = handle.ToInt32();
    return pThis;
  }

  /// <summary>
  /// Loads the window through the loader at offset 200 and stores it at 196. If a window was
  /// produced, it also stores a dispatch wrapper at 204. Any exception becomes HResultFail, while a
  /// null result still returns 0 with no wrapper stored.
  /// </summary>
  internal static int LoadDockableWindow(CCWDockableWindow* pThis, IDispatch* hook)
  {
    try
    {
      IntPtr hookPtr = new IntPtr(hook);
      DockableHandle* window = (DockableHandle*)((byte*)pThis + 196);
      SetWindowTarget(window, GetRefImplType((LoaderHandle*)((byte*)pThis + 200)).Load<DockableWindow>(hookPtr));
      if (GetDockableWindowTarget(window) != null)
      {
        SetDispatchTarget((DispatchHandle*)((byte*)pThis + 204), new AddInDispatch(GetDockableWindowTarget(window)));
      }
    }
    catch (Exception)
    {
      return HResultFail;
    }
    return 0;
  }

  internal static int ReleaseDockableWindow(CCWDockableWindow* pThis)
  {
    // Disposal happens only when a window was loaded, but all three slots are cleared afterwards
    // in every case; this drops the managed references while keeping the handles themselves.
    if (SlotTarget((byte*)pThis + 196) != null)
    {
      IDisposable window = SlotTarget((byte*)pThis + 196) as IDisposable;
      if (window != null)
      {
        window.Dispose();
      }
      IDisposable dispatch = SlotTarget((byte*)pThis + 204) as IDisposable;
      if (dispatch != null)
      {
        dispatch.Dispose();
      }
    }
    SetSlotTarget((byte*)pThis + 204, null);
    SetSlotTarget((byte*)pThis + 200, null);
    SetSlotTarget((byte*)pThis + 196, null);
    return 0;
  }

  internal static int GetDockableWindowHwnd(CCWDockableWindow* pThis, uint* hWnd)
  {
    if (hWnd == null)
    {
      return HResultPointer;
    }
    DockableWindow window = (DockableWindow)SlotTarget((byte*)pThis + 196);
    // Without a loaded window, *hWnd is left unchanged, yet 0 is still returned.
    if (window != null)
    {
      *(int*)hWnd = window.InternalGetChildWnd();
    }
    return 0;
  }

  internal static int GetDockableWindowName(CCWDockableWindow* pThis, char** name)
  {
    if (name == null)
    {
      return HResultPointer;
    }
    *name = SysAllocString(GetWideText((std.FwText*)((byte*)pThis + 72)));
    return 0;
  }

  internal static int GetDockableWindowCaption(CCWDockableWindow* pThis, char** caption)
  {
    if (caption == null)
    {
      return HResultPointer;
    }
    *caption = SysAllocString(GetWideText((std.FwText*)((byte*)pThis + 44)));
    return 0;
  }

  internal static int GetDockableWindowHeight(CCWDockableWindow* pThis, int* height)
  {
    if (height == null)
    {
      return HResultPointer;
    }
    *height = *(int*)((byte*)pThis + 96);
    return 0;
  }

  internal static int GetDockableWindowWidth(CCWDockableWindow* pThis, int* width)
  {
    if (width == null)
    {
      return HResultPointer;
    }
    *width = *(int*)((byte*)pThis + 100);
    return 0;
  }

  internal static int GetDockableWindowFlags(CCWDockableWindow* pThis, esriDockFlags* dockFlags)
  {
    if (dockFlags == null)
    {
      return HResultPointer;
    }
    // The dock helpers take the object start, 4 bytes before pThis. The state parsed from the text
    // at offset 104 is OR'ed with the position parsed from the text at offset 132.
    CCWDockableWindow* window = (CCWDockableWindow*)((byte*)pThis - 4);
    esriDockFlags position = GetDockPosition(window, GetWideText((std.FwText*)((byte*)pThis + 132)));
    *dockFlags = GetDockState(window, GetWideText((std.FwText*)((byte*)pThis + 104))) | position;
    return 0;
  }

  internal static int GetDockableWindowBitmap(CCWDockableWindow* pThis, uint* bitmap)
  {
    if (bitmap == null)
    {
      return HResultPointer;
    }
    *bitmap = *(uint*)((byte*)pThis + 184);
    return 0;
  }

  [DebuggerStepThrough]
  internal static DockableHandle* SetWindowTarget(DockableHandle* pThis, DockableWindow target)
  {
    SetSlotTarget(pThis, target);
    return pThis;
  }

  internal static DockableWindow GetWindowTarget(DockableHandle* pThis)
  {
    return (DockableWindow)SlotTarget(pThis);
  }

  [DebuggerStepThrough]
  internal static DispatchHandle* SetDispatchTarget(DispatchHandle* pThis, AddInDispatch target)
  {
    SetSlotTarget(pThis, target);
    return pThis;
  }

  internal static int GetExtensionName(CCWExtension* pThis, char** pName)
  {
    if (pName == null)
    {
      return HResultPointer;
    }
    *pName = SysAllocString(GetWideText((std.FwText*)((byte*)pThis + 44)));
    return 0;
  }

  internal static bool LoadExtension(CCWExtension* pThis)
  {
    return LoadExtension(pThis, null);
  }

  /// <summary>
  /// Loads the extension lazily: only when slot 132 is empty does it ask the loader at 136, store
  /// the result, and wrap it in an AddInDispatch at 140. Exceptions give false. The return value
  /// tells whether an extension is now present, so a null load result yields false and a later call
  /// tries again.
  /// </summary>
  internal static bool LoadExtension(CCWExtension* pThis, object hook)
  {
    ExtensionHandle* extension = (ExtensionHandle*)((byte*)pThis + 132);
    if (SlotTarget(extension) == null)
    {
      try
      {
        SetExtensionTarget(extension, GetRefImplType((LoaderHandle*)((byte*)pThis + 136)).Load<Extension>(hook));
        if (GetExtensionTarget(extension) != null)
        {
          SetDispatchTarget((DispatchHandle*)((byte*)pThis + 140), new AddInDispatch(GetExtensionTarget(extension)));
        }
      }
      catch (Exception)
      {
        return false;
      }
    }
    return SlotTarget((byte*)pThis + 132) != null;
  }

  internal static int InitializeExtension(CCWExtension* pThis, tagVARIANT* initializationData)
  {
    // The initialization VARIANT becomes the hook object. If the extension was already loaded with
    // a null hook, loading is skipped here, but SetHook still passes this hook, and OnStartup runs
    // after it.
    object hook = Marshal.GetObjectForNativeVariant(new IntPtr(initializationData));
    if (!LoadExtension(pThis, hook))
    {
      return HResultFail;
    }
    Extension extension = (Extension)SlotTarget((byte*)pThis + 132);
    extension.SetHook(hook);
    extension.OnStartup();
    return 0;
  }

  internal static int ReleaseExtension(CCWExtension* pThis)
  {
    if (SlotTarget((byte*)pThis + 132) != null)
    {
      ((Extension)SlotTarget((byte*)pThis + 132)).OnShutdown();
      IDisposable extension = SlotTarget((byte*)pThis + 132) as IDisposable;
      if (extension != null)
      {
        extension.Dispose();
      }
      IDisposable dispatch = SlotTarget((byte*)pThis + 140) as IDisposable;
      if (dispatch != null)
      {
        dispatch.Dispose();
      }
    }
    SetSlotTarget((byte*)pThis + 140, null);
    SetSlotTarget((byte*)pThis + 132, null);
    SetSlotTarget((byte*)pThis + 136, null);
    return 0;
  }

  internal static int GetExtensionTitle(CCWExtension* pThis, char** pName)
  {
    if (pName == null)
    {
      return HResultPointer;
    }
    *pName = SysAllocString(GetWideText((std.FwText*)((byte*)pThis + 96)));
    return 0;
  }

  internal static int GetExtensionDescription(CCWExtension* pThis, char** pDesc)
  {
    if (pDesc == null)
    {
      return HResultPointer;
    }
    *pDesc = SysAllocString(GetWideText((std.FwText*)((byte*)pThis + 68)));
    return 0;
  }

  internal static int GetExtensionState(CCWExtension* pThis, esriExtensionState* pState)
  {
    if (pState == null)
    {
      return HResultPointer;
    }
    // This entry point receives a pointer 4 bytes into the object, so pThis - 4 is the object
    // start. That start's slot at offset 132 is the same memory as pThis + 128, which is read
    // below.
    if (!LoadExtension((CCWExtension*)((byte*)pThis - 4), null))
    {
      return HResultFail;
    }
    Extension extension = (Extension)SlotTarget((byte*)pThis + 128);
    *pState = (esriExtensionState)extension.OnGetState();
    return 0;
  }

  internal static int SetExtensionState(CCWExtension* pThis, esriExtensionState state)
  {
    if (!LoadExtension((CCWExtension*)((byte*)pThis - 4), null))
    {
      return HResultFail;
    }
    // Known states pass through unchanged; any other value becomes esriESDisabled before reaching
    // OnSetState, whose false result maps to HResultFail.
    switch (state)
    {
      case esriExtensionState.esriESEnabled:
      case esriExtensionState.esriESDisabled:
      case esriExtensionState.esriESUnavailable:
        break;
      default:
        state = esriExtensionState.esriESDisabled;
        break;
    }
    Extension extension = (Extension)SlotTarget((byte*)pThis + 128);
    return extension.OnSetState((ExtensionState)state) ? 0 : HResultFail;
  }

  /// <summary>
  /// Nothing to reset; the call always succeeds.
  /// </summary>
  internal static int Reset(CCWExtension* pThis)
  {
    return 0;
  }

  /// <summary>
  /// The size is reported as 0 while the result signals that the call is not implemented.
  /// </summary>
  internal static int GetSizeMax(CCWExtension* pThis, _ULARGE_INTEGER* pcbSize)
  {
    *(long*)pcbSize = 0L;
    return HResultNotImpl;
  }

  [DebuggerStepThrough]
  internal static ExtensionHandle* SetExtensionTarget(ExtensionHandle* pThis, Extension target)
  {
    SetSlotTarget(pThis, target);
    return pThis;
  }

  /// <summary>
  /// Only a null value of 0 is supported; any other nullValue passes HResultPointer to
  /// _com_issue_error. The result tests whether the 32-bit value at p is zero.
  /// </summary>
  internal static bool IsZeroValue(int nullValue, NativeInt* p)
  {
    if (nullValue != 0)
    {
      _com_issue_error(HResultPointer);
    }
    return *(int*)p == 0;
  }

  /// <summary>
  /// Same test as above, with the arguments in the reverse order.
  /// </summary>
  internal static bool IsZeroValue(NativeInt* pThis, int nullValue)
  {
    if (nullValue != 0)
    {
      _com_issue_error(HResultPointer);
    }
    return *(int*)pThis == 0;
  }

  internal static int GetItemCount(CCWMultiItem* pThis, IDispatch* pHook, int* pItemCount)
  {
    if (pItemCount == null)
    {
      return HResultPointer;
    }
    *pItemCount = 0;
    // A load is tried only when no item is stored and the loader in slot 200 reports
    // IsLoadAttempted as false; exceptions from Load become HResultFail.
    if (SlotTarget((byte*)pThis + 196) == null && !((RefImplType)SlotTarget((byte*)pThis + 200)).IsLoadAttempted)
    {
      try
      {
        IntPtr hookPtr = new IntPtr(pHook);
        SetMultiItemTarget((MultiItemHandle*)((byte*)pThis + 196), GetRefImplType((LoaderHandle*)((byte*)pThis + 200)).Load<MultiItem>(hookPtr));
      }
      catch (Exception)
      {
        return HResultFail;
      }
    }
    MultiItem item = (MultiItem)SlotTarget((byte*)pThis + 196);
    if (item != null)
    {
      *pItemCount = item.InternalOnPopup();
    }
    return 0;
  }

  internal static int HandleItemClick(CCWMultiItem* pThis, int index)
  {
    ((MultiItem)SlotTarget((byte*)pThis + 196)).InternalOnItemClick(index);
    return 0;
  }

  internal static int GetItemBitmap(CCWMultiItem* pThis, int index, uint* pBitmap)
  {
    if (pBitmap == null)
    {
      return HResultPointer;
    }
    MultiItem item = (MultiItem)SlotTarget((byte*)pThis + 196);
    *(int*)pBitmap = item.InternalGetItemBitmap(index);
    return 0;
  }

  internal static int GetItemChecked(CCWMultiItem* pThis, int index, short* pChecked)
  {
    if (pChecked == null)
    {
      return HResultPointer;
    }
    MultiItem item = (MultiItem)SlotTarget((byte*)pThis + 196);
    *pChecked = (short)(item.InternalGetItemChecked(index) ? -1 : 0);
    return 0;
  }

  internal static int GetItemEnabled(CCWMultiItem* pThis, int index, short* pEnabled)
  {
    if (pEnabled == null)
    {
      return HResultPointer;
    }
    MultiItem item = (MultiItem)SlotTarget((byte*)pThis + 196);
    *pEnabled = (short)(item.InternalGetItemEnabled(index) ? -1 : 0);
    return 0;
  }

  internal static int GetItemBeginGroup(CCWMultiItem* pThis, int index, short* pBeginGroup)
  {
    if (pBeginGroup == null)
    {
      return HResultPointer;
    }
    MultiItem item = (MultiItem)SlotTarget((byte*)pThis + 196);
    *pBeginGroup = (short)(item.InternalGetItemSeparator(index) ? -1 : 0);
    return 0;
  }

  internal static MultiItem GetMultiItemTarget(MultiItemHandle* pThis)
  {
    return (MultiItem)SlotTarget(pThis);
  }
}

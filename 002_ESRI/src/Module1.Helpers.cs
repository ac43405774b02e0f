/*
 * Lets managed add-in code work with native host data that it sees only as raw pointers. It reads
 * wide-character text at fixed byte offsets, names an item in a trace message when the item fails
 * to load, and turns dock placement words into esriDockFlags. It also hands out element blocks for
 * native vectors from the unmanaged heap. Every block allocator goes through @new, so each block
 * belongs to the caller and must be released with delete. The extern declarations name native
 * routines of the module itself.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;

#pragma warning disable 626

internal unsafe partial class Module1
{
    #region Handles and loaders
    /// <summary>
    /// Returns the same handle it was given once SetSlotTarget has run, so the call can sit inside
    /// an expression. DebuggerStepThrough keeps the debugger from stopping in it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ButtonHandle* SetButtonTarget(ButtonHandle* e, Button val)
    {
        SetSlotTarget(e, val);
        return e;
    }

    /// <summary>
    /// A button, tool or combo box that failed to load is reported with the item's name (offset 8).
    /// </summary>
    internal static void TraceButtonLoadError(ButtonData* e, Exception error)
    {
        // new string(char*) copies characters up to the first null. The exception is passed as a
        // format argument, so the message ends with the exception's ToString text, stack trace
        // included.
        Trace.TraceError("Add-in {0} failed to load: {1}", new string(GetWideText((FwText*)((byte*)e + 8))), error);
    }

    internal static void TraceToolLoadError(ToolData* e, Exception error)
    {
        // Tool data is cast to button data, so it must hold the item name text at the same offset
        // 8; the combo box variant below relies on the same layout.
        TraceButtonLoadError((ButtonData*)e, error);
    }

    internal static void TraceComboBoxLoadError(ComboBoxData* e, Exception error)
    {
        TraceButtonLoadError((ButtonData*)e, error);
    }
    #endregion

    #region Text
    /// <summary>
    /// A text is a native wide string of 28 bytes: characters at 4 (inline while the capacity at 24
    /// is below 8, else a pointer to them), length at 20.
    /// </summary>
    internal static char* GetWideText(FwText* e)
    {
        byte* pText = (byte*)e;
        // With a capacity of 7, up to seven characters plus the null fit in the 16 inline bytes
        // from offset 4, so that address is returned. With a capacity of 15, the int at offset 4
        // is taken as the address of the characters. The address is read as a 32-bit int, which
        // matches the 28-byte layout of a 32-bit process only.
        return *(int*)(pText + 24) < 8 ? (char*)(pText + 4) : (char*)*(int*)(pText + 4);
    }

    internal static char* GetTextCStr(FwText* e)
    {
        return GetWideText(e);
    }

    /// <summary>
    /// The dock state of a dockable window from its placement text.
    /// </summary>
    internal static esriDockFlags GetDockState(CCWDockableWindow* e, char* state)
    {
        // Matching ignores case, so "Hidden" gives esriDockHide, and any other word, empty text
        // included, shows the window.
        switch (new string(state).ToLowerInvariant())
        {
            case "hidden":
                return esriDockFlags.esriDockHide;
            case "unpinned":
                return esriDockFlags.esriDockUnPinned;
            default:
                return esriDockFlags.esriDockShow;
        }
    }

    /// <summary>
    /// The dock position of a dockable window from its placement text; none for an unknown text.
    /// </summary>
    internal static esriDockFlags GetDockPosition(CCWDockableWindow* e, char* position)
    {
        // Case is ignored here as well. "group" maps to tabbed docking, and an unknown word gives
        // 0, which is none of the position flags listed.
        switch (new string(position).ToLowerInvariant())
        {
            case "left":
                return esriDockFlags.esriDockLeft;
            case "right":
                return esriDockFlags.esriDockRight;
            case "top":
                return esriDockFlags.esriDockTop;
            case "bottom":
                return esriDockFlags.esriDockBottom;
            case "float":
                return esriDockFlags.esriDockFloat;
            case "group":
                return esriDockFlags.esriDockTabbed;
            default:
                return 0;
        }
    }
    #endregion

    #region Memory
    internal static void* @new(uint size)
    {
        // Memory from AllocHGlobal is not initialised, and it comes back as a raw pointer that
        // only delete should free.
        return Marshal.AllocHGlobal((int)size).ToPointer();
    }

    internal static void delete(void* p)
    {
        Marshal.FreeHGlobal(new IntPtr(p));
    }

    internal static int DeleteObject(IntPtr hObject)
    {
        return DeleteObject(hObject.ToPointer());
    }

    internal static _GUID* AllocateGuidBlock(std.GuidAllocator* allocator, uint count)
    {
        // Each GUID takes sixteen bytes, so a request for 3 gives 48 bytes; the allocator argument
        // plays no part in the size.
        return (_GUID*)@new(count * 16);
    }

    internal static ItemList.GuidEntry* AllocateItemEntryBlock(std.ItemEntryAllocator* allocator, uint count)
    {
        // Each entry takes 24 bytes, so 10 entries need 240 bytes; the sub-item variant below uses
        // the same entry size.
        return (ItemList.GuidEntry*)@new(count * 24);
    }

    internal static SubItemList.GuidEntry* AllocateSubItemEntryBlock(std.SubItemEntryAllocator* allocator, uint count)
    {
        return (SubItemList.GuidEntry*)@new(count * 24);
    }

    internal static DADFCore.CXMLNode* AllocateNodes(NodeAllocator* allocator, uint count)
    {
        // Each XML node takes 16 bytes, so 4 nodes get a 64-byte block.
        return (DADFCore.CXMLNode*)@new(count * 16);
    }

    internal static void ThrowVectorLengthError()
    {
        // Every vector-too-long helper ends here, so they all throw the same
        // InvalidOperationException with one message.
        throw new InvalidOperationException("vector<T> too long");
    }

    internal static void ThrowGuidVectorTooLong()
    {
        ThrowVectorLengthError();
    }

    internal static void ThrowItemEntryVectorTooLong()
    {
        ThrowVectorLengthError();
    }

    internal static void ThrowSubItemEntryVectorTooLong()
    {
        ThrowVectorLengthError();
    }
    #endregion

    #region Module natives
    /// <summary>
    /// The module's own natives: interface queries, wrapper destructors and the buffer copy.
    /// </summary>
    internal static extern int QueryComItemPointer(ComItemPointer* e, IUnknown* p);
    internal static extern int QueryComItemSlot(ComItemSlot* e, IUnknown* p);
    internal static extern int QueryCommandItemPointer(CommandItemPointer* e, IUnknown* p);
    internal static extern int AtlInternalQueryInterface(void* pThis, ATL._ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject);
    internal static extern int QueryComboBoxHook(ComboBoxHookPointer* e, IUnknown* unknown);
    internal static extern int CreateApplicationAdminInstance(ApplicationAdminPointer* e, _GUID* clsid, IUnknown* pOuter, uint dwClsContext);
    internal static extern void CopyNativeBuffer(std.NativeBuffer* pThis, std.NativeBuffer* other);
    internal static extern void DestroyButtonCcw(CCWButton* e);
    internal static extern void DestroyToolCcw(CCWTool* e);
    internal static extern void DestroyComboBoxCcw(CCWComboBox* e);
    internal static extern void DestroyDockableWindowCcw(CCWDockableWindow* e);
    internal static extern void DestroyExtensionCcw(CCWExtension* e);
    internal static extern void DestroyMultiItemCcw(CCWMultiItem* e);
    internal static extern void DestroyToolPaletteCcw(CCWToolPalette* e);
    internal static extern void DestroyToolbarCcw(CCWToolbar* e);
    internal static extern void DestroyMenuCcw(CCWMenu* e);
    #endregion
}

/*
 * Connects unmanaged COM-facing structures to managed add-in objects and answers property queries
 * from raw fields at fixed offsets. Managed objects are reached through GCHandle values stored as
 * 32-bit ints in memory slots: helpers allocate, retarget, read, copy and free those handles. The
 * TryLoad methods lazily create a Button, Tool or ComboBox through a loader handle and cache it in
 * the target slot, where getters such as GetButtonChecked read it. COM getters check their out
 * pointer, return HResultPointer when it is null and 0 on success, and string getters hand back
 * freshly allocated BSTRs. Pointers and handles are read and written through int casts, so the
 * offsets assume 4-byte pointers.
 */
using ESRI.ArcGIS.Desktop.AddIns;

#pragma warning disable 1591


internal partial class Module1
{
    /// <summary>
    /// Retargets the GCHandle already stored in the slot to val and returns the same slot. The slot
    /// must already hold an allocated handle, because converting a zero IntPtr to a GCHandle throws
    /// InvalidOperationException.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NullHandle* SetToolTarget(NullHandle* e, Tool val)
    {
        // The slot stores the handle's IntPtr value as an int; rebuilding the IntPtr and casting
        // it recovers the same GCHandle without allocating a new one.
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        handle.Target = val;
        return e;
    }

    /// <summary>
    /// Returns the object the stored handle points at, or null when the handle has no target; a
    /// target that is not a Tool makes the cast throw InvalidCastException.
    /// </summary>
    internal static unsafe Tool GetToolTarget(NullHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        return (Tool) handle.Target;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot so later checks see it as empty; a second call on
    /// the zeroed slot would throw when casting zero to a GCHandle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeComboBoxHandle(ComboBoxHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        handle.Free();
        *(int*) e = 0;
    }

    /// <summary>
    /// Same retargeting as SetToolTarget, for a combo box handle; the slot must already contain an
    /// allocated handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ComboBoxHandle* SetComboBoxTarget(ComboBoxHandle* e, ComboBox val)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        handle.Target = val;
        return e;
    }

    /// <summary>
    /// Reads the combo box back through the stored handle; null when no combo box has been set or
    /// loaded.
    /// </summary>
    internal static unsafe ComboBox GetComboBoxTarget(ComboBoxHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        return (ComboBox) handle.Target;
    }

    /// <summary>
    /// Zeroes the slot before querying so the slot is null if the query fails. One specific
    /// negative HRESULT is accepted and simply leaves the slot empty; any other failure code goes
    /// to _com_issue_error, and success codes, which are non-negative, pass through.
    /// </summary>
    internal static unsafe ComItemPointer* InitComItemPointer(ComItemPointer* e, IUnknown* p)
    {
        *(int*) e = 0;
        int hr = QueryComItemPointer(e, p);
        // Negative HRESULTs mean failure; the single exempt code lets a missing interface produce
        // an empty slot rather than an error.
        if ((hr < 0) && (hr != -2147467262))
            _com_issue_error(hr);
        return e;
    }

    /// <summary>
    /// Same zero-then-query pattern as InitComItemPointer, using QueryComItemSlot.
    /// </summary>
    internal static unsafe ComItemSlot* InitComItemSlot(ComItemSlot* e, IUnknown* p)
    {
        *(int*) e = 0;
        int hr = QueryComItemSlot(e, p);
        if ((hr < 0) && (hr != -2147467262))
            _com_issue_error(hr);
        return e;
    }

    /// <summary>
    /// Resolves the extension object from its GCHandle slot; null when the handle's target is
    /// empty.
    /// </summary>
    internal static unsafe Extension GetExtensionTarget(ExtensionHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        return (Extension) handle.Target;
    }

    /// <summary>
    /// Resolves the dockable window object from its GCHandle slot, with the same null and cast
    /// behaviour as the other getters.
    /// </summary>
    internal static unsafe DockableWindow GetDockableWindowTarget(DockableHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        return (DockableWindow) handle.Target;
    }

    /// <summary>
    /// Only writes zero into the slot; it makes no Release call on whatever pointer was there
    /// before.
    /// </summary>
    internal static unsafe CommandItemPointer* ClearCommandItemPointer(CommandItemPointer* e)
    {
        *(int*) e = 0;
        return e;
    }

    internal static unsafe ICommandItem* ToCommandItemPointer(CommandItemPointer* e)
    {
        return (ICommandItem*) *(int*) e;
    }

    /// <summary>
    /// True when the slot holds any non-zero pointer value.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasCommandItemPointer(CommandItemPointer* e)
    {
        return *(int*) e != 0;
    }

    /// <summary>
    /// Empties the document slot by writing zero, returning the slot so calls can be chained.
    /// </summary>
    internal static unsafe DocumentPointer* ClearDocumentPointer(DocumentPointer* e)
    {
        *(int*) e = 0;
        return e;
    }

    /// <summary>
    /// Returns the stored document interface, and for an empty slot raises HResultPointer through
    /// _com_issue_error.
    /// </summary>
    internal static unsafe IDocument* ToDocumentPointer(DocumentPointer* e)
    {
        // Reading the slot as unsigned keeps the zero test and the later cast independent of the
        // sign of the address.
        uint pointer = (uint) *(int*) e;
        if (pointer == 0)
            _com_issue_error(HResultPointer);
        return (IDocument*) pointer;
    }

    /// <summary>
    /// Empties the command bars slot by writing zero and returns it.
    /// </summary>
    internal static unsafe CommandBarsPointer* ClearCommandBarsPointer(CommandBarsPointer* e)
    {
        *(int*) e = 0;
        return e;
    }

    internal static unsafe ICommandBars* ToCommandBarsPointer(CommandBarsPointer* e)
    {
        uint pointer = (uint) *(int*) e;
        if (pointer == 0)
            _com_issue_error(HResultPointer);
        return (ICommandBars*) pointer;
    }

    /// <summary>
    /// Ensures the button behind the data block exists. The block holds the application pointer at
    /// offset 252, the target handle at 256 and the loader handle at 260. When the target is empty
    /// and a loader is present, the loader creates the button and it is stored in the target
    /// handle. Returns whether a target exists afterwards: for example, the first call loads and
    /// returns true, later calls skip loading. Load failures are traced and return false.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryLoadButtonTarget(ButtonData* e)
    {
        // Offset 256 is the GCHandle slot for the created button; it is later retargeted, so it
        // must already hold an allocated handle.
        ButtonData* targetSlot = (ButtonData*) ((int) e + 256);
        global::System.Runtime.InteropServices.GCHandle target = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) targetSlot);
        if (target.Target == null)
        {
            ButtonData* loaderSlot = (ButtonData*) ((int) e + 260);
            global::System.Runtime.InteropServices.GCHandle loader = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) loaderSlot);
            // With no loader object there is nothing to create, so control falls through to the
            // final check, which returns false without tracing.
            if (loader.Target != null)
            {
                try
                {
                    global::System.IntPtr application = new global::System.IntPtr(*(int*) ((int) e + 252));
                    // SetButtonTarget retargets the existing handle rather than allocating one, so
                    // the loaded button lives in the handle already stored at offset 256.
                    SetButtonTarget((ButtonHandle*) targetSlot, GetRefImplType((LoaderHandle*) loaderSlot).Load<Button>(application));
                }
                catch (global::System.Reflection.TargetInvocationException invocationError)
                {
                    // TargetInvocationException is unwrapped so the trace records the exception
                    // the button's own code threw. This catch must come before the general catch
                    // or it would never be reached.
                    TraceButtonLoadError(e, invocationError.InnerException);
                    return false;
                }
                catch (global::System.Exception error)
                {
                    TraceButtonLoadError(e, error);
                    return false;
                }
            }
        }
        // Re-reads the slot after any load, so a loader that returned null still gives false here.
        global::System.Runtime.InteropServices.GCHandle result = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) ((int) e + 256));
        return result.Target != null;
    }

    /// <summary>
    /// Same lazy load as TryLoadButtonTarget with the same offsets (252 application, 256 target,
    /// 260 loader), creating a Tool and tracing failures with TraceToolLoadError.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryLoadToolTarget(ToolData* e)
    {
        ToolData* targetSlot = (ToolData*) ((int) e + 256);
        global::System.Runtime.InteropServices.GCHandle target = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) targetSlot);
        if (target.Target == null)
        {
            ToolData* loaderSlot = (ToolData*) ((int) e + 260);
            global::System.Runtime.InteropServices.GCHandle loader = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) loaderSlot);
            if (loader.Target != null)
            {
                try
                {
                    global::System.IntPtr application = new global::System.IntPtr(*(int*) ((int) e + 252));
                    // The target slot is passed as a NullHandle because SetToolTarget takes that
                    // slot type; it retargets the existing handle.
                    SetToolTarget((NullHandle*) targetSlot, GetRefImplType((LoaderHandle*) loaderSlot).Load<Tool>(application));
                }
                catch (global::System.Reflection.TargetInvocationException invocationError)
                {
                    TraceToolLoadError(e, invocationError.InnerException);
                    return false;
                }
                catch (global::System.Exception error)
                {
                    TraceToolLoadError(e, error);
                    return false;
                }
            }
        }
        global::System.Runtime.InteropServices.GCHandle result = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) ((int) e + 256));
        return result.Target != null;
    }

    /// <summary>
    /// Same lazy load as TryLoadButtonTarget with the same offsets, creating a ComboBox and tracing
    /// failures with TraceComboBoxLoadError.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryLoadComboBoxTarget(ComboBoxData* e)
    {
        ComboBoxData* targetSlot = (ComboBoxData*) ((int) e + 256);
        global::System.Runtime.InteropServices.GCHandle target = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) targetSlot);
        if (target.Target == null)
        {
            ComboBoxData* loaderSlot = (ComboBoxData*) ((int) e + 260);
            global::System.Runtime.InteropServices.GCHandle loader = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) loaderSlot);
            if (loader.Target != null)
            {
                try
                {
                    global::System.IntPtr application = new global::System.IntPtr(*(int*) ((int) e + 252));
                    SetComboBoxTarget((ComboBoxHandle*) targetSlot, GetRefImplType((LoaderHandle*) loaderSlot).Load<ComboBox>(application));
                }
                catch (global::System.Reflection.TargetInvocationException invocationError)
                {
                    TraceComboBoxLoadError(e, invocationError.InnerException);
                    return false;
                }
                catch (global::System.Exception error)
                {
                    TraceComboBoxLoadError(e, error);
                    return false;
                }
            }
        }
        global::System.Runtime.InteropServices.GCHandle result = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) ((int) e + 256));
        return result.Target != null;
    }

    /// <summary>
    /// Zero-then-query pattern for the command item slot; the one exempt failure code leaves the
    /// slot null, and other failures are raised.
    /// </summary>
    internal static unsafe CommandItemPointer* InitCommandItemHresult(CommandItemPointer* e, IUnknown* p)
    {
        *(int*) e = 0;
        int hr = QueryCommandItemPointer(e, p);
        if ((hr < 0) && (hr != -2147467262))
            _com_issue_error(hr);
        return e;
    }

    /// <summary>
    /// Reinterprets the slot's own address as the address of an interface pointer, so a callee can
    /// write a pointer directly into the slot as an out parameter.
    /// </summary>
    internal static unsafe IDispatch** ToDispatchPointers(DispatchSlot* e)
    {
        return (IDispatch**) e;
    }

    /// <summary>
    /// Returns the loader object from its GCHandle slot; TryLoad methods call its Load method to
    /// create add-in objects.
    /// </summary>
    internal static unsafe RefImplType GetRefImplType(LoaderHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        return (RefImplType) handle.Target;
    }

    /// <summary>
    /// Returns the stored IUnknown, and raises HResultPointer through _com_issue_error when the
    /// slot is zero.
    /// </summary>
    internal static unsafe IUnknown* ToUnknownPointer(UnknownSlot* e)
    {
        uint pointer = (uint) *(int*) e;
        if (pointer == 0)
            _com_issue_error(HResultPointer);
        return (IUnknown*) pointer;
    }

    /// <summary>
    /// Supports comparing the slot only against a zero value; any other nullValue raises
    /// HResultPointer. Returns true when the slot is non-zero.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsUnknownSet(UnknownSlot* e, int nullValue)
    {
        if (nullValue != 0)
            _com_issue_error(HResultPointer);
        return *(int*) e != 0;
    }

    /// <summary>
    /// Same rule as IsUnknownSet for command slots: nullValue must be zero, and the result is true
    /// when a pointer is stored.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCommandSlotSet(CommandSlot* e, int nullValue)
    {
        if (nullValue != 0)
            _com_issue_error(HResultPointer);
        return *(int*) e != 0;
    }

    /// <summary>
    /// Zeroes the command slot without releasing any pointer it held.
    /// </summary>
    internal static unsafe CommandPointer* ClearCommandPointer(CommandPointer* e)
    {
        *(int*) e = 0;
        return e;
    }

    /// <summary>
    /// Exposes the slot as an out parameter for an ICommand pointer.
    /// </summary>
    internal static unsafe ICommand** ToCommandPointers(CommandPointer* e)
    {
        return (ICommand**) e;
    }

    /// <summary>
    /// Inverse of IsUnknownSet: true when the slot is zero; a non-zero nullValue raises
    /// HResultPointer.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullUnknownSlot(UnknownSlot* e, int nullValue)
    {
        if (nullValue != 0)
            _com_issue_error(HResultPointer);
        return *(int*) e == 0;
    }

    /// <summary>
    /// Inverse of IsCommandSlotSet, with the same requirement that nullValue is zero.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullCommandBarSlot(CommandSlot* e, int nullValue)
    {
        if (nullValue != 0)
            _com_issue_error(HResultPointer);
        return *(int*) e == 0;
    }

    /// <summary>
    /// Allocates a new GCHandle to the same target and stores it in e, so the two slots own
    /// separate handles that must each be freed. Whatever e held before is overwritten without
    /// being freed, and a zero source slot throws on the cast.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ButtonHandle* CopyButtonHandle(ButtonHandle* e, ButtonHandle* val)
    {
        global::System.IntPtr sourceValue = new global::System.IntPtr(*(int*) val);
        global::System.Runtime.InteropServices.GCHandle source = (global::System.Runtime.InteropServices.GCHandle) sourceValue;
        global::System.IntPtr copy = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(source.Target);
        *(int*) e = (int) copy.ToPointer();
        return e;
    }

    /// <summary>
    /// Same copy as CopyButtonHandle, for tool handle slots.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NullHandle* CopyToolHandle(NullHandle* e, NullHandle* val)
    {
        global::System.IntPtr sourceValue = new global::System.IntPtr(*(int*) val);
        global::System.Runtime.InteropServices.GCHandle source = (global::System.Runtime.InteropServices.GCHandle) sourceValue;
        global::System.IntPtr copy = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(source.Target);
        *(int*) e = (int) copy.ToPointer();
        return e;
    }

    /// <summary>
    /// Same copy as CopyButtonHandle, for combo box handle slots.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ComboBoxHandle* CopyComboBoxHandle(ComboBoxHandle* e, ComboBoxHandle* val)
    {
        global::System.IntPtr sourceValue = new global::System.IntPtr(*(int*) val);
        global::System.Runtime.InteropServices.GCHandle source = (global::System.Runtime.InteropServices.GCHandle) sourceValue;
        global::System.IntPtr copy = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(source.Target);
        *(int*) e = (int) copy.ToPointer();
        return e;
    }

    /// <summary>
    /// Exposes the slot as an out parameter for an IUnknown pointer.
    /// </summary>
    internal static unsafe IUnknown** ToUnknownPointers(UnknownSlot* e)
    {
        return (IUnknown**) e;
    }

    /// <summary>
    /// Compares the two 16-byte GUIDs as four 32-bit words at offsets 0, 4, 8 and 12 and returns 1
    /// only when all four match. For example, GUIDs that differ only in their last byte fail the
    /// offset-12 test and give 0.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int e;
        if (((((*(int*) rguid1) == (*(int*) rguid2)) && ((*(int*) ((int) rguid1 + 4)) == (*(int*) ((int) rguid2 + 4)))) && ((*(int*) ((int) rguid1 + 8)) == (*(int*) ((int) rguid2 + 8)))) && ((*(int*) ((int) rguid1 + 12)) == (*(int*) ((int) rguid2 + 12))))
            e = 1;
        else
            e = 0;
        return e;
    }

    /// <summary>
    /// Same four-word comparison as InlineIsEqualGUID, with the last word checked in a nested test;
    /// returns 1 or 0.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int e;
        if ((((*(int*) rguid1) == (*(int*) rguid2)) && ((*(int*) ((int) rguid1 + 4)) == (*(int*) ((int) rguid2 + 4)))) && ((*(int*) ((int) rguid1 + 8)) == (*(int*) ((int) rguid2 + 8))))
        {
            if ((*(int*) ((int) rguid1 + 12)) == (*(int*) ((int) rguid2 + 12)))
                e = 1;
            else
                e = 0;
        }
        else
            e = 0;
        return e;
    }

    /// <summary>
    /// Thin wrapper over IsEqualGUID with the same 1/0 result.
    /// </summary>
    internal static unsafe int GuidsEqual(_GUID* guidOne, _GUID* guidOther)
    {
        return IsEqualGUID(guidOne, guidOther);
    }

    /// <summary>
    /// Lazily creates the 12-byte data block for the string wrapper. A new block has its first
    /// word, the text pointer, set to zero, offset 4 to 0 and offset 8 to 1. Returns the block
    /// address as a char**, so the caller reads or writes the text pointer in its first word. If
    /// allocation returns null, the slot is set to zero and an error is raised.
    /// </summary>
    internal static unsafe char** EnsureBstrData(_bstr_t* e)
    {
        if (*(int*) e == 0)
        {
            _bstr_t.Data_t* h = (_bstr_t.Data_t*) @new(12);
            bool constructed = false;
            _bstr_t.Data_t* data;
            try
            {
                if (h != null)
                {
                    *(int*) ((int) h + 4) = 0;
                    *(int*) ((int) h + 8) = 1;
                    *(int*) h = 0;
                    data = h;
                }
                else
                    data = null;
                constructed = true;
            }
            finally
            {
                // The block is deleted only if the try body exits by exception before the
                // constructed flag is set; a normal completion keeps it.
                if (!constructed)
                    delete((void*) h);
            }
            *(int*) e = (int) data;
            if (data == null)
                _com_issue_error(-2147024882);
        }
        return (char**) *(int*) e;
    }

    /// <summary>
    /// Reads the text pointer from the first word of the data block; an empty block gives length 0
    /// without calling SysStringLen.
    /// </summary>
    internal static unsafe uint BstrLength(_bstr_t.Data_t* e)
    {
        uint text = (uint) *(int*) e;
        uint length;

        if (text != 0)
            length = SysStringLen((char*) text);
        else
            length = 0;
        return length;
    }

    /// <summary>
    /// Placement form: it allocates nothing, ignores size and returns the caller's location.
    /// </summary>
    internal static unsafe void* PlacementAllocate(uint size, void* location)
    {
        return location;
    }

    /// <summary>
    /// Locking is a no-op here.
    /// </summary>
    internal static unsafe void NoOpLock(ATL.CComCriticalSection* e)
    {
        return;
    }

    /// <summary>
    /// Initializes the critical section and returns 0. The exception filter catches only one
    /// specific structured exception code and maps it to a fixed failure HRESULT; any other
    /// exception propagates to the caller.
    /// </summary>
    internal static unsafe int InitCriticalSectionSafe(ATL.CComCriticalSection* e)
    {
        int hr = HResultFail;
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*) e);
            hr = 0;
        }
        catch when (-1073741801 == global::System.Runtime.InteropServices.Marshal.GetExceptionCode())
        {
            hr = -2147024882;
        }
        return hr;
    }

    /// <summary>
    /// The byte at offset 24 records that the section was initialized. It is cleared before
    /// deletion, so a second call does nothing.
    /// </summary>
    internal static unsafe void DeleteSafeCriticalSection(ATL.CComSafeDeleteCriticalSection* e)
    {
        if (*(byte*) ((int) e + 24) != 0)
        {
            *(sbyte*) ((int) e + 24) = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*) e);
        }
    }

    /// <summary>
    /// The initialized flag at offset 24 is set only when initialization succeeded, so
    /// DeleteSafeCriticalSection never deletes a section that was never set up.
    /// </summary>
    internal static unsafe int InitSafeCriticalSection(ATL.CComSafeDeleteCriticalSection* e)
    {
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*) e);
        if (hr >= 0)
            *(sbyte*) ((int) e + 24) = 1;
        return hr;
    }

    /// <summary>
    /// Fake section: reports success without doing anything.
    /// </summary>
    internal static unsafe int InitFakeCriticalSection(ATL.CComFakeCriticalSection* e)
    {
        return 0;
    }

    /// <summary>
    /// Atomic increment that returns the new count, for example 1 -&gt; 2.
    /// </summary>
    internal static unsafe uint IncrementRefCount(int* p)
    {
        return (uint) InterlockedIncrement(p);
    }

    /// <summary>
    /// Atomic decrement that returns the new count; a result of 0 means the last reference is gone.
    /// </summary>
    internal static unsafe uint DecrementRefCount(int* p)
    {
        return (uint) InterlockedDecrement(p);
    }

    /// <summary>
    /// Returns 1 when the GUID's four 32-bit words equal a fixed constant, and 0 otherwise; the
    /// first three words are checked before the fourth.
    /// </summary>
    internal static unsafe int IsUnknownGuid(_GUID* rguid1)
    {
        if ((((*(int*) rguid1) == 0) && ((*(int*) ((int) rguid1 + 4)) == 0)) && ((*(int*) ((int) rguid1 + 8)) == 192))
        {
            if ((*(int*) ((int) rguid1 + 12)) == 1174405120)
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Same flag-guarded deletion as DeleteSafeCriticalSection: the byte at offset 24 is cleared
    /// and the section deleted only if it was set.
    /// </summary>
    internal static unsafe void DeleteAutoCriticalSection(ATL.CComAutoDeleteCriticalSection* e)
    {
        ATL.CComAutoDeleteCriticalSection* h = (ATL.CComAutoDeleteCriticalSection*) ((int) e + 24);
        if (*(byte*) h != 0)
        {
            *(sbyte*) h = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*) e);
        }
    }

    /// <summary>
    /// Identity conversion to IUnknown.
    /// </summary>
    internal static unsafe IUnknown* AsUnknown(IUnknown* p)
    {
        return p;
    }

    /// <summary>
    /// Zeroes the first word of the object root and returns it.
    /// </summary>
    internal static unsafe ATL.CComObjectRootBase* InitObjectRoot(ATL.CComObjectRootBase* e)
    {
        *(int*) e = 0;
        return e;
    }

    /// <summary>
    /// Final-construct hook; it does nothing.
    /// </summary>
    internal static unsafe void FinalizeObjectRoot(ATL.CComObjectRootBase* e)
    {
        return;
    }

    /// <summary>
    /// Lock hook; it reports success without locking.
    /// </summary>
    internal static unsafe int LockObjectRoot(ATL.CComObjectRootBase* e)
    {
        return 0;
    }

    /// <summary>
    /// Unlock hook; it reports success.
    /// </summary>
    internal static unsafe int UnlockObjectRoot(ATL.CComObjectRootBase* e)
    {
        return 0;
    }

    /// <summary>
    /// Termination hook; it does nothing.
    /// </summary>
    internal static unsafe void TerminateObjectRoot(ATL.CComObjectRootBase* e)
    {
        return;
    }

    /// <summary>
    /// Resolves iid against the entry table through AtlInternalQueryInterface and returns its
    /// HRESULT.
    /// </summary>
    internal static unsafe int QueryInterfaceEntries(void* pThis, ATL._ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject)
    {
        return AtlInternalQueryInterface(pThis, pEntries, iid, ppvObject);
    }

    /// <summary>
    /// Setting the object-root handle is ignored.
    /// </summary>
    internal static unsafe void SetObjectRootHandle(ATL.CComObjectRootBase* e, void* handle)
    {
        return;
    }

    /// <summary>
    /// Pre-release hook; it does nothing.
    /// </summary>
    internal static unsafe void PreReleaseObjectRoot(ATL.CComObjectRootBase* e)
    {
        return;
    }

    /// <summary>
    /// Post-release hook; it does nothing.
    /// </summary>
    internal static unsafe void PostReleaseObjectRoot(ATL.CComObjectRootBase* e)
    {
        return;
    }

    /// <summary>
    /// Identity conversion to IPersistStream.
    /// </summary>
    internal static unsafe IPersistStream* AsPersistStream(IPersistStream* p)
    {
        return p;
    }

    /// <summary>
    /// Identity conversion to IPersist.
    /// </summary>
    internal static unsafe IPersist* AsPersist(IPersist* p)
    {
        return p;
    }

    /// <summary>
    /// Copies the column count stored at offset 36 of the palette.
    /// </summary>
    internal static unsafe int GetToolPaletteColumns(CCWToolPalette* pThis, int* columns)
    {
        if (columns == null)
            return HResultPointer;
        *columns = *(int*) ((int) pThis + 36);
        return 0;
    }

    /// <summary>
    /// Converts the byte flag at offset 40 to a COM boolean: non-zero gives -1 (true); zero gives
    /// ~(-1) = 0 (false).
    /// </summary>
    internal static unsafe int GetToolPaletteIsMenu(CCWToolPalette* pThis, short* isMenu)
    {
        if (isMenu == null)
            return HResultPointer;
        int p = -1;
        if (*(byte*) ((int) pThis + 40) == 0)
            p = ~p;
        *isMenu = (short) p;
        return 0;
    }

    /// <summary>
    /// Same flag-to-boolean conversion as GetToolPaletteIsMenu, using the byte at offset 41.
    /// </summary>
    internal static unsafe int GetToolPaletteTearOff(CCWToolPalette* pThis, short* tearOff)
    {
        if (tearOff == null)
            return HResultPointer;
        int p = -1;
        if (*(byte*) ((int) pThis + 41) == 0)
            p = ~p;
        *tearOff = (short) p;
        return 0;
    }

    /// <summary>
    /// Counts 16-byte elements between the begin word (offset 48) and end word (offset 52).
    /// Subtraction binds tighter than the shift, so, for example, begin 1000 and end 1064 give 64
    /// &gt;&gt; 4 = 4.
    /// </summary>
    internal static unsafe int GetToolPaletteCount(CCWToolPalette* pThis, int* count)
    {
        if (count == null)
            return HResultPointer;
        *count = *(int*) ((int) pThis + 44 + 8) - *(int*) ((int) pThis + 44 + 4) >> 4;
        return 0;
    }

    /// <summary>
    /// Always reports no changes.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ToolPaletteHasChanges(CCWToolPalette* pThis)
    {
        return false;
    }

    /// <summary>
    /// Always returns 0 flags.
    /// </summary>
    internal static unsafe int ToolPaletteFlags(CCWToolPalette* pThis)
    {
        return 0;
    }

    /// <summary>
    /// Always returns 0 flags.
    /// </summary>
    internal static unsafe int ComboBoxFlags(CCWComboBox* pThis)
    {
        return 0;
    }

    /// <summary>
    /// Always reports no changes.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ComboBoxHasChanges(CCWComboBox* pThis)
    {
        return false;
    }

    /// <summary>
    /// Returns a new BSTR copied from the text at offset 140; the caller owns it and must free it.
    /// </summary>
    internal static unsafe int GetMultiItemCaption(CCWMultiItem* pThis, char** caption)
    {
        if (caption == null)
            return HResultPointer;
        *caption = SysAllocString(GetWideText((FwText*) ((int) pThis + 140)));
        return 0;
    }

    /// <summary>
    /// New BSTR from the text at offset 168, owned by the caller.
    /// </summary>
    internal static unsafe int GetMultiItemMessage(CCWMultiItem* pThis, char** message)
    {
        if (message == null)
            return HResultPointer;
        *message = SysAllocString(GetWideText((FwText*) ((int) pThis + 168)));
        return 0;
    }

    /// <summary>
    /// New BSTR from the text at offset 112, owned by the caller.
    /// </summary>
    internal static unsafe int GetMultiItemName(CCWMultiItem* pThis, char** name)
    {
        if (name == null)
            return HResultPointer;
        *name = SysAllocString(GetWideText((FwText*) ((int) pThis + 112)));
        return 0;
    }

    /// <summary>
    /// Reports HResultNotImpl and leaves the out parameter untouched, like the other help getters.
    /// </summary>
    internal static unsafe int GetMultiItemHelpFile(CCWMultiItem* pThis, char** helpFile)
    {
        return HResultNotImpl;
    }

    internal static unsafe int GetMultiItemHelpId(CCWMultiItem* pThis, int* helpID)
    {
        return HResultNotImpl;
    }

    internal static unsafe int GetMultiItemHelpFileAt(CCWMultiItem* pThis, int index, char** helpFile)
    {
        return HResultNotImpl;
    }

    internal static unsafe int GetMultiItemIdAt(CCWMultiItem* pThis, int index, int* ID)
    {
        return HResultNotImpl;
    }

    /// <summary>
    /// New BSTR from the text at offset 44, owned by the caller.
    /// </summary>
    internal static unsafe int GetMultiItemHeading(CCWMultiItem* pThis, char** Heading)
    {
        if (Heading == null)
            return HResultPointer;
        *Heading = SysAllocString(GetWideText((FwText*) ((int) pThis + 44)));
        return 0;
    }

    /// <summary>
    /// New BSTR from the text at offset 72, owned by the caller.
    /// </summary>
    internal static unsafe int GetMultiItemTip(CCWMultiItem* pThis, char** tip)
    {
        if (tip == null)
            return HResultPointer;
        *tip = SysAllocString(GetWideText((FwText*) ((int) pThis + 72)));
        return 0;
    }

    /// <summary>
    /// Copies the 32-bit bitmap value stored at offset 40.
    /// </summary>
    internal static unsafe int GetMultiItemBitmap(CCWMultiItem* pThis, uint* bitmap)
    {
        if (bitmap == null)
            return HResultPointer;
        *(int*) bitmap = *(int*) ((int) pThis + 40);
        return 0;
    }

    /// <summary>
    /// The critical section starts at offset 4 of e, and its initialized flag is 24 bytes further
    /// on; deletion happens only when that flag is set, and the flag is cleared first.
    /// </summary>
    internal static unsafe void DeleteAutoCriticalSectionAt(ComRefCountedEn* e)
    {
        ATL.CComAutoDeleteCriticalSection* h;
        ATL.CComAutoDeleteCriticalSection* p = (ATL.CComAutoDeleteCriticalSection*) ((int) e + 4);

        h = (ATL.CComAutoDeleteCriticalSection*) ((int) p + 24);
        if (*(byte*) h != 0)
        {
            *(sbyte*) h = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*) p);
        }
    }

    /// <summary>
    /// Writes zero into the slot and returns it.
    /// </summary>
    internal static unsafe NativeInt* ResetSlot(NativeInt* e)
    {
        *(int*) e = 0;
        return e;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores it in the slot, so SetRefImplTarget
    /// can later fill it in. It must be paired with FreeRefImplHandle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe LoaderHandle* AllocEmptyRefImplHandle(LoaderHandle* e)
    {
        global::System.IntPtr p = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*) e = (int) p.ToPointer();
        return e;
    }

    /// <summary>
    /// Frees the loader handle and zeroes the slot; calling it again on the zeroed slot would
    /// throw.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeRefImplHandle(LoaderHandle* e)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        handle.Free();
        *(int*) e = 0;
    }

    /// <summary>
    /// Retargets an already allocated loader handle, such as one from AllocEmptyRefImplHandle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe LoaderHandle* SetRefImplTarget(LoaderHandle* e, RefImplType val)
    {
        global::System.IntPtr p = new global::System.IntPtr(*(int*) e);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle) p;
        handle.Target = val;
        return e;
    }

    /// <summary>
    /// Reads the button target at offset 256 without loading it, so an unloaded button reports 0
    /// (unchecked). A loaded button that reports checked yields -1.
    /// </summary>
    internal static unsafe int GetButtonChecked(ButtonData* pThis, short* isChecked)
    {
        if (isChecked == null)
            return HResultPointer;
        short state = 0;
        global::System.Runtime.InteropServices.GCHandle target = (global::System.Runtime.InteropServices.GCHandle) new global::System.IntPtr(*(int*) ((int) pThis + 256));
        if (target.Target != null)
        {
            if (((Button) target.Target).InternalGetChecked())
                state = -1;
        }
        *isChecked = state;
        return 0;
    }

    /// <summary>
    /// Button strings sit at fixed offsets: name 8, caption 36, category 64, message 92, tooltip
    /// 120, heading 188, tip 216. Each getter returns a new caller-owned BSTR.
    /// </summary>
    internal static unsafe int GetButtonName(ButtonData* pThis, char** name)
    {
        if (name == null)
            return HResultPointer;
        *name = SysAllocString(GetWideText((FwText*) ((int) pThis + 8)));
        return 0;
    }

    internal static unsafe int GetButtonCaption(ButtonData* pThis, char** caption)
    {
        if (caption == null)
            return HResultPointer;
        *caption = SysAllocString(GetWideText((FwText*) ((int) pThis + 36)));
        return 0;
    }

    internal static unsafe int GetButtonTooltip(ButtonData* pThis, char** tooltip)
    {
        if (tooltip == null)
            return HResultPointer;
        *tooltip = SysAllocString(GetWideText((FwText*) ((int) pThis + 120)));
        return 0;
    }

    internal static unsafe int GetButtonMessage(ButtonData* pThis, char** message)
    {
        if (message == null)
            return HResultPointer;
        *message = SysAllocString(GetWideText((FwText*) ((int) pThis + 92)));
        return 0;
    }

    /// <summary>
    /// Help file and help id are unsupported for buttons and return HResultNotImpl.
    /// </summary>
    internal static unsafe int GetButtonHelpFile(ButtonData* pThis, char** helpFile)
    {
        return HResultNotImpl;
    }

    internal static unsafe int GetButtonHelpId(ButtonData* pThis, int* helpID)
    {
        return HResultNotImpl;
    }

    /// <summary>
    /// Copies the 32-bit bitmap value at offset 176.
    /// </summary>
    internal static unsafe int GetButtonBitmap(ButtonData* pThis, uint* bitmap)
    {
        if (bitmap == null)
            return HResultPointer;
        *(int*) bitmap = *(int*) ((int) pThis + 176);
        return 0;
    }

    internal static unsafe int GetButtonCategory(ButtonData* pThis, char** categoryName)
    {
        if (categoryName == null)
            return HResultPointer;
        *categoryName = SysAllocString(GetWideText((FwText*) ((int) pThis + 64)));
        return 0;
    }

    internal static unsafe int GetButtonHeading(ButtonData* pThis, char** Heading)
    {
        if (Heading == null)
            return HResultPointer;
        *Heading = SysAllocString(GetWideText((FwText*) ((int) pThis + 188)));
        return 0;
    }

    internal static unsafe int GetButtonTip(ButtonData* pThis, char** tip)
    {
        if (tip == null)
            return HResultPointer;
        *tip = SysAllocString(GetWideText((FwText*) ((int) pThis + 216)));
        return 0;
    }

    /// <summary>
    /// Copies the 32-bit value at offset 184, separate from the bitmap at 176.
    /// </summary>
    internal static unsafe int GetButtonBitmapId(ButtonData* pThis, uint* bitmap)
    {
        if (bitmap == null)
            return HResultPointer;
        *(int*) bitmap = *(int*) ((int) pThis + 184);
        return 0;
    }

    /// <summary>
    /// Enabled state is the byte at offset 264, next to the target (256) and loader (260) handles.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsButtonEnabled(ButtonData* pThis)
    {
        return *(byte*) ((int) pThis + 264) != 0;
    }

    /// <summary>
    /// Always writes 0 (unchecked), whatever the tool's state.
    /// </summary>
    internal static unsafe int GetToolChecked(ToolData* pThis, short* isChecked)
    {
        if (isChecked == null)
            return HResultPointer;
        *isChecked = 0;
        return 0;
    }

    /// <summary>
    /// Tool data uses the same string offsets as buttons: name 8, caption 36, category 64, message
    /// 92, tooltip 120, heading 188, tip 216.
    /// </summary>
    internal static unsafe int GetToolName(ToolData* pThis, char** name)
    {
        if (name == null)
            return HResultPointer;
        *name = SysAllocString(GetWideText((FwText*) ((int) pThis + 8)));
        return 0;
    }

    internal static unsafe int GetToolCaption(ToolData* pThis, char** caption)
    {
        if (caption == null)
            return HResultPointer;
        *caption = SysAllocString(GetWideText((FwText*) ((int) pThis + 36)));
        return 0;
    }

    internal static unsafe int GetToolTooltip(ToolData* pThis, char** tooltip)
    {
        if (tooltip == null)
            return HResultPointer;
        *tooltip = SysAllocString(GetWideText((FwText*) ((int) pThis + 120)));
        return 0;
    }

    internal static unsafe int GetToolMessage(ToolData* pThis, char** message)
    {
        if (message == null)
            return HResultPointer;
        *message = SysAllocString(GetWideText((FwText*) ((int) pThis + 92)));
        return 0;
    }

    internal static unsafe int GetToolHelpFile(ToolData* pThis, char** helpFile)
    {
        return HResultNotImpl;
    }

    internal static unsafe int GetToolHelpId(ToolData* pThis, int* helpID)
    {
        return HResultNotImpl;
    }

    /// <summary>
    /// Same bitmap offset (176) as buttons.
    /// </summary>
    internal static unsafe int GetToolBitmap(ToolData* pThis, uint* bitmap)
    {
        if (bitmap == null)
            return HResultPointer;
        *(int*) bitmap = *(int*) ((int) pThis + 176);
        return 0;
    }

    internal static unsafe int GetToolCategory(ToolData* pThis, char** categoryName)
    {
        if (categoryName == null)
            return HResultPointer;
        *categoryName = SysAllocString(GetWideText((FwText*) ((int) pThis + 64)));
        return 0;
    }

    internal static unsafe int GetToolHeading(ToolData* pThis, char** Heading)
    {
        if (Heading == null)
            return HResultPointer;
        *Heading = SysAllocString(GetWideText((FwText*) ((int) pThis + 188)));
        return 0;
    }

    internal static unsafe int GetToolTip(ToolData* pThis, char** tip)
    {
        if (tip == null)
            return HResultPointer;
        *tip = SysAllocString(GetWideText((FwText*) ((int) pThis + 216)));
        return 0;
    }

    /// <summary>
    /// Same offset (184) as GetButtonBitmapId.
    /// </summary>
    internal static unsafe int GetToolBitmapId(ToolData* pThis, uint* bitmap)
    {
        if (bitmap == null)
            return HResultPointer;
        *(int*) bitmap = *(int*) ((int) pThis + 184);
        return 0;
    }

    /// <summary>
    /// Enabled byte at offset 264, as for buttons.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsToolEnabled(ToolData* pThis)
    {
        return *(byte*) ((int) pThis + 264) != 0;
    }

    /// <summary>
    /// Counts 24-byte items between the begin word (offset 64) and end word (offset 68), using
    /// truncating division; for example a 72-byte span gives 3.
    /// </summary>
    internal static unsafe int GetItemCount(ItemList* pThis, int* pNumItems)
    {
        if (pNumItems == null)
            return HResultPointer;
        *pNumItems = (*(int*) ((int) pThis + 60 + 8) - *(int*) ((int) pThis + 60 + 4)) / 24;
        return 0;
    }

    /// <summary>
    /// New BSTR from offset 4, owned by the caller.
    /// </summary>
    internal static unsafe int GetItemCaption(ItemList* pThis, char** pCaption)
    {
        if (pCaption == null)
            return HResultPointer;
        *pCaption = SysAllocString(GetWideText((FwText*) ((int) pThis + 4)));
        return 0;
    }

    /// <summary>
    /// New BSTR from offset 32, owned by the caller.
    /// </summary>
    internal static unsafe int GetItemName(ItemList* pThis, char** pName)
    {
        if (pName == null)
            return HResultPointer;
        *pName = SysAllocString(GetWideText((FwText*) ((int) pThis + 32)));
        return 0;
    }

    /// <summary>
    /// Same 24-byte item count as GetItemCount, read from offsets 64 and 68.
    /// </summary>
    internal static unsafe int GetSubItemCount(SubItemList* pThis, int* pNumItems)
    {
        if (pNumItems == null)
            return HResultPointer;
        *pNumItems = (*(int*) ((int) pThis + 60 + 8) - *(int*) ((int) pThis + 60 + 4)) / 24;
        return 0;
    }

    internal static unsafe int GetSubItemCaption(SubItemList* pThis, char** pCaption)
    {
        if (pCaption == null)
            return HResultPointer;
        *pCaption = SysAllocString(GetWideText((FwText*) ((int) pThis + 4)));
        return 0;
    }

    internal static unsafe int GetSubItemName(SubItemList* pThis, char** pName)
    {
        if (pName == null)
            return HResultPointer;
        *pName = SysAllocString(GetWideText((FwText*) ((int) pThis + 32)));
        return 0;
    }

    /// <summary>
    /// Allocates an empty GCHandle for the dockable window slot, to be retargeted later.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe DockableHandle* AllocDockableHandle(DockableHandle* e)
    {
        global::System.IntPtr p = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*) e = (int) p.ToPointer();
        return e;
    }

    /// <summary>
    /// Allocates an empty GCHandle and stores its value in the slot.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe DispatchHandle* AllocNullableHandle(DispatchHandle* e)
    {
        global::System.IntPtr p = (global::System.IntPtr) global::System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*) e = (int) p.ToPointer();
        return e;
    }
}
#pragma warning restore 1591

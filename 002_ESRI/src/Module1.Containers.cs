/*
 * Bridges managed add-in objects and native memory laid out with 32-bit pointers. Managed objects
 * sit behind GCHandle values stored as 32-bit integers in raw slots, and COM interface pointers
 * are read from or cleared in slots of the same width. Three growable arrays share one header
 * layout: a begin pointer at byte offset 4, an end pointer at 8 and a capacity-end pointer at 12.
 * They hold 16-byte GUIDs or 24-byte entries. Combo box getters copy fixed-offset text into BSTRs
 * and return HRESULT codes. Reference-count helpers work on a counter at offset 4 with interlocked
 * calls, and critical-section initializers set a ready flag after success. A handle slot must be
 * filled by an Alloc helper before it is read or retargeted. A vector header must be reset or
 * reserved before its size, items or iterators are used.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Desktop.AddIns;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reads the handle value kept in the slot's first 4 bytes and frees that GCHandle. It then
    /// zeroes the slot, so later readers find 0 and not a value that names a freed handle. Each
    /// handle must be freed once.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeHandleSlot(DispatchHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Resolves the stored handle and casts its target. A null target comes back as null, and a
    /// target of another type makes the cast throw InvalidCastException.
    /// </summary>
    internal static AddInDispatch GetAddInDispatch(DispatchHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (AddInDispatch)handle.Target;
    }

    /// <summary>
    /// Performs the same lookup and cast as GetAddInDispatch, with the same null and cast
    /// behaviour.
    /// </summary>
    internal static AddInDispatch ReadAddInDispatch(DispatchHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (AddInDispatch)handle.Target;
    }

    /// <summary>
    /// Zeroes the slot so it holds no interface pointer, then returns the same slot so a call can
    /// be chained.
    /// </summary>
    internal static ComInterfacePointer* ClearStreamSlot(ComInterfacePointer* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    /// <summary>
    /// Reinterprets the stored 32-bit value as an IStream pointer with no check. A cleared slot
    /// yields a null pointer, which the caller must handle.
    /// </summary>
    internal static IStream* GetStreamPointer(ComInterfacePointer* slot)
    {
        return (IStream*)*(int*)slot;
    }

    internal static XmlNodeSlot* ClearXmlNodeSlot(XmlNodeSlot* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    /// <summary>
    /// Unlike GetStreamPointer, a zero slot is reported through _com_issue_error with
    /// HResultPointer before any pointer is returned.
    /// </summary>
    internal static IXMLNode* GetXmlNodePointer(XmlNodeSlot* slot)
    {
        int node = *(int*)slot;
        if (node == 0)
        {
            _com_issue_error(HResultPointer);
        }
        return (IXMLNode*)node;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its value in the slot as a 32-bit
    /// integer. The object is attached later through the handle's Target, and a Free helper must
    /// release the handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static ExtensionHandle* AllocHandleHolder(ExtensionHandle* slot)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = handle.ToInt32();
        return slot;
    }

    /// <summary>
    /// Zeroes the begin, end and capacity-end pointers and leaves the first 4 bytes untouched. The
    /// result is an empty vector that owns no storage, so count and capacity both read 0.
    /// </summary>
    internal static std.GuidVector* ResetGuidVector(std.GuidVector* vector)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        return vector;
    }

    /// <summary>
    /// Frees the storage block only when begin is nonzero. The three pointers are zeroed
    /// afterwards, so a second call finds begin 0 and skips the delete.
    /// </summary>
    internal static void DisposeGuidVector(std.GuidVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static uint GetGuidVectorCount(std.GuidVector* vector)
    {
        // The byte distance from begin to end, shifted right by 4, is the number of 16-byte GUIDs.
        // For example, begin 0x1000 and end 0x1030 give 48 bytes, which is 3 items.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) >> 4);
    }

    internal static _GUID* GetGuidVectorItem(std.GuidVector* vector, uint position)
    {
        // Returns the address begin + position * 16 without a bounds check, so callers keep
        // position below the count. Position 2 on a block at 0x1000 gives 0x1020.
        return (_GUID*)(*(int*)((byte*)vector + 4) + (int)(position * 16u));
    }

    internal static EnumNodeSlot* ClearEnumNodeSlot(EnumNodeSlot* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    /// <summary>
    /// A zero slot is reported through _com_issue_error with HResultPointer, the same way
    /// GetXmlNodePointer handles it.
    /// </summary>
    internal static IEnumNode* GetEnumNodePointer(EnumNodeSlot* slot)
    {
        int node = *(int*)slot;
        if (node == 0)
        {
            _com_issue_error(HResultPointer);
        }
        return (IEnumNode*)node;
    }

    /// <summary>
    /// The ComboBoxData record keeps a handle value at byte offset 256. It is resolved here, but
    /// the state written back is 0 whatever the handle targets.
    /// </summary>
    internal static int GetCheckedState(ComboBoxData* data, short* checkedState)
    {
        if (checkedState == null)
        {
            // A null out-pointer is rejected before anything is read or written.
            return HResultPointer;
        }
        _ = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)data + 256))).Target;
        *checkedState = 0;
        return 0;
    }

    /// <summary>
    /// A null out-pointer returns HResultPointer. Otherwise the text field at byte offset 8 is
    /// copied into a new BSTR, and the caller owns it under the usual COM rule. The text fields of
    /// ComboBoxData sit 28 bytes apart: name 8, caption 36, category 64, message 92, tooltip 120.
    /// </summary>
    internal static int GetNameBstr(ComboBoxData* data, char** name)
    {
        if (name == null)
        {
            return HResultPointer;
        }
        *name = SysAllocString(GetWideText((std.FwText*)((byte*)data + 8)));
        return 0;
    }

    /// <summary>
    /// Reads the caption text at byte offset 36, following the same null check and BSTR ownership
    /// as GetNameBstr.
    /// </summary>
    internal static int GetCaptionBstr(ComboBoxData* data, char** caption)
    {
        if (caption == null)
        {
            return HResultPointer;
        }
        *caption = SysAllocString(GetWideText((std.FwText*)((byte*)data + 36)));
        return 0;
    }

    /// <summary>
    /// Reads the tooltip text at offset 120, the last of the 28-byte-spaced text fields.
    /// </summary>
    internal static int GetTooltipBstr(ComboBoxData* data, char** tooltip)
    {
        if (tooltip == null)
        {
            return HResultPointer;
        }
        *tooltip = SysAllocString(GetWideText((std.FwText*)((byte*)data + 120)));
        return 0;
    }

    /// <summary>
    /// Reads the message text at offset 92, which lies between the category field at 64 and the
    /// tooltip field at 120.
    /// </summary>
    internal static int GetMessageBstr(ComboBoxData* data, char** message)
    {
        if (message == null)
        {
            return HResultPointer;
        }
        *message = SysAllocString(GetWideText((std.FwText*)((byte*)data + 92)));
        return 0;
    }

    internal static int GetHelpFile(ComboBoxData* data, char** helpFile)
    {
        // No help file is reported and helpFile is never written.
        return HResultNotImpl;
    }

    /// <summary>
    /// Returns the not-implemented HRESULT without writing helpId, whether or not the pointer is
    /// null.
    /// </summary>
    internal static int GetHelpId(ComboBoxData* data, int* helpId)
    {
        return HResultNotImpl;
    }

    /// <summary>
    /// Copies the 32-bit bitmap handle stored at byte offset 176. The large bitmap handle sits 8
    /// bytes later, at 184.
    /// </summary>
    internal static int GetBitmapHandle(ComboBoxData* data, uint* bitmap)
    {
        if (bitmap == null)
        {
            return HResultPointer;
        }
        *bitmap = *(uint*)((byte*)data + 176);
        return 0;
    }

    /// <summary>
    /// Reads the category name at offset 64, checking the pointer and handing over BSTR ownership
    /// as the other text getters do.
    /// </summary>
    internal static int GetCategoryNameBstr(ComboBoxData* data, char** categoryName)
    {
        if (categoryName == null)
        {
            return HResultPointer;
        }
        *categoryName = SysAllocString(GetWideText((std.FwText*)((byte*)data + 64)));
        return 0;
    }

    /// <summary>
    /// The heading text lies outside the 28-byte sequence, at offset 188, after the two bitmap
    /// handles.
    /// </summary>
    internal static int GetHeadingBstr(ComboBoxData* data, char** heading)
    {
        if (heading == null)
        {
            return HResultPointer;
        }
        *heading = SysAllocString(GetWideText((std.FwText*)((byte*)data + 188)));
        return 0;
    }

    /// <summary>
    /// Reads the tip text at offset 216, 28 bytes after the heading field.
    /// </summary>
    internal static int GetTipBstr(ComboBoxData* data, char** tip)
    {
        if (tip == null)
        {
            return HResultPointer;
        }
        *tip = SysAllocString(GetWideText((std.FwText*)((byte*)data + 216)));
        return 0;
    }

    /// <summary>
    /// Copies the handle at offset 184, next to the small bitmap handle at 176.
    /// </summary>
    internal static int GetLargeBitmapHandle(ComboBoxData* data, uint* bitmap)
    {
        if (bitmap == null)
        {
            return HResultPointer;
        }
        *bitmap = *(uint*)((byte*)data + 184);
        return 0;
    }

    /// <summary>
    /// Works the same way as AllocHandleHolder. The handle starts with a null target until
    /// SetMultiItemTarget attaches an object, and FreeMultiItemHolder must release it.
    /// </summary>
    [DebuggerStepThrough]
    internal static MultiItemHandle* AllocMultiItemHolder(MultiItemHandle* slot)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = handle.ToInt32();
        return slot;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, in the same steps as FreeHandleSlot.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeMultiItemHolder(MultiItemHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Retargets the handle already stored in the slot, so the slot must first have been filled by
    /// AllocMultiItemHolder and not yet freed.
    /// </summary>
    [DebuggerStepThrough]
    internal static MultiItemHandle* SetMultiItemTarget(MultiItemHandle* slot, MultiItem target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Target = target;
        return slot;
    }

    /// <summary>
    /// Reinterprets the slot's address as a pointer to an interface pointer, so callers can read or
    /// write the stored pointer in place. No AddRef or Release happens here.
    /// </summary>
    internal static IToolBarDef** AsToolBarDef(ToolBarDefSlot* slot)
    {
        return (IToolBarDef**)slot;
    }

    internal static IMenuDef** AsMenuDef(MenuDefSlot* slot)
    {
        return (IMenuDef**)slot;
    }

    internal static IToolPalette** AsToolPalette(ToolPaletteSlot* slot)
    {
        return (IToolPalette**)slot;
    }

    internal static void ReleaseAllocatorK(std.AllocatorK* allocator)
    {
    }

    /// <summary>
    /// Zeroes the slot so it holds no pointer and returns it for chaining.
    /// </summary>
    internal static DispatchSlot* ClearDispatchSlot(DispatchSlot* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    /// <summary>
    /// Resolves the handle kept at byte offset 256 of the ButtonData record. It reports true once
    /// an object has been attached, and false while the target is still null.
    /// </summary>
    internal static bool IsToggleHandleAllocated(ButtonData* data)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)data + 256)));
        return handle.Target != null;
    }

    /// <summary>
    /// Stores a target-less GCHandle in the slot, as AllocHandleHolder does. GetButton reads its
    /// target back later.
    /// </summary>
    [DebuggerStepThrough]
    internal static ButtonHandle* AllocButtonHolder(ButtonHandle* slot)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = handle.ToInt32();
        return slot;
    }

    internal static Button GetButton(ButtonHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (Button)handle.Target;
    }

    /// <summary>
    /// Performs the same check as IsToggleHandleAllocated, on the handle at offset 256 of a
    /// ToolData record.
    /// </summary>
    internal static bool IsComboHandleAllocated(ToolData* data)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)data + 256)));
        return handle.Target != null;
    }

    /// <summary>
    /// Casts the stored handle's target to Tool. A null target returns null, and another type
    /// throws InvalidCastException.
    /// </summary>
    internal static Tool GetTool(NullHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (Tool)handle.Target;
    }

    /// <summary>
    /// Releases the block of 24-byte entries the same way DisposeGuidVector does, then leaves the
    /// header empty.
    /// </summary>
    internal static void DisposeItemEntryVector(std.ItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static uint GetItemEntryVectorCount(std.ItemEntryVector* vector)
    {
        // Entries are 24 bytes, not a power of two, so the count uses division instead of a shift.
        // An end 72 bytes past begin gives 3 entries.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 24);
    }

    internal static ItemList.GuidEntry* GetItemEntryVectorItem(std.ItemEntryVector* vector, uint position)
    {
        // The entry address is begin + position * 24, with no bounds check. Position 1 on a block
        // at 0x2000 gives 0x2018.
        return (ItemList.GuidEntry*)(*(int*)((byte*)vector + 4) + (int)(position * 24u));
    }

    internal static void DisposeSubItemEntryVector(std.SubItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static uint GetSubItemEntryVectorCount(std.SubItemEntryVector* vector)
    {
        // Counts 24-byte entries in the sub-item vector with the same division as
        // GetItemEntryVectorCount.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 24);
    }

    internal static SubItemList.GuidEntry* GetSubItemEntryVectorItem(std.SubItemEntryVector* vector, uint position)
    {
        return (SubItemList.GuidEntry*)(*(int*)((byte*)vector + 4) + (int)(position * 24u));
    }

    /// <summary>
    /// Returns 0 when no storage exists. Otherwise it measures from begin to capacity-end, not to
    /// end. A vector reserved for 5 GUIDs spans 80 bytes and reports 5 even while it is empty.
    /// </summary>
    internal static uint GetGuidVectorCapacity(std.GuidVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first == 0)
        {
            return 0u;
        }
        return (uint)((*(int*)((byte*)vector + 12) - first) >> 4);
    }

    /// <summary>
    /// Writes the end pointer, one past the last stored GUID, into the caller's iterator and
    /// returns that iterator.
    /// </summary>
    internal static std.PointerIterator* GetGuidVectorLast(std.GuidVector* vector, std.PointerIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 8);
        return iterator;
    }

    /// <summary>
    /// The header is zeroed before anything else, so callers pass a vector that owns no storage. A
    /// zero capacity returns false and leaves the vector empty.
    /// </summary>
    internal static bool ReserveGuidVector(std.GuidVector* vector, uint capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (capacity == 0u)
        {
            return false;
        }
        // 268435455 is 4294967295 divided by the 16-byte GUID size, rounded down, so the byte size
        // of a full block still fits a 32-bit range. GetGuidVectorMaxSize and GetGuidAllocatorMaxSize
        // return this same limit.
        if (capacity > 268435455u)
        {
            ThrowGuidVectorTooLong();
        }
        // The vector header itself is passed as the allocator. Begin and end both start at the
        // block, so the count is 0. The capacity-end pointer sits capacity * 16 bytes later: a
        // capacity of 4 puts it 64 bytes past the block.
        _GUID* block = AllocateGuidBlock((std.GuidAllocator*)vector, capacity);
        *(int*)((byte*)vector + 4) = (int)block;
        *(int*)((byte*)vector + 8) = (int)block;
        *(int*)((byte*)vector + 12) = (int)block + (int)capacity * 16;
        return true;
    }

    /// <summary>
    /// Performs the same release and header zeroing as DisposeGuidVector.
    /// </summary>
    internal static void FreeGuidVectorStorage(std.GuidVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    /// <summary>
    /// These allocator types carry no state. The Construct, Get and Assign helpers here and below
    /// all return the pointer they were given, unchanged.
    /// </summary>
    internal static std.AllocatorK* ConstructAllocatorK(std.AllocatorK* allocator, std.GuidAllocator* source)
    {
        return allocator;
    }

    internal static void DisposeAllocatorO(std.AllocatorO* allocator)
    {
    }

    internal static std.GuidAllocator* GetGuidAllocator(std.GuidAllocator* allocator)
    {
        return allocator;
    }

    internal static std.GuidAllocator* AssignGuidAllocator(std.GuidAllocator* allocator, std.GuidAllocator* source)
    {
        return allocator;
    }

    internal static bool IsCommandHandleAllocated(ComboBoxData* data)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)data + 256)));
        return handle.Target != null;
    }

    /// <summary>
    /// Casts the stored handle's target to ComboBox. A null target returns null, and another type
    /// throws InvalidCastException.
    /// </summary>
    internal static ComboBox GetComboBox(ComboBoxHandle* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (ComboBox)handle.Target;
    }

    internal static void DisposeAllocatorQ(std.AllocatorQ* allocator)
    {
    }

    internal static void DisposeAllocatorR(std.AllocatorR* allocator)
    {
    }

    /// <summary>
    /// Returns the capacity in 24-byte entries, measured from begin to capacity-end, and 0 when
    /// there is no storage. It does not return the element count.
    /// </summary>
    internal static uint GetItemEntryVectorSizeChecked(std.ItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first == 0)
        {
            return 0u;
        }
        return (uint)((*(int*)((byte*)vector + 12) - first) / 24);
    }

    /// <summary>
    /// Writes the end pointer of the item-entry vector into the iterator and returns it.
    /// </summary>
    internal static std.ItemEntryVectorIterator* GetItemEntryVectorLastIterator(std.ItemEntryVector* vector, std.ItemEntryVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 8);
        return iterator;
    }

    internal static void FreeItemEntryVectorStorage(std.ItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static void DisposeAllocatorT(std.AllocatorT* allocator)
    {
    }

    /// <summary>
    /// Computes the sub-item capacity the same way: 0 with no storage, otherwise (capacity-end -
    /// begin) / 24.
    /// </summary>
    internal static uint GetSubItemEntryVectorSizeChecked(std.SubItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first == 0)
        {
            return 0u;
        }
        return (uint)((*(int*)((byte*)vector + 12) - first) / 24);
    }

    internal static std.SubItemEntryVectorIterator* GetSubItemEntryVectorLastIterator(std.SubItemEntryVector* vector, std.SubItemEntryVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 8);
        return iterator;
    }

    internal static void FreeSubItemEntryVectorStorage(std.SubItemEntryVector* vector)
    {
        int first = *(int*)((byte*)vector + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static void DisposeAllocatorW(std.AllocatorW* allocator)
    {
    }

    /// <summary>
    /// Writes the begin pointer into the iterator. Paired with GetGuidVectorLast, it bounds the
    /// stored GUIDs.
    /// </summary>
    internal static std.PointerIterator* GetGuidVectorFirst(std.GuidVector* vector, std.PointerIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 4);
        return iterator;
    }

    /// <summary>
    /// Returns the same GUID limit that ReserveGuidVector enforces.
    /// </summary>
    internal static uint GetGuidVectorMaxSize(std.GuidVector* vector)
    {
        return 268435455u;
    }

    internal static void RangeFillGuidVector(std.GuidVector* vector, _GUID* first, _GUID* last)
    {
    }

    internal static std.AllocatorO* ConstructAllocatorO(std.AllocatorO* allocator, std.GuidAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// The count is ignored, because the whole block is released at once.
    /// </summary>
    internal static void DeallocateGuidBlock(std.GuidAllocator* allocator, _GUID* block, uint count)
    {
        delete((void*)block);
    }

    /// <summary>
    /// Stores the raw GUID address as the iterator's 32-bit value.
    /// </summary>
    internal static std.PointerIterator* ConstructPointerIterator(std.PointerIterator* iterator, _GUID* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal static int DifferenceGuidIterator(std.GuidIterator* iterator, std.GuidIterator* other)
    {
        // Divides the signed byte distance by 16 with an arithmetic shift, so an iterator before
        // the other gives a negative result. For example, a distance of -32 bytes gives -2.
        return (*(int*)iterator - *(int*)other) >> 4;
    }

    internal static std.ItemEntryVectorIterator* GetItemEntryVectorFirstIterator(std.ItemEntryVector* vector, std.ItemEntryVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 4);
        return iterator;
    }

    internal static void RangeFillItemEntryVector(std.ItemEntryVector* vector, ItemList.GuidEntry* first, ItemList.GuidEntry* last)
    {
    }

    /// <summary>
    /// Deletes the whole entry block in one call and ignores the count.
    /// </summary>
    internal static void DeallocateItemEntryBlock(std.ItemEntryAllocator* allocator, ItemList.GuidEntry* block, uint count)
    {
        delete((void*)block);
    }

    internal static std.SubItemEntryVectorIterator* GetSubItemEntryVectorFirstIterator(std.SubItemEntryVector* vector, std.SubItemEntryVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 4);
        return iterator;
    }

    internal static void RangeFillSubItemEntryVector(std.SubItemEntryVector* vector, SubItemList.GuidEntry* first, SubItemList.GuidEntry* last)
    {
    }

    internal static void DeallocateSubItemEntryBlock(std.SubItemEntryAllocator* allocator, SubItemList.GuidEntry* block, uint count)
    {
        delete((void*)block);
    }

    internal static uint GetGuidAllocatorMaxSize(std.GuidAllocator* allocator)
    {
        return 268435455u;
    }

    internal static std.PointerIterator* OffsetPointerIterator(std.PointerIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 16;
        return iterator;
    }

    internal static std.GuidIterator* ConstructGuidIterator(std.GuidIterator* iterator, _GUID* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal static std.ItemEntryVectorIterator* ConstructItemEntryVectorIterator(std.ItemEntryVectorIterator* iterator, ItemList.GuidEntry* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal static int DifferenceItemEntryIterator(std.ItemEntryIterator* iterator, std.ItemEntryIterator* other)
    {
        // Divides the byte distance by 24. Integer division truncates toward zero, which is exact
        // for iterators on entry boundaries: a 48-byte gap gives 2.
        return (*(int*)iterator - *(int*)other) / 24;
    }

    internal static std.SubItemEntryVectorIterator* ConstructSubItemEntryVectorIterator(std.SubItemEntryVectorIterator* iterator, SubItemList.GuidEntry* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal static int DifferenceSubItemEntryIterator(std.SubItemEntryIterator* iterator, std.SubItemEntryIterator* other)
    {
        return (*(int*)iterator - *(int*)other) / 24;
    }

    /// <summary>
    /// 4294967295 divided by the 24-byte entry size, rounded down, is 178956970.
    /// ReserveItemEntryVector and ReserveSubItemEntryVector enforce this limit.
    /// </summary>
    internal static uint GetItemEntryVectorMaxSize(std.ItemEntryVector* vector)
    {
        return 178956970u;
    }

    internal static uint GetSubItemEntryVectorMaxSize(std.SubItemEntryVector* vector)
    {
        return 178956970u;
    }

    /// <summary>
    /// Moves the iterator by offset * 16 bytes, and a negative offset moves it back. An offset of 3
    /// from 0x1000 gives 0x1030.
    /// </summary>
    internal static std.GuidIterator* OffsetGuidIterator(std.GuidIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 16;
        return iterator;
    }

    /// <summary>
    /// Steps in 24-byte units: an offset of 2 advances the iterator 48 bytes.
    /// </summary>
    internal static std.ItemEntryVectorIterator* OffsetItemEntryVectorIterator(std.ItemEntryVectorIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 24;
        return iterator;
    }

    internal static std.ItemEntryIterator* ConstructItemEntryIterator(std.ItemEntryIterator* iterator, ItemList.GuidEntry* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal static std.SubItemEntryVectorIterator* OffsetSubItemEntryVectorIterator(std.SubItemEntryVectorIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 24;
        return iterator;
    }

    internal static std.SubItemEntryIterator* ConstructSubItemEntryIterator(std.SubItemEntryIterator* iterator, SubItemList.GuidEntry* pointer)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    /// <summary>
    /// Reports the same 24-byte entry limit as GetItemEntryVectorMaxSize.
    /// </summary>
    internal static uint GetItemEntryAllocatorMaxSize(std.ItemEntryAllocator* allocator)
    {
        return 178956970u;
    }

    internal static uint GetSubItemEntryAllocatorMaxSize(std.SubItemEntryAllocator* allocator)
    {
        return 178956970u;
    }

    internal static std.ItemEntryIterator* OffsetItemEntryIterator(std.ItemEntryIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 24;
        return iterator;
    }

    internal static std.SubItemEntryIterator* OffsetSubItemEntryIterator(std.SubItemEntryIterator* iterator, int offset)
    {
        *(int*)iterator += offset * 24;
        return iterator;
    }

    internal static void DestroyGuidRange(_GUID* first, _GUID* last, std.GuidAllocator* allocator)
    {
    }

    internal static void DestroyItemEntryRange(ItemList.GuidEntry* first, ItemList.GuidEntry* last, std.ItemEntryAllocator* allocator)
    {
    }

    internal static void DestroySubItemEntryRange(SubItemList.GuidEntry* first, SubItemList.GuidEntry* last, std.SubItemEntryAllocator* allocator)
    {
    }

    /// <summary>
    /// Exposes the slot as an IDockableWindowDef pointer slot in place, without any reference-count
    /// change.
    /// </summary>
    internal static IDockableWindowDef** AsDockableWindowDef(DockableWindowSlot* slot)
    {
        return (IDockableWindowDef**)slot;
    }

    /// <summary>
    /// Exposes the slot as an IMultiItem pointer slot, the same way as the other As helpers.
    /// </summary>
    internal static IMultiItem** AsMultiItem(MultiItemSlot* slot)
    {
        return (IMultiItem**)slot;
    }

    /// <summary>
    /// Atomically increments the 32-bit count at byte offset 4 of the instance and returns the new
    /// count.
    /// </summary>
    internal static uint IncrementRefA(ATL.RefCountedA* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefB(ATL.RefCountedB* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefC(ATL.RefCountedC* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    /// <summary>
    /// Reinterprets the wrapper's address as the toolbar CCW and passes it to DestroyToolbarCcw for
    /// teardown.
    /// </summary>
    internal static void DisposeToolbarWrapper(ATL.ToolbarWrapperSlot* wrapper)
    {
        DestroyToolbarCcw((CCWToolbar*)wrapper);
    }

    internal static void DisposeMenuWrapper(ATL.MenuWrapperSlot* wrapper)
    {
        DestroyMenuCcw((CCWMenu*)wrapper);
    }

    internal static void DisposeToolPaletteWrapper(ATL.ToolPaletteWrapperSlot* wrapper)
    {
        DestroyToolPaletteCcw((CCWToolPalette*)wrapper);
    }

    /// <summary>
    /// The critical section lies at byte offset 96 of the instance. On success, the byte 24 bytes
    /// into the section is set to 1 and any success code becomes 0. A failure code is returned
    /// unchanged and the flag stays as it was.
    /// </summary>
    internal static int InitCriticalSectionA(ATL.RefCountedA* instance)
    {
        byte* section = (byte*)instance + 96;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// Increments and then decrements the count, so its net value does not change, and returns 0
    /// either way.
    /// </summary>
    internal static int ProbeRefA(ATL.RefCountedA* instance)
    {
        int* refCount = (int*)((byte*)instance + 4);
        InterlockedIncrement(refCount);
        InterlockedDecrement(refCount);
        return 0;
    }

    internal static void FinalReleaseA(ATL.RefCountedA* instance)
    {
    }

    internal static void FinalReleaseHolder(ATL.RefCountHolder* holder)
    {
    }

    /// <summary>
    /// This holder keeps its count at offset 0, unlike the instances whose count sits at offset 4.
    /// The incremented value is returned.
    /// </summary>
    internal static uint IncrementHolder(ATL.RefCountHolder* holder)
    {
        return (uint)InterlockedIncrement((int*)holder);
    }

    /// <summary>
    /// Atomically decrements the holder's count and returns the new value.
    /// </summary>
    internal static uint DecrementHolder(ATL.RefCountHolder* holder)
    {
        return (uint)InterlockedDecrement((int*)holder);
    }

    /// <summary>
    /// Works like InitCriticalSectionA, with the section at offset 104.
    /// </summary>
    internal static int InitCriticalSectionB(ATL.RefCountedB* instance)
    {
        byte* section = (byte*)instance + 104;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }

    internal static int ProbeRefB(ATL.RefCountedB* instance)
    {
        int* refCount = (int*)((byte*)instance + 4);
        InterlockedIncrement(refCount);
        InterlockedDecrement(refCount);
        return 0;
    }

    internal static void FinalReleaseB(ATL.RefCountedB* instance)
    {
    }

    /// <summary>
    /// Works like InitCriticalSectionA, with the section at offset 288.
    /// </summary>
    internal static int InitCriticalSectionC(ATL.RefCountedC* instance)
    {
        byte* section = (byte*)instance + 288;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }

    internal static int ProbeRefC(ATL.RefCountedC* instance)
    {
        int* refCount = (int*)((byte*)instance + 4);
        InterlockedIncrement(refCount);
        InterlockedDecrement(refCount);
        return 0;
    }

    internal static void FinalReleaseC(ATL.RefCountedC* instance)
    {
    }

    /// <summary>
    /// Sets the holder's count to 0 and returns the holder.
    /// </summary>
    internal static ATL.RefCountHolder* ClearRefCountHolder(ATL.RefCountHolder* holder)
    {
        *(int*)holder = 0;
        return holder;
    }

    /// <summary>
    /// The section sits at offset 4 here. Unlike the other initializers, a success code is returned
    /// as is and not replaced by 0.
    /// </summary>
    internal static int InitCriticalSectionHolder(ATL.ComRefCountedEn* instance)
    {
        byte* section = (byte*)instance + 4;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
        }
        return hr;
    }

    internal static int GetHolderResult(ATL.RefCountHolder* holder)
    {
        return 0;
    }

    /// <summary>
    /// Leaves the item-entry vector empty, with no storage, by zeroing all three pointers.
    /// </summary>
    internal static std.ItemEntryVector* ResetItemEntryVector(std.ItemEntryVector* vector)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        return vector;
    }

    internal static std.SubItemEntryVector* ResetSubItemEntryVector(std.SubItemEntryVector* vector)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        return vector;
    }

    /// <summary>
    /// Follows the same steps as ReserveGuidVector, with 24-byte entries and the 178956970 limit. A
    /// capacity of 3 puts capacity-end 72 bytes past the block.
    /// </summary>
    internal static bool ReserveItemEntryVector(std.ItemEntryVector* vector, uint capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (capacity == 0u)
        {
            return false;
        }
        if (capacity > 178956970u)
        {
            ThrowItemEntryVectorTooLong();
        }
        ItemList.GuidEntry* block = AllocateItemEntryBlock((std.ItemEntryAllocator*)vector, capacity);
        *(int*)((byte*)vector + 4) = (int)block;
        *(int*)((byte*)vector + 8) = (int)block;
        *(int*)((byte*)vector + 12) = (int)block + (int)capacity * 24;
        return true;
    }

    internal static std.AllocatorQ* ConstructAllocatorQ(std.AllocatorQ* allocator, std.ItemEntryAllocator* source)
    {
        return allocator;
    }

    internal static std.ItemEntryAllocator* GetItemEntryAllocator(std.ItemEntryAllocator* allocator)
    {
        return allocator;
    }

    internal static std.ItemEntryAllocator* AssignItemEntryAllocator(std.ItemEntryAllocator* allocator, std.ItemEntryAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// Reserves sub-item storage with the same zeroing, zero-capacity result, limit check and
    /// pointer setup as ReserveItemEntryVector.
    /// </summary>
    internal static bool ReserveSubItemEntryVector(std.SubItemEntryVector* vector, uint capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (capacity == 0u)
        {
            return false;
        }
        if (capacity > 178956970u)
        {
            ThrowSubItemEntryVectorTooLong();
        }
        SubItemList.GuidEntry* block = AllocateSubItemEntryBlock((std.SubItemEntryAllocator*)vector, capacity);
        *(int*)((byte*)vector + 4) = (int)block;
        *(int*)((byte*)vector + 8) = (int)block;
        *(int*)((byte*)vector + 12) = (int)block + (int)capacity * 24;
        return true;
    }

    internal static std.AllocatorR* ConstructAllocatorR(std.AllocatorR* allocator, std.SubItemEntryAllocator* source)
    {
        return allocator;
    }

    internal static std.SubItemEntryAllocator* GetSubItemEntryAllocator(std.SubItemEntryAllocator* allocator)
    {
        return allocator;
    }

    internal static std.SubItemEntryAllocator* AssignSubItemEntryAllocator(std.SubItemEntryAllocator* allocator, std.SubItemEntryAllocator* source)
    {
        return allocator;
    }

    internal static std.AllocatorT* ConstructAllocatorT(std.AllocatorT* allocator, std.ItemEntryAllocator* source)
    {
        return allocator;
    }

    internal static std.AllocatorW* ConstructAllocatorW(std.AllocatorW* allocator, std.SubItemEntryAllocator* source)
    {
        return allocator;
    }

    internal static std._Nonscalar_ptr_iterator_tag MakeGuidIteratorTag(_GUID** first, _GUID** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static std._Nonscalar_ptr_iterator_tag MakeItemEntryIteratorTag(ItemList.GuidEntry** first, ItemList.GuidEntry** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static std._Nonscalar_ptr_iterator_tag MakeSubItemEntryIteratorTag(SubItemList.GuidEntry** first, SubItemList.GuidEntry** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static void DestroyGuidRangeTagged(_GUID* first, _GUID* last, std.GuidAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag)
    {
    }

    internal static std.random_access_iterator_tag* GetGuidRandomAccessTag(std.random_access_iterator_tag* tag, _GUID** first, _GUID** last)
    {
        return tag;
    }

    internal static std._Undefined_move_tag MakeGuidUndefinedMoveTag(_GUID** pointer)
    {
        return default(std._Undefined_move_tag);
    }

    internal static void DestroyItemEntryRangeTagged(ItemList.GuidEntry* first, ItemList.GuidEntry* last, std.ItemEntryAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag)
    {
    }

    internal static std.random_access_iterator_tag* GetItemEntryRandomAccessTag(std.random_access_iterator_tag* tag, ItemList.GuidEntry** first, ItemList.GuidEntry** last)
    {
        return tag;
    }

    internal static std._Undefined_move_tag MakeItemEntryUndefinedMoveTag(ItemList.GuidEntry** pointer)
    {
        return default(std._Undefined_move_tag);
    }

    internal static void DestroySubItemEntryRangeTagged(SubItemList.GuidEntry* first, SubItemList.GuidEntry* last, std.SubItemEntryAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag)
    {
    }

    internal static std.random_access_iterator_tag* GetSubItemEntryRandomAccessTag(std.random_access_iterator_tag* tag, SubItemList.GuidEntry** first, SubItemList.GuidEntry** last)
    {
        return tag;
    }

    internal static std._Undefined_move_tag MakeSubItemEntryUndefinedMoveTag(SubItemList.GuidEntry** pointer)
    {
        return default(std._Undefined_move_tag);
    }

    internal static void ConstructItemEntry(std.ItemEntryAllocator* allocator, ItemList.GuidEntry* pointer)
    {
    }

    internal static void ConstructSubItemEntry(std.SubItemEntryAllocator* allocator, SubItemList.GuidEntry* pointer)
    {
    }

    internal static void ConstructGuidSlot(std.GuidAllocator* allocator, _GUID* pointer)
    {
    }

    /// <summary>
    /// Atomically increments the count at offset 4, the same as IncrementRefA, and returns the new
    /// value.
    /// </summary>
    internal static uint IncrementRefD(ATL.RefCountedD* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefE(ATL.RefCountedE* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefF(ATL.ComRefHeader* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefG(ATL.ComRefHeaderQq* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefH(ATL.ComRefHeaderQs* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    internal static uint IncrementRefI(ATL.ComRefHeaderQu* instance)
    {
        return (uint)InterlockedIncrement((int*)((byte*)instance + 4));
    }

    /// <summary>
    /// Reinterprets the wrapper as the button CCW and hands it to DestroyButtonCcw.
    /// </summary>
    internal static void DisposeButtonWrapper(ATL.ButtonWrapperSlot* wrapper)
    {
        DestroyButtonCcw((CCWButton*)wrapper);
    }

    internal static void DisposeComboWrapper(ATL.ComboWrapperSlot* wrapper)
    {
        DestroyComboBoxCcw((CCWComboBox*)wrapper);
    }

    internal static void DisposeToolWrapper(ATL.ToolWrapperSlot* wrapper)
    {
        DestroyToolCcw((CCWTool*)wrapper);
    }

    internal static void DisposeDockableWrapper(ATL.DockableWrapperSlot* wrapper)
    {
        DestroyDockableWindowCcw((CCWDockableWindow*)wrapper);
    }

    internal static void DisposeExtensionWrapper(ATL.ExtensionWrapperSlot* wrapper)
    {
        DestroyExtensionCcw((CCWExtension*)wrapper);
    }

    internal static void DisposeMultiItemWrapper(ATL.MultiItemWrapperSlot* wrapper)
    {
        DestroyMultiItemCcw((CCWMultiItem*)wrapper);
    }

    /// <summary>
    /// Uses the same steps as InitCriticalSectionA, with the section at offset 284 of this
    /// instance.
    /// </summary>
    internal static int InitCriticalSectionD(ATL.RefCountedD* instance)
    {
        byte* section = (byte*)instance + 284;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// Leaves the count at offset 4 unchanged overall and returns 0.
    /// </summary>
    internal static int ProbeRefD(ATL.RefCountedD* instance)
    {
        int* refCount = (int*)((byte*)instance + 4);
        InterlockedIncrement(refCount);
        InterlockedDecrement(refCount);
        return 0;
    }

    internal static void FinalReleaseD(ATL.RefCountedD* instance)
    {
    }

    /// <summary>
    /// Uses the same steps as InitCriticalSectionA, with the section at offset 288.
    /// </summary>
    internal static int InitCriticalSectionE(ATL.RefCountedE* instance)
    {
        byte* section = (byte*)instance + 288;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }

    internal static int ProbeRefE(ATL.RefCountedE* instance)
    {
        int* refCount = (int*)((byte*)instance + 4);
        InterlockedIncrement(refCount);
        InterlockedDecrement(refCount);
        return 0;
    }

    internal static void FinalReleaseE(ATL.RefCountedE* instance)
    {
    }

    /// <summary>
    /// Uses the same steps as InitCriticalSectionA, with the section at offset 288 of the header. A
    /// success code is replaced by 0.
    /// </summary>
    internal static int InitCriticalSectionF(ATL.ComRefHeader* instance)
    {
        byte* section = (byte*)instance + 288;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)(section + 24) = 1;
            hr = 0;
        }
        return hr;
    }
}

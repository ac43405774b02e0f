/*
 * Module1 holds low-level helpers that read and write native objects at fixed byte offsets. They
 * cover COM pointer slots, BSTR holders, a vector of 16-byte XML nodes, GDI+ value types and
 * wrappers, and the callable-wrapper entry points for buttons, tools and combo boxes.
 * Pointer-sized fields are read and written as 32-bit ints throughout, so every layout here
 * assumes 4-byte pointers. The vector helpers share a first/last/end triple at offsets 4, 8 and
 * 12, which ReserveStringVector fills and ClearStringVector tears down. The wrapper entry points
 * recover a managed Button, Tool or ComboBox through a GCHandle stored in the native object and
 * forward each event to it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Desktop.AddIns;

internal partial class Module1
{
    /// <summary>
    /// The count at byte offset 4 is incremented and then decremented with interlocked calls, so it
    /// ends where it started; 0 is returned either way.
    /// </summary>
    internal static unsafe int AddRefQo(ComRefHeader* self)
    {
        ComRefHeader* refCount = (ComRefHeader*)((byte*)self + 4);
        InterlockedIncrement((int*)refCount);
        InterlockedDecrement((int*)refCount);
        return 0;
    }

    internal static unsafe void FinalizeQo(ComRefHeader* self)
    {
    }

    internal static unsafe int InitCriticalSectionQq(ComRefHeaderQq* self)
    {
        // The critical section sits 28 bytes into this object; the Qu variant below keeps it at
        // offset 32 instead.
        ATL.CComSafeDeleteCriticalSection* section = (ATL.CComSafeDeleteCriticalSection*)((byte*)self + 28);
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        // The flag byte at offset 24 inside the section is set to 1 only when initialization
        // succeeded.
        if (hr >= 0)
        {
            *((byte*)section + 24) = 1;
        }
        // Any success code collapses to 0 and failures pass through unchanged: hr 1 returns 0,
        // while a negative hr is returned as is.
        int result = hr;
        if (hr >= 0)
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe int AddRefQq(ComRefHeaderQq* self)
    {
        ComRefHeaderQq* refCount = (ComRefHeaderQq*)((byte*)self + 4);
        InterlockedIncrement((int*)refCount);
        InterlockedDecrement((int*)refCount);
        return 0;
    }

    internal static unsafe void FinalizeQq(ComRefHeaderQq* self)
    {
    }

    internal static unsafe int InitCriticalSectionQs(ComRefHeaderQs* self)
    {
        // Same steps as InitCriticalSectionQq, with the section at offset 28.
        ATL.CComSafeDeleteCriticalSection* section = (ATL.CComSafeDeleteCriticalSection*)((byte*)self + 28);
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *((byte*)section + 24) = 1;
        }
        int result = hr;
        if (hr >= 0)
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe int AddRefQs(ComRefHeaderQs* self)
    {
        ComRefHeaderQs* refCount = (ComRefHeaderQs*)((byte*)self + 4);
        InterlockedIncrement((int*)refCount);
        InterlockedDecrement((int*)refCount);
        return 0;
    }

    internal static unsafe void FinalizeQs(ComRefHeaderQs* self)
    {
    }

    internal static unsafe int InitCriticalSectionQu(ComRefHeaderQu* self)
    {
        // Same steps again, but this layout places the section at offset 32.
        ATL.CComSafeDeleteCriticalSection* section = (ATL.CComSafeDeleteCriticalSection*)((byte*)self + 32);
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *((byte*)section + 24) = 1;
        }
        int result = hr;
        if (hr >= 0)
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe int AddRefQu(ComRefHeaderQu* self)
    {
        ComRefHeaderQu* refCount = (ComRefHeaderQu*)((byte*)self + 4);
        InterlockedIncrement((int*)refCount);
        InterlockedDecrement((int*)refCount);
        return 0;
    }

    internal static unsafe void FinalizeQu(ComRefHeaderQu* self)
    {
    }

    internal static unsafe void FinalizeItemEntry(ItemList.GuidEntry* _Ptr)
    {
    }

    internal static unsafe void FinalizeSubItemEntry(SubItemList.GuidEntry* _Ptr)
    {
    }

    internal static unsafe void FinalizeGuid(_GUID* _Ptr)
    {
    }

    /// <summary>
    /// Forwards to the Unicode SendMessageW and returns its result unchanged.
    /// </summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// Clears the string slot so the holder refers to no string; returns self so calls can chain.
    /// </summary>
    internal static unsafe ComBstr* ResetBstr(ComBstr* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe char* GetBstrChars(ComBstr* self)
    {
        return *(char**)self;
    }

    /// <summary>
    /// Hands out the slot's own address so a callee can write a new string pointer straight into
    /// the holder.
    /// </summary>
    internal static unsafe char** GetBstrAddress(ComBstr* self)
    {
        return (char**)self;
    }

    /// <summary>
    /// A null slot raises a COM error with HResultPointer instead of returning null, so callers
    /// only ever receive a non-null pointer from here; the later Get helpers follow the same rule.
    /// </summary>
    internal static unsafe IStream* GetInterfacePointer(ComInterfacePointer* self)
    {
        IStream* pointer = *(IStream**)self;
        if (pointer == null)
        {
            _com_issue_error(HResultPointer);
        }
        return pointer;
    }

    /// <summary>
    /// Zeroes first, last and end, leaving an empty vector that owns no block.
    /// </summary>
    internal static unsafe StringVector* ResetStringVector(StringVector* self)
    {
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 12) = 0;
        return self;
    }

    internal static unsafe void DisposeStringVector(StringVector* self)
    {
        ClearStringVector(self);
    }

    /// <summary>
    /// Copies the first-node pointer at offset 4 into the iterator.
    /// </summary>
    internal static unsafe NodeIterator* GetVectorFirst(StringVector* self, NodeIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)self + 4);
        return iterator;
    }

    /// <summary>
    /// Offset 8 holds one past the last constructed node, not the end of capacity, so this iterator
    /// marks where iteration stops.
    /// </summary>
    internal static unsafe NodeIterator* GetVectorLast(StringVector* self, NodeIterator* iterator)
    {
        *(int*)iterator = *(int*)((byte*)self + 8);
        return iterator;
    }

    internal static unsafe DADFCore.CXMLNode* GetNodePointer(NodeIterator* self)
    {
        return *(DADFCore.CXMLNode**)self;
    }

    /// <summary>
    /// Moves one node forward, which is 16 bytes: an iterator at byte 32 of a block moves to byte
    /// 48.
    /// </summary>
    internal static unsafe NodeIterator* AdvanceNodeIterator(NodeIterator* self)
    {
        *(int*)self = *(int*)self + 16;
        return self;
    }

    /// <summary>
    /// Compares the raw 32-bit values, so two iterators differ exactly when they hold different
    /// addresses.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NodeIteratorDiffers(NodeIteratorSx* self, NodeIteratorSx* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe AddInManagerPointer* ResetAddInManagerPointer(AddInManagerPointer* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe IAddInManager* GetAddInManager(AddInManagerPointer* self)
    {
        IAddInManager* pointer = *(IAddInManager**)self;
        if (pointer == null)
        {
            _com_issue_error(HResultPointer);
        }
        return pointer;
    }

    /// <summary>
    /// The slot is cleared first so a tolerated failure leaves it null rather than holding leftover
    /// bits.
    /// </summary>
    internal static unsafe ApplicationAdminPointer* InitApplicationAdminPointer(ApplicationAdminPointer* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(int*)self = 0;
        // CreateApplicationAdminInstance writes the new interface pointer directly into self.
        int hr = CreateApplicationAdminInstance(self, clsid, pOuter, dwClsContext);
        // E_NOINTERFACE is tolerated and leaves the pointer null, so callers must test with
        // IsApplicationAdminNull or IsApplicationAdminNotNull before use. Any other failure raises a
        // COM error.
        if (hr < 0 && hr != -2147467262)
        {
            _com_issue_error(hr);
        }
        return self;
    }

    internal static unsafe IApplicationAdmin* GetApplicationAdmin(ApplicationAdminPointer* self)
    {
        IApplicationAdmin* pointer = *(IApplicationAdmin**)self;
        if (pointer == null)
        {
            _com_issue_error(HResultPointer);
        }
        return pointer;
    }

    internal static unsafe AddInFoldersPointer* ResetAddInFoldersPointer(AddInFoldersPointer* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe IEnumAddInFolders* GetAddInFolders(AddInFoldersPointer* self)
    {
        IEnumAddInFolders* pointer = *(IEnumAddInFolders**)self;
        if (pointer == null)
        {
            _com_issue_error(HResultPointer);
        }
        return pointer;
    }

    internal static unsafe void FinalizeTe(TeAllocator* self)
    {
    }

    /// <summary>
    /// Returns false for a zero capacity and true once a block is allocated; the triple is reset
    /// first, so a zero request leaves an empty vector.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveStringVector(StringVector* self, uint _Capacity)
    {
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 12) = 0;
        if (_Capacity == 0)
        {
            return false;
        }
        // 268435455 nodes of 16 bytes come to 4294967280 bytes, which still fits a 32-bit size;
        // any larger count is handed to ThrowVectorLengthError.
        if (268435455u < _Capacity)
        {
            ThrowVectorLengthError();
        }
        // First and last both point at the new block, so the vector starts empty; end is first
        // plus capacity times 16, e.g. capacity 3 puts end 48 bytes after first.
        DADFCore.CXMLNode* first = AllocateNodes((NodeAllocator*)self, _Capacity);
        *(DADFCore.CXMLNode**)((byte*)self + 4) = first;
        *(DADFCore.CXMLNode**)((byte*)self + 8) = first;
        *(DADFCore.CXMLNode**)((byte*)self + 12) = (DADFCore.CXMLNode*)((byte*)first + (int)_Capacity * 16);
        return true;
    }

    /// <summary>
    /// Destroys only the nodes from first up to last, because capacity past last holds no
    /// constructed nodes, then frees the whole block with a single delete.
    /// </summary>
    internal static unsafe void ClearStringVector(StringVector* self)
    {
        DADFCore.CXMLNode* first = *(DADFCore.CXMLNode**)((byte*)self + 4);
        if (first != null)
        {
            DADFCore.CXMLNode* last = *(DADFCore.CXMLNode**)((byte*)self + 8);
            DADFCore.CXMLNode* node = first;
            // An empty vector (first equal to last) skips destruction but still has its block
            // freed.
            if (node != last)
            {
                do
                {
                    DestroyXmlNode(node);
                    node = (DADFCore.CXMLNode*)((byte*)node + 16);
                } while (node != last);
            }
            // The triple is zeroed after the free, so a second Clear sees a null first and does
            // nothing.
            delete(*(void**)((byte*)self + 4));
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 12) = 0;
    }

    /// <summary>
    /// The allocators keep no state, so constructing, copying or rebinding one just returns self
    /// and ignores the other argument.
    /// </summary>
    internal static unsafe TeAllocator* InitTeAllocator(TeAllocator* self, NodeAllocator* _Al)
    {
        return self;
    }

    internal static unsafe void FinalizeTf(TfAllocator* self)
    {
    }

    internal static unsafe NodeAllocator* GetAllocator(NodeAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// The other allocator is ignored; nothing is copied.
    /// </summary>
    internal static unsafe NodeAllocator* SetAllocator(NodeAllocator* self, NodeAllocator* other)
    {
        return self;
    }

    internal static unsafe NodeIterator* SetNodePointer(NodeIterator* self, DADFCore.CXMLNode* _Ptr)
    {
        *(DADFCore.CXMLNode**)self = _Ptr;
        return self;
    }

    internal static unsafe DADFCore.CXMLNode* GetNodeValue(NodeIterator* self)
    {
        return *(DADFCore.CXMLNode**)self;
    }

    internal static unsafe NodeIteratorSx* AdvanceNodeIteratorSx(NodeIteratorSx* self)
    {
        *(int*)self = *(int*)self + 16;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NodeIteratorEquals(NodeIteratorSx* self, NodeIteratorSx* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    /// <summary>
    /// Matches the limit ReserveStringVector checks before allocating.
    /// </summary>
    internal static unsafe uint GetVectorMaxSize(StringVector* self)
    {
        return 268435455u;
    }

    /// <summary>
    /// Runs the node destructor over the half-open range from _First to _Last without freeing
    /// memory; an empty range does nothing.
    /// </summary>
    internal static unsafe void DestroyNodeRange(StringVector* self, DADFCore.CXMLNode* _First, DADFCore.CXMLNode* _Last)
    {
        DADFCore.CXMLNode* node = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyXmlNode(node);
                node = (DADFCore.CXMLNode*)((byte*)node + 16);
            } while (node != _Last);
        }
    }

    internal static unsafe TfAllocator* InitTfAllocator(TfAllocator* self, NodeAllocator* allocator)
    {
        return self;
    }

    /// <summary>
    /// The count is ignored because delete frees the whole block from its start.
    /// </summary>
    internal static unsafe void FreeNodeBlock(NodeAllocator* self, DADFCore.CXMLNode* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe NodeIteratorSx* SetNodeIterator(NodeIteratorSx* self, DADFCore.CXMLNode* _Ptr)
    {
        *(DADFCore.CXMLNode**)self = _Ptr;
        return self;
    }

    internal static unsafe DADFCore.CXMLNode* GetNodeIterator(NodeIteratorSx* self)
    {
        return *(DADFCore.CXMLNode**)self;
    }

    internal static unsafe uint GetAllocatorMaxSize(NodeAllocator* self)
    {
        return 268435455u;
    }

    /// <summary>
    /// The first argument must be 0; any other value raises a COM error. The result tells whether
    /// the slot holds a pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsApplicationAdminSet(int @null, ApplicationAdminPointer* pointer)
    {
        if (@null != 0)
        {
            _com_issue_error(HResultPointer);
        }
        return *(int*)pointer != 0;
    }

    internal static unsafe void DestroyNodes(DADFCore.CXMLNode* _First, DADFCore.CXMLNode* _Last, NodeAllocator* _Al)
    {
        DADFCore.CXMLNode* node = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyXmlNode(node);
                node = (DADFCore.CXMLNode*)((byte*)node + 16);
            } while (node != _Last);
        }
    }

    /// <summary>
    /// Same check as IsApplicationAdminSet with the arguments in the other order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsApplicationAdminNotNull(ApplicationAdminPointer* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(HResultPointer);
        }
        return *(int*)self != 0;
    }

    /// <summary>
    /// The inverse of IsApplicationAdminNotNull: true when the slot is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsApplicationAdminNull(ApplicationAdminPointer* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(HResultPointer);
        }
        return *(int*)self == 0;
    }

    /// <summary>
    /// Both arguments are unused; the only result is the default tag value.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag GetIteratorTag(DADFCore.CXMLNode** first, DADFCore.CXMLNode** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Steps _First itself forward 16 bytes at a time until it meets _Last.
    /// </summary>
    internal static unsafe void DestroyNodesTagged(DADFCore.CXMLNode* _First, DADFCore.CXMLNode* _Last, NodeAllocator* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                DestroyXmlNode(_First);
                _First = (DADFCore.CXMLNode*)((byte*)_First + 16);
            } while (_First != _Last);
        }
    }

    internal static unsafe void DestroyNode(NodeAllocator* self, DADFCore.CXMLNode* _Ptr)
    {
        DestroyXmlNode(_Ptr);
    }

    internal static unsafe void DestroyNodeValue(DADFCore.CXMLNode* _Ptr)
    {
        DestroyXmlNode(_Ptr);
    }

    /// <summary>
    /// Always runs the destructor, and frees the memory only when bit 0 of flags is set: flags 1
    /// destroys and frees, while 0 or 2 only destroys. The node pointer is returned either way, so
    /// after freeing it no longer refers to live memory.
    /// </summary>
    internal static unsafe void* DeleteNodeOptional(DADFCore.CXMLNode* node, uint flags)
    {
        DestroyXmlNode(node);
        if ((flags & 1u) != 0)
        {
            delete((void*)node);
        }
        return (void*)node;
    }

    /// <summary>
    /// The parent window is not used. The dialog runs modally, and its result is read after it
    /// closes but before the using block disposes it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShowAddInManager(HWND__* parent)
    {
        using (AddInManagerDlg dialog = new AddInManagerDlg())
        {
            dialog.ShowDialog();
            return dialog.GetLaunchCustomizeDlg();
        }
    }

    /// <summary>
    /// Returns the new count from offset 4, unlike the Qo-style AddRef helpers that leave the count
    /// unchanged.
    /// </summary>
    internal static unsafe uint AddRefXx(ComRefCountedXx* self)
    {
        return (uint)InterlockedIncrement((int*)((byte*)self + 4));
    }

    /// <summary>
    /// Here the count sits at offset 0; both this and ReleaseEn return the count after the change.
    /// </summary>
    internal static unsafe uint AddRefEn(ComRefCountedEn* self)
    {
        return (uint)InterlockedIncrement((int*)self);
    }

    internal static unsafe uint ReleaseEn(ComRefCountedEn* self)
    {
        return (uint)InterlockedDecrement((int*)self);
    }

    /// <summary>
    /// These wrappers pair GdipAlloc with GdipFree; memory from AllocGdipMemory should go back
    /// through one of the two free helpers.
    /// </summary>
    internal static unsafe void FreeGdipMemory(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    internal static unsafe void* AllocGdipMemory(uint in_size)
    {
        return GdipAlloc(in_size);
    }

    internal static unsafe void FreeGdipBuffer(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Copies the two 4-byte fields at offsets 0 and 4 and returns self; the three Assign helpers
    /// below use the same layout.
    /// </summary>
    internal static unsafe Gdiplus.SizeF* AssignSizeF(Gdiplus.SizeF* self, Gdiplus.SizeF* size)
    {
        *(float*)self = *(float*)size;
        *(float*)((byte*)self + 4) = *(float*)((byte*)size + 4);
        return self;
    }

    internal static unsafe Gdiplus.Size* AssignSize(Gdiplus.Size* self, Gdiplus.Size* size)
    {
        *(int*)self = *(int*)size;
        *(int*)((byte*)self + 4) = *(int*)((byte*)size + 4);
        return self;
    }

    internal static unsafe Gdiplus.PointF* AssignPointF(Gdiplus.PointF* self, Gdiplus.PointF* point)
    {
        *(float*)self = *(float*)point;
        *(float*)((byte*)self + 4) = *(float*)((byte*)point + 4);
        return self;
    }

    internal static unsafe Gdiplus.Point* AssignPoint(Gdiplus.Point* self, Gdiplus.Point* point)
    {
        *(int*)self = *(int*)point;
        *(int*)((byte*)self + 4) = *(int*)((byte*)point + 4);
        return self;
    }

    /// <summary>
    /// Stores x, y, width and height at offsets 0, 4, 8 and 12.
    /// </summary>
    internal static unsafe Gdiplus.Rect* InitRect(Gdiplus.Rect* self, int x, int y, int width, int height)
    {
        *(int*)self = x;
        *(int*)((byte*)self + 4) = y;
        *(int*)((byte*)self + 8) = width;
        *(int*)((byte*)self + 12) = height;
        return self;
    }

    /// <summary>
    /// A nonzero status is stored at offset 8 and returned; a zero status leaves the stored value
    /// untouched, so an earlier failure stays recorded.
    /// </summary>
    internal static unsafe Gdiplus.Status SetImageStatus(Gdiplus.Image* self, Gdiplus.Status status)
    {
        if ((int)status != 0)
        {
            *(int*)((byte*)self + 8) = (int)status;
            return status;
        }
        return (Gdiplus.Status)0;
    }

    /// <summary>
    /// The native handle slot at offset 0 is cleared before cloning so a failed clone leaves it
    /// null. The clone's status is stored at offset 4 even when it is zero.
    /// </summary>
    internal static unsafe Gdiplus.StringFormat* CloneStringFormat(Gdiplus.StringFormat* self, Gdiplus.StringFormat* source)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = (int)GdipCloneStringFormat(*(Gdiplus.GpStringFormat**)source, (Gdiplus.GpStringFormat**)self);
        return self;
    }

    internal static unsafe void SetNativePath(Gdiplus.GraphicsPath* self, Gdiplus.GpPath* nativePath)
    {
        *(Gdiplus.GpPath**)self = nativePath;
    }

    /// <summary>
    /// Same rule as SetImageStatus, but a path keeps its last status at offset 4.
    /// </summary>
    internal static unsafe Gdiplus.Status SetPathStatus(Gdiplus.GraphicsPath* self, Gdiplus.Status status)
    {
        if ((int)status != 0)
        {
            *(int*)((byte*)self + 4) = (int)status;
            return status;
        }
        return (Gdiplus.Status)0;
    }

    /// <summary>
    /// The native image handle is read from offset 4, and a failure is recorded at offset 8 before
    /// being returned.
    /// </summary>
    internal static unsafe Gdiplus.Status GetImageRawFormat(Gdiplus.Image* self, _GUID* format)
    {
        Gdiplus.Status result;
        Gdiplus.Status status = GdipGetImageRawFormat(*(Gdiplus.GpImage**)((byte*)self + 4), format);
        if ((int)status != 0)
        {
            *(int*)((byte*)self + 8) = (int)status;
            result = status;
        }
        else
        {
            result = (Gdiplus.Status)0;
        }
        return result;
    }

    internal static unsafe void SetNativeImage(Gdiplus.Image* self, Gdiplus.GpImage* nativeImage)
    {
        *(Gdiplus.GpImage**)((byte*)self + 4) = nativeImage;
    }

    /// <summary>
    /// Locks the pixels through the native bitmap at offset 4. The same BitmapData must later be
    /// passed to UnlockBitmapBits to release the lock.
    /// </summary>
    internal static unsafe Gdiplus.Status LockBitmapBits(Gdiplus.Bitmap* self, Gdiplus.Rect* rect, uint flags, int format, Gdiplus.BitmapData* lockedBitmapData)
    {
        Gdiplus.Status result;
        Gdiplus.Status status = GdipBitmapLockBits(*(Gdiplus.GpBitmap**)((byte*)self + 4), rect, flags, format, lockedBitmapData);
        if ((int)status != 0)
        {
            *(int*)((byte*)self + 8) = (int)status;
            result = status;
        }
        else
        {
            result = (Gdiplus.Status)0;
        }
        return result;
    }

    internal static unsafe Gdiplus.Status UnlockBitmapBits(Gdiplus.Bitmap* self, Gdiplus.BitmapData* lockedBitmapData)
    {
        Gdiplus.Status result;
        Gdiplus.Status status = GdipBitmapUnlockBits(*(Gdiplus.GpBitmap**)((byte*)self + 4), lockedBitmapData);
        if ((int)status != 0)
        {
            *(int*)((byte*)self + 8) = (int)status;
            result = status;
        }
        else
        {
            result = (Gdiplus.Status)0;
        }
        return result;
    }

    internal static unsafe IComboBoxHook* GetComboBoxHook(ComboBoxHookPointer* self)
    {
        IComboBoxHook* pointer = *(IComboBoxHook**)self;
        if (pointer == null)
        {
            _com_issue_error(HResultPointer);
        }
        return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsComboBoxHookSet(ComboBoxHookPointer* self)
    {
        return *(int*)self != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDispatchSlotSet(DispatchSlot* self)
    {
        return *(int*)self != 0;
    }

    /// <summary>
    /// Clears the slot before QueryComboBoxHook fills it from unknown, so a tolerated failure
    /// leaves it null.
    /// </summary>
    internal static unsafe ComboBoxHookPointer* InitComboBoxHook(ComboBoxHookPointer* self, IUnknown* unknown)
    {
        *(int*)self = 0;
        int hr = QueryComboBoxHook(self, unknown);
        // As with the application admin pointer, E_NOINTERFACE leaves the hook null without
        // throwing; check IsComboBoxHookSet before GetComboBoxHook.
        if (hr < 0 && hr != -2147467262)
        {
            _com_issue_error(hr);
        }
        return self;
    }

    /// <summary>
    /// The managed Button's GCHandle is stored 256 bytes into the wrapper. If the handle's target
    /// is null the click is dropped, and 0 is returned in both cases.
    /// </summary>
    internal static unsafe int InvokeButtonClick(CCWButton* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self + 256)));
        if (handle.Target != null)
        {
            ((Button)handle.Target).OnClick();
        }
        return 0;
    }

    /// <summary>
    /// Activation also reads the handle at offset 256.
    /// </summary>
    internal static unsafe int InvokeToolActivate(CCWTool* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self + 256)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).OnActivate();
        }
        return 0;
    }

    /// <summary>
    /// The other tool entry points read the handle 12 bytes before self rather than at offset 256,
    /// so they must be given a pointer positioned that way. Event codes passed on are 0 for down, 1
    /// for up and 2 for move.
    /// </summary>
    internal static unsafe int InvokeToolMouseDown(CCWTool* self, int button, int shift, int x, int y)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).InternalMouseEvent(0, button, shift, x, y);
        }
        return 0;
    }

    internal static unsafe int InvokeToolMouseUp(CCWTool* self, int button, int shift, int x, int y)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).InternalMouseEvent(1, button, shift, x, y);
        }
        return 0;
    }

    internal static unsafe int InvokeToolMouseMove(CCWTool* self, int button, int shift, int x, int y)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).InternalMouseEvent(2, button, shift, x, y);
        }
        return 0;
    }

    /// <summary>
    /// Key events pass true for key down and false for key up.
    /// </summary>
    internal static unsafe int InvokeToolKeyDown(CCWTool* self, int keyCode, int shift)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).InternalKeyEvent(true, keyCode, shift);
        }
        return 0;
    }

    internal static unsafe int InvokeToolKeyUp(CCWTool* self, int keyCode, int shift)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).InternalKeyEvent(false, keyCode, shift);
        }
        return 0;
    }

    internal static unsafe int InvokeToolDoubleClick(CCWTool* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).OnDoubleClick();
        }
        return 0;
    }

    /// <summary>
    /// A null out-pointer returns HResultPointer without touching the tool. Otherwise complete gets
    /// -1, the COM true value, only when the tool exists and OnDeactivate returns true, and 0 in
    /// every other case.
    /// </summary>
    internal static unsafe int InvokeToolDeactivate(CCWTool* self, short* complete)
    {
        if (complete == null)
        {
            return HResultPointer;
        }
        short result = 0;
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null && ((Tool)handle.Target).OnDeactivate())
        {
            result = -1;
        }
        *complete = result;
        return 0;
    }

    /// <summary>
    /// The device-context handle is passed on as a signed int.
    /// </summary>
    internal static unsafe int InvokeToolRefresh(CCWTool* self, uint hdc)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((Tool)handle.Target).OnRefresh((int)hdc);
        }
        return 0;
    }

    /// <summary>
    /// Follows the same out-parameter rule as InvokeToolDeactivate: handled gets -1 only when
    /// OnContextMenu returns true.
    /// </summary>
    internal static unsafe int InvokeToolContextMenu(CCWTool* self, int x, int y, short* handled)
    {
        if (handled == null)
        {
            return HResultPointer;
        }
        short result = 0;
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null && ((Tool)handle.Target).OnContextMenu(x, y))
        {
            result = -1;
        }
        *handled = result;
        return 0;
    }

    /// <summary>
    /// Allocates a GCHandle that keeps the stream reachable until FreeStreamHandle runs, and stores
    /// it as a 32-bit int.
    /// </summary>
    internal static unsafe StreamHandle* AllocStreamHandle(StreamHandle* self, MemoryStream stream)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object)stream));
        *(int*)self = handle.ToInt32();
        return self;
    }

    /// <summary>
    /// The slot is zeroed after the handle is freed, so the freed handle value does not stay in it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeStreamHandle(StreamHandle* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Replaces the handle's target in place; no new handle is allocated, so one FreeStreamHandle
    /// still suffices.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe StreamHandle* SetStreamTarget(StreamHandle* self, MemoryStream stream)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
        handle.Target = (object)stream;
        return self;
    }

    internal static unsafe MemoryStream GetStreamTarget(StreamHandle* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
        return (MemoryStream)handle.Target;
    }

    /// <summary>
    /// Returns the same stream object as GetStreamTarget; no copy is made.
    /// </summary>
    internal static unsafe MemoryStream GetStreamTargetCopy(StreamHandle* self)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
        return (MemoryStream)handle.Target;
    }

    /// <summary>
    /// Allocates a handle whose target is null, so the slot holds a live handle with nothing behind
    /// it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NullHandle* AllocNullHandle(NullHandle* self)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object)null));
        *(int*)self = handle.ToInt32();
        return self;
    }

    /// <summary>
    /// The editable flag is a 16-bit value at offset 36, copied out unchanged.
    /// </summary>
    internal static unsafe int GetEditable(CCWComboBox* self, short* editable)
    {
        if (editable == null)
        {
            return HResultPointer;
        }
        *editable = *(short*)((byte*)self + 36);
        return 0;
    }

    /// <summary>
    /// SysAllocString makes a new BSTR from the text at offset 40, which the caller then owns and
    /// must free with SysFreeString. The other text getters work the same way with offsets 68 and
    /// 100.
    /// </summary>
    internal static unsafe int GetWidthText(CCWComboBox* self, char** width)
    {
        if (width == null)
        {
            return HResultPointer;
        }
        *width = SysAllocString(GetTextCStr((FwText*)((byte*)self + 40)));
        return 0;
    }

    internal static unsafe int GetStringForWidth(CCWComboBox* self, char** stringForWidth)
    {
        if (stringForWidth == null)
        {
            return HResultPointer;
        }
        *stringForWidth = SysAllocString(GetTextCStr((FwText*)((byte*)self + 68)));
        return 0;
    }

    /// <summary>
    /// The row count is a 32-bit value at offset 96.
    /// </summary>
    internal static unsafe int GetRowsHigh(CCWComboBox* self, int* rowsHigh)
    {
        if (rowsHigh == null)
        {
            return HResultPointer;
        }
        *rowsHigh = *(int*)((byte*)self + 96);
        return 0;
    }

    internal static unsafe int GetHintText(CCWComboBox* self, char** hintText)
    {
        if (hintText == null)
        {
            return HResultPointer;
        }
        *hintText = SysAllocString(GetTextCStr((FwText*)((byte*)self + 100)));
        return 0;
    }

    internal static unsafe int GetShowCaption(CCWComboBox* self, short* showCaption)
    {
        if (showCaption == null)
        {
            return HResultPointer;
        }
        *showCaption = *(short*)((byte*)self + 128);
        return 0;
    }

    /// <summary>
    /// Combo box events locate their GCHandle 12 bytes before self, the same way the tool events
    /// do.
    /// </summary>
    internal static unsafe int InvokeComboSelChange(CCWComboBox* self, int cookie)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((ComboBox)handle.Target).OnSelChange(cookie);
        }
        return 0;
    }

    /// <summary>
    /// The native string is copied into a managed string up to its terminating zero, so later
    /// changes to the native buffer do not affect it.
    /// </summary>
    internal static unsafe int InvokeComboEditChange(CCWComboBox* self, char* editString)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            ((ComboBox)handle.Target).OnEditChange(new string(editString));
        }
        return 0;
    }

    internal static unsafe int InvokeComboFocus(CCWComboBox* self, short bSet)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self - 12)));
        if (handle.Target != null)
        {
            // Only -1, the COM true value, counts as set; any other value, including 1, is passed
            // on as false.
            bool isSet = bSet == -1;
            ((ComboBox)handle.Target).OnFocus(isSet);
        }
        return 0;
    }
}

/*
 * Makes FwText a project-wide name for std.FwText, so the helpers can write FwText* without a
 * namespace. The rest declares empty structs that only name the targets of native pointers. An
 * empty C# struct has a size of 1, so neither sizeof nor pointer arithmetic on these types matches
 * the native object. The helpers therefore cast to byte* and add byte offsets instead, as
 * GetWideText does. Renaming a type here renames it in every signature that uses it.
 */
global using FwText = std.FwText;

#region Native structs and handles
/// <summary>
/// Native structures, interfaces and GCHandle slots of the host's side. The code reaches them only
/// through pointers and fixed offsets, so each is opaque here.
/// </summary>
internal struct ButtonData { }
/// <summary>
/// Tool and combo box data reach the button load-error trace by cast, so all three are read with
/// the item name at byte offset 8.
/// </summary>
internal struct ToolData { }
internal struct ComboBoxData { }
/// <summary>
/// Each CCW type is the argument of one Destroy*Ccw extern. CCWDockableWindow is also the first
/// argument of the dock state and dock position helpers.
/// </summary>
internal struct CCWButton { }
internal struct CCWTool { }
internal struct CCWComboBox { }
internal struct CCWDockableWindow { }
internal struct CCWExtension { }
internal struct CCWMultiItem { }
internal struct CCWToolPalette { }
internal struct CCWToolbar { }
internal struct CCWMenu { }
/// <summary>
/// Handle types travel as typed pointers; SetButtonTarget, for one, returns the ButtonHandle* it
/// was given.
/// </summary>
internal struct ButtonHandle { }
internal struct ComboBoxHandle { }
internal struct DispatchHandle { }
internal struct DockableHandle { }
internal struct ExtensionHandle { }
internal struct LoaderHandle { }
internal struct MultiItemHandle { }
internal struct NullHandle { }
internal struct StreamHandle { }
internal struct AddInManagerPointer { }
internal struct CommandSlot { }
/// <summary>
/// Slot and pointer types are the first arguments of the query externs: QueryComItemSlot takes a
/// ComItemSlot*, and QueryComItemPointer takes a ComItemPointer*.
/// </summary>
internal struct ComItemSlot { }
internal struct DispatchSlot { }
internal struct DockableWindowSlot { }
internal struct EnumNodeSlot { }
internal struct MenuDefSlot { }
internal struct MultiItemSlot { }
internal struct ToolBarDefSlot { }
internal struct ToolPaletteSlot { }
internal struct UnknownSlot { }
internal struct XmlNodeSlot { }
internal struct ComBstr { }
internal struct ComInterfacePointer { }
internal struct ComItemPointer { }
internal struct ComboBoxHookPointer { }
internal struct CommandBarsPointer { }
internal struct CommandItemPointer { }
internal struct CommandPointer { }
internal struct DocumentPointer { }
/// <summary>
/// CreateApplicationAdminInstance takes an ApplicationAdminPointer* as its first argument.
/// </summary>
internal struct ApplicationAdminPointer { }
internal struct AddInFoldersPointer { }
/// <summary>
/// These ComRef structs have the same names as structs in the ATL namespace below, but they are
/// different types. A pointer to one turns into the other only by an explicit cast.
/// </summary>
internal struct ComRefCountedEn { }
internal struct ComRefCountedXx { }
internal struct ComRefHeader { }
internal struct ComRefHeaderQq { }
internal struct ComRefHeaderQs { }
internal struct ComRefHeaderQu { }
internal struct NativeInt { }
/// <summary>
/// AllocateNodes takes a NodeAllocator* and returns blocks sized at 16 bytes per DADFCore.CXMLNode.
/// </summary>
internal struct NodeAllocator { }
internal struct NodeIterator { }
internal struct NodeIteratorSx { }
internal struct StringVector { }
internal struct TeAllocator { }
internal struct TfAllocator { }
internal struct CZipArchive { }
/// <summary>
/// The nested GuidEntry types are the 24-byte elements handed out by the item and sub-item block
/// allocators. ItemList.GuidEntry and SubItemList.GuidEntry are distinct types.
/// </summary>
internal struct ItemList { internal struct GuidEntry { } }
internal struct SubItemList { internal struct GuidEntry { } }
internal struct _bstr_t { internal struct Data_t { } }
/// <summary>
/// AllocateGuidBlock counts a GUID as 16 bytes, although sizeof(_GUID) is 1 here.
/// </summary>
internal struct _GUID { }
/// <summary>
/// COM interfaces are declared as structs rather than C# interfaces. An IUnknown* is therefore a
/// raw pointer that the runtime neither reference-counts nor marshals.
/// </summary>
internal struct IUnknown { }
internal struct IDispatch { }
internal struct IStream { }
internal struct IPersist { }
internal struct IPersistStream { }
internal struct IMalloc { }
internal struct IAddInManager { }
internal struct IApplicationAdmin { }
internal struct IComboBoxHook { }
internal struct ICommand { }
internal struct ICommandBars { }
internal struct ICommandItem { }
internal struct IDockableWindowDef { }
internal struct IDocument { }
internal struct IEnumAddInFolders { }
internal struct IEnumNode { }
internal struct IMenuDef { }
internal struct IMultiItem { }
internal struct IToolBarDef { }
internal struct IToolPalette { }
internal struct IXMLNode { }
internal struct tagVARIANT { }
internal struct tagBITMAPINFO { }
/// <summary>
/// The Win32 handle types serve only as pointer targets, such as HWND__* for a window.
/// </summary>
internal struct HWND__ { }
internal struct HDC__ { }
internal struct HKEY__ { }
internal struct HICON__ { }
internal struct HBITMAP__ { }
internal struct HINSTANCE__ { }
internal struct _ITEMIDLIST { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct _SHELLEXECUTEINFOW { }
internal struct _ULARGE_INTEGER { }
internal struct _browseinfoW { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
#endregion

namespace std
{
    /// <summary>
    /// Standard-library containers, iterators and allocators of the native side: opaque.
    /// </summary>
    internal struct FwText { }
    internal struct GuidVector { }
    internal struct ItemEntryVector { }
    internal struct SubItemEntryVector { }
    internal struct PointerIterator { }
    internal struct GuidIterator { }
    internal struct ItemEntryIterator { }
    internal struct SubItemEntryIterator { }
    internal struct ItemEntryVectorIterator { }
    internal struct SubItemEntryVectorIterator { }
    internal struct AllocatorK { }
    internal struct AllocatorO { }
    internal struct AllocatorQ { }
    internal struct AllocatorR { }
    internal struct AllocatorT { }
    internal struct AllocatorW { }
    /// <summary>
    /// GuidAllocator, ItemEntryAllocator and SubItemEntryAllocator are the allocator types taken by
    /// the three block allocators, one per vector kind.
    /// </summary>
    internal struct GuidAllocator { }
    internal struct ItemEntryAllocator { }
    internal struct SubItemEntryAllocator { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Undefined_move_tag { }
    internal struct random_access_iterator_tag { }
    internal struct NarrowString { }
    internal struct Buffer { }
    internal struct exception { }
    internal struct locale { internal struct facet { } }
}

namespace ATL
{
    /// <summary>
    /// Object-root, critical-section and wrapper-slot layouts of the native COM objects: opaque.
    /// </summary>
    internal struct CComAutoDeleteCriticalSection { }
    internal struct CComCriticalSection { }
    internal struct CComFakeCriticalSection { }
    internal struct CComSafeDeleteCriticalSection { }
    internal struct CComObjectRootBase { }
    /// <summary>
    /// _ATL_INTMAP_ENTRY* is the entry table argument of AtlInternalQueryInterface.
    /// </summary>
    internal struct _ATL_INTMAP_ENTRY { }
    internal struct ComRefCountedEn { }
    internal struct ComRefHeader { }
    internal struct ComRefHeaderQq { }
    internal struct ComRefHeaderQs { }
    internal struct ComRefHeaderQu { }
    internal struct RefCountHolder { }
    internal struct RefCountedA { }
    internal struct RefCountedB { }
    internal struct RefCountedC { }
    internal struct RefCountedD { }
    internal struct RefCountedE { }
    internal struct ButtonWrapperSlot { }
    internal struct ComboWrapperSlot { }
    internal struct DockableWrapperSlot { }
    internal struct ExtensionWrapperSlot { }
    internal struct MenuWrapperSlot { }
    internal struct MultiItemWrapperSlot { }
    internal struct ToolPaletteWrapperSlot { }
    internal struct ToolWrapperSlot { }
    internal struct ToolbarWrapperSlot { }
}

namespace DADFCore
{
    /// <summary>
    /// The native XML document and node: opaque.
    /// </summary>
    internal struct CXMLDoc { }
    internal struct CXMLNode { }
}

namespace ESRISxS
{
    /// <summary>
    /// The native installation record: opaque.
    /// </summary>
    internal struct Installation { }
}

namespace Gdiplus
{
    /// <summary>
    /// GDI+ wrappers read at fixed offsets; Status is the GDI+ result code (0 is Ok).
    /// </summary>
    internal enum Status { }
    /// <summary>
    /// Point, Size, Image and Bitmap here share names with System.Drawing types, so a file that
    /// imports both namespaces must qualify them. Status declares no members, so results appear
    /// only as numbers cast to it.
    /// </summary>
    internal struct Bitmap { }
    internal struct BitmapData { }
    internal struct GpBitmap { }
    internal struct GpImage { }
    internal struct GpPath { }
    internal struct GpStringFormat { }
    internal struct GraphicsPath { }
    internal struct Image { }
    internal struct Point { }
    internal struct PointF { }
    internal struct Rect { }
    internal struct Size { }
    internal struct SizeF { }
    internal struct StringFormat { }
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// The module's start-up progress; State is its native enumeration.
    /// </summary>
    internal struct Progress { internal enum State { } }
}

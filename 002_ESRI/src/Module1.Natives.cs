internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static at one address for the life of the application
    /// domain. Native code in the module can therefore hold a raw pointer to it, and passing that
    /// pointer to InterlockedIncrement or InterlockedDecrement stays valid across garbage
    /// collections. Nothing in the declaration synchronizes access, so readers and writers on
    /// different threads must coordinate themselves.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ProgressIndex;
    /// <summary>
    /// Pinned at a fixed address like the other statics here, so native code can read or write this
    /// Progress.State value through a pointer without a managed handle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State CurrentState;
    /// <summary>
    /// A managed bool occupies one byte in memory. Native code that reaches this field through its
    /// fixed address must treat it as a one-byte flag, not a four-byte Win32 BOOL.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool IsInitialized;
    /// <summary>
    /// Another Progress.State kept at a fixed address, so native code can reach it through a
    /// pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State PendingState;
    /// <summary>
    /// An int at a fixed address. Its address can be handed to InterlockedIncrement or
    /// InterlockedDecrement, which need a stable, 4-byte-aligned int.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int StepCount;
    /// <summary>
    /// A Progress.State value that native code can reach by pointer because it never moves.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State PreviousState;
    /// <summary>
    /// Kept at a fixed address for the same pointer-access reason as the other state fields.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State FinalState;
    /// <summary>
    /// Pointer-sized, so its width follows the process: 4 bytes in a 32-bit process and 8 in a
    /// 64-bit one. The field keeps whatever address native code stores here; the runtime does not
    /// track or free what it points to.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* FiberHandle;
    /// <summary>
    /// An int at a fixed address, suitable as the target of the interlocked helpers declared below.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ThreadCount;

    /// <summary>
    /// Has no DllImport, so MethodImplOptions.Unmanaged means its body is native code inside this
    /// module rather than a named DLL export. PreserveSig hands back the raw pointer result with no
    /// HRESULT-to-exception translation.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static unsafe extern void* _getFiberPtrId();
    /// <summary>
    /// Cdecl matches the CRT export: the caller pops the single int argument. The CRT reports
    /// runtime error number p0 and ends the process, so control does not come back to the caller.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);
    /// <summary>
    /// Native code within the module. It sets up the CRT value used by stack buffer-overrun checks,
    /// so it has to run before any function that relies on that value executes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    /// <summary>
    /// p0 is in milliseconds. Passing 0 gives up the rest of the current time slice, and 0xFFFFFFFF
    /// (INFINITE) never returns. SuppressUnmanagedCodeSecurity skips the per-call security stack
    /// walk, which is why all these declarations carry it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);
    /// <summary>
    /// Native body inside the module, with no DllImport. This overload takes a message plus an
    /// inner System.Exception; the next overload takes only the message.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowLoadException(string p0, System.Exception p1);
    /// <summary>
    /// Message-only overload of ThrowLoadException; the runtime picks between the two by argument
    /// count.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowLoadException(string p0);
    /// <summary>
    /// Native method with no arguments and no result. Any effect it has is on state held by native
    /// code or on the fixed-address statics above.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ReleaseModule();
    /// <summary>
    /// Takes two managed exceptions across the boundary. The marshaller passes them as object
    /// references, which native code here receives through the module's mixed managed/native
    /// calling path.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedLoadException(System.Exception p0, System.Exception p1);
    /// <summary>
    /// The marshaller turns the EventHandler delegate into a callable pointer. If native code keeps
    /// that pointer after the call returns, the managed side must keep the delegate reachable, or
    /// the pointer dangles once the delegate is collected.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void RegisterUninitializer(System.EventHandler p0);
    /// <summary>
    /// Runs the CRT's registered atexit/onexit handlers and flushes streams without ending the
    /// process. Calling it a second time would run shutdown work against already torn-down CRT
    /// state.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    /// <summary>
    /// Bound by the decorated C++ export name because the CRT exports terminate as a C++ function.
    /// Its default handler calls abort, so it does not return.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "?terminate@@YAXXZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    /// <summary>
    /// Encodes p0 with a per-process secret value so that a stored function pointer cannot be
    /// called as-is. Only _decode_pointer restores it: decode(encode(p)) == p.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_encode_pointer", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);
    /// <summary>
    /// Reverses _encode_pointer. Decoding a value that was never encoded yields an unrelated
    /// address.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_decode_pointer", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);
    /// <summary>
    /// Returns what null encodes to, which is not zero. A stored encoded pointer has to be compared
    /// against this value, not against null, to test for "empty".
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();
    /// <summary>
    /// Native method inside the module; it takes and returns a std.locale.facet pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.locale.facet* ReleaseFacet(std.locale.facet* p0);
    /// <summary>
    /// Copy-construction shape: p0 is the storage to fill, p1 is the source of the same type, and
    /// the result has the same pointer type. The storage behind p0 belongs to the caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NarrowString* ConstructNarrowString(std.NarrowString* p0, std.NarrowString* p1);
    /// <summary>
    /// Paired by name with the ConstructNarrowString overloads. It takes the address of the string
    /// object and returns nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyNarrowString(std.NarrowString* p0);
    /// <summary>
    /// Returns 8-bit characters. Reading them on the managed side needs an ANSI-aware conversion
    /// such as Marshal.PtrToStringAnsi, not the UTF-16 char* helpers used for FwText.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* NarrowStringData(std.NarrowString* p0);
    /// <summary>
    /// The size is a 32-bit unsigned value, so one request is capped below 4 GB. The result is a
    /// raw native pointer the garbage collector does not track.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* Allocate(uint p0);
    /// <summary>
    /// Native release routine for a void* block. A block should go back through the routine
    /// matching the one that produced it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void Deallocate(void* p0);
    /// <summary>
    /// A second native release entry taking a raw block pointer. It is distinct from Deallocate, so
    /// the two are not interchangeable by signature alone.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseBlock(void* p0);
    /// <summary>
    /// Passes a single int code to native code inside the module; no result comes back.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ReportError(int p0);
    /// <summary>
    /// Same shape as ReportError: one int code in, nothing returned.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ReportFailure(int p0);
    /// <summary>
    /// Copy-construction shape for std.exception: p0 is the target storage, p1 the source, and the
    /// result is a pointer of the same type.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);
    /// <summary>
    /// Takes the address of a std.exception object and returns nothing; it pairs by name with the
    /// ConstructException overloads.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(std.exception* p0);
    /// <summary>
    /// Raises SIGABRT and ends the process with exit code 3 unless a handler intervenes. atexit
    /// handlers are not run, unlike with _cexit.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "abort", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void abort();
    /// <summary>
    /// A structured-exception filter used while frames unwind. Its int result follows the filter
    /// convention: 1 runs the handler, 0 keeps searching, and -1 resumes execution.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    /// <summary>
    /// In C#, char* is a pointer to 16-bit UTF-16 units, so p1 must be a NUL-terminated wide
    /// string, not the 8-bit data used by NarrowString.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* AssignText(FwText* p0, char* p1);
    /// <summary>
    /// Copy shape for std.Buffer: p0 is the target, p1 the source, and a pointer of the same type
    /// comes back.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.Buffer* CopyBuffer(std.Buffer* p0, std.Buffer* p1);
    /// <summary>
    /// Returns wide characters. new string(char*) copies up to the first NUL into a managed string
    /// that no longer depends on the native text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* TextData(FwText* p0);
    /// <summary>
    /// Returns null when the free succeeds and the same handle when it fails. A null argument is
    /// accepted. Memory from other allocators, such as a BSTR or CoTaskMem block, must not be freed
    /// here.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* p0);
    /// <summary>
    /// Reports how many bytes a caller must reserve to hold a C++ exception's bookkeeping. That
    /// buffer is later passed to __CxxRegisterExceptionObject and __CxxUnregisterExceptionObject.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    /// <summary>
    /// Nonzero when the exception record behind p0 is a rethrow of the current C++ exception rather
    /// than a new throw.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);
    /// <summary>
    /// Releases what InitializeCriticalSection set up. The section must not be owned by any thread,
    /// or used again, after this call unless it is initialized anew.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "DeleteCriticalSection", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// A null pointer is accepted and ignored. Any other pointer must come from the SysAlloc
    /// family, because the length prefix sits just before it. Freed by the runtime, which calls oleaut32's
    /// SysFreeString where there is one and frees its own BSTRs where there is none (Mono).
    /// </summary>
    public static unsafe void SysFreeString(char* p0)
    {
        // new IntPtr(p0) wraps the raw pointer unchanged. After FreeBSTR the pointer must not be
        // read or freed again, and a second free of the same BSTR corrupts the BSTR heap.
        System.Runtime.InteropServices.Marshal.FreeBSTR(new System.IntPtr(p0));
    }
    /// <summary>
    /// Counts bytes in the payload, excluding the 4-byte length prefix and the terminator; a null
    /// BSTR gives 0. A BSTR holding "AB" reports 4 here and 2 from SysStringLen.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "SysStringByteLen", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringByteLen(char* p0);
    /// <summary>
    /// Declared StdCall because the CRT's x86 export uses that convention. p0 is the thrown object
    /// and p1 describes its type for matching catch clauses. The call raises an exception instead
    /// of returning normally.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    /// <summary>
    /// Returns an HRESULT: 0 (S_OK) means the object is now running. Negative values are failures
    /// and are left to the caller to check, since nothing here converts them to exceptions.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "OleRun", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int OleRun(IUnknown* p0);
    /// <summary>
    /// Native code inside the module, kept with PreserveSig. It takes an HRESULT and raises a C++
    /// COM error exception carrying it, so the call does not return normally.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _com_issue_error(int p0);
    /// <summary>
    /// Closes what __CxxRegisterExceptionObject opened for the same buffer p0. p1 is an int flag
    /// passed through to the CRT.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    /// <summary>
    /// The C++ catch-matching filter: it decides from the exception record and type information
    /// whether a given handler accepts the exception. Its int result uses the same filter
    /// convention as __FrameUnwindFilter.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    /// <summary>
    /// Sets the variant's type to VT_EMPTY without freeing anything. Calling it on a variant that
    /// already holds a BSTR or interface leaks that content; VariantClear is the call that releases
    /// it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantInit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void VariantInit(tagVARIANT* p0);
    /// <summary>
    /// Copies p1 bytes verbatim, with no ANSI-to-Unicode conversion, and appends a NUL. With p1 =
    /// 3, SysStringByteLen gives 3 and SysStringLen gives 1. A null p0 allocates the length with
    /// contents left uninitialized.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "SysAllocStringByteLen", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);
    /// <summary>
    /// Registers the buffer sized by __CxxQueryExceptionSize as the active C++ exception object.
    /// Each registration pairs with one __CxxUnregisterExceptionObject on the same buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    /// <summary>
    /// The CRT helper behind C++ dynamic_cast. It works from the object pointer p0, an offset p1,
    /// and the source and target type descriptors p2 and p3; a failed pointer cast returns null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__RTDynamicCast", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
    /// <summary>
    /// Clears p0 first, then deep-copies p1 into it: a BSTR is duplicated and an interface gets an
    /// AddRef. p0 must therefore already be initialized, for example by VariantInit. The result is
    /// an HRESULT.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantCopy", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);
    /// <summary>
    /// Atomically decrements *p0 and returns the new value, so a count at 1 comes back as 0. p0
    /// must stay put and be 4-byte aligned, which the fixed-address int statics satisfy.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "InterlockedDecrement", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* p0);
    /// <summary>
    /// Atomically increments *p0 and returns the new value: *p0 = 1 yields 2. Two threads racing
    /// from 1 see 2 and 3, never both 2.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "InterlockedIncrement", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedIncrement(int* p0);
    /// <summary>
    /// p0 is the CLSID and p1 the outer IUnknown (null when not aggregating). p2 holds CLSCTX flags
    /// and p3 the IID. p4 receives an interface holding one reference the caller must Release. COM
    /// has to be initialized on the calling thread, or the HRESULT reports that it is not.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CoCreateInstance", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);
    /// <summary>
    /// Frees what the variant holds (BSTR, interface, array) and sets it to VT_EMPTY. Returns an
    /// HRESULT, and fails on a variant with an invalid type.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantClear", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantClear(tagVARIANT* p0);
    /// <summary>
    /// Returns the exception's message as 8-bit characters. The pointer refers into exception-owned
    /// storage, so it should be copied before that exception is destroyed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* ExceptionMessage(std.exception* p0);
    /// <summary>
    /// A null input returns null, not an empty BSTR. Made by the runtime, which calls oleaut32 where there is one
    /// and lays out the same length-prefixed string itself where there is none (Mono).
    /// </summary>
    public static unsafe char* SysAllocString(char* p0)
    {
        // A null input returns early because new string(char*) would otherwise treat a null
        // pointer as an empty string and produce an empty BSTR instead of null.
        if (p0 == null)
        {
            // Callers and SysStringLen both treat a null BSTR as a zero-length string, so
            // returning null here stays compatible with later length queries.
            return null;
        }
        // new string(p0) reads up to the first NUL, so characters after an embedded NUL are lost.
        // The new BSTR belongs to the caller and is released through SysFreeString. For input
        // "AB", SysStringLen later reports 2.
        return (char*)System.Runtime.InteropServices.Marshal.StringToBSTR(new string(p0)).ToPointer();
    }
    /// <summary>
    /// Constructs a NarrowString in p0 from a NUL-terminated 8-bit C string p1, instead of copying
    /// from another NarrowString.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NarrowString* ConstructNarrowString(std.NarrowString* p0, sbyte* p1);
    /// <summary>
    /// Constructs an empty FwText in the storage at p0 and returns the same pointer type.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* ConstructText(FwText* p0);
    /// <summary>
    /// Constructs an FwText at p0 from the NUL-terminated UTF-16 string p1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* ConstructText(FwText* p0, char* p1);
    /// <summary>
    /// Takes the address of an FwText and returns nothing; it pairs by name with the three
    /// ConstructText overloads.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyText(FwText* p0);
    /// <summary>
    /// Reached when a pure virtual function is called through an object whose derived part is not
    /// yet built or is already destroyed. The CRT reports the error and ends the process.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_purecall", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();
    /// <summary>
    /// Nonzero on success. A GDI object still selected into a device context cannot be deleted, so
    /// it must be selected out before this call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DeleteObject(void* p0);
    /// <summary>
    /// Must run once before a critical section is entered. Initializing a section that is already
    /// in use corrupts it, and each initialization pairs with one DeleteCriticalSection.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "InitializeCriticalSection", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// p2 counts characters, not bytes, and the braced GUID form needs 39: 38 characters plus the
    /// NUL. Returns the number of characters written including the NUL, or 0 if the buffer is too
    /// small.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "StringFromGUID2", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringFromGUID2(_GUID* p0, char* p1, int p2);
    /// <summary>
    /// Compares p2 bytes and returns a negative, zero or positive result. Comparing two _GUID
    /// values needs p2 = 16; the bytes are compared without regard to field meaning.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "memcmp", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcmp(void* p0, void* p1, uint p2);
    /// <summary>
    /// Constructs a std.exception at p0 from a pointer to an 8-bit message pointer; the extra level
    /// of indirection matches the sbyte** parameter.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);
    /// <summary>
    /// Default-constructs a std.exception at p0, with no message supplied.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* p0);
    /// <summary>
    /// Case-insensitive UTF-16 comparison. Returns &lt;0, 0 or &gt;0, so "abc" against "ABC" gives
    /// 0. Both strings must be NUL-terminated.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_wcsicmp", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _wcsicmp(char* p0, char* p1);
    /// <summary>
    /// Counts UTF-16 characters, excluding the prefix and terminator; a null BSTR gives 0. It reads
    /// the length prefix rather than scanning for a NUL, so embedded NULs are counted.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "SysStringLen", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringLen(char* p0);
    /// <summary>
    /// Constructs a CXMLNode in the storage at p0 and returns the same pointer type.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe DADFCore.CXMLNode* ConstructXmlNode(DADFCore.CXMLNode* p0);
    /// <summary>
    /// Takes a CXMLNode address and returns nothing; it pairs by name with ConstructXmlNode.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyXmlNode(DADFCore.CXMLNode* p0);
    /// <summary>
    /// Copy-construction shape for FwText: p0 is the target and p1 the source.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* ConstructText(FwText* p0, FwText* p1);
    /// <summary>
    /// Appends another FwText (p1) to p0 and returns an FwText pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* AppendText(FwText* p0, FwText* p1);
    /// <summary>
    /// Appends the NUL-terminated UTF-16 string p1 to p0.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* AppendText(FwText* p0, char* p1);
    /// <summary>
    /// Takes an FwText and a wide string, like AppendText, but is a separate native entry point, so
    /// the two must not be assumed to give the same result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe FwText* CombineText(FwText* p0, char* p1);
    /// <summary>
    /// Returns a Win32 error code directly, 0 (ERROR_SUCCESS) on success, rather than through
    /// GetLastError. Each key opened by RegOpenKeyExW is closed here once.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegCloseKey(HKEY__* p0);
    /// <summary>
    /// Nonzero on success. Each process handle obtained from ShellExecuteExW is closed exactly
    /// once.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* p0);
    /// <summary>
    /// Binds the same _wcsicmp export as the method above under a second name, so both give
    /// identical results.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_wcsicmp", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcsicmp(char* p0, char* p1);
    /// <summary>
    /// Uppercases p0 in place and returns the same pointer, so the caller's buffer is modified
    /// rather than copied.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_wcsupr", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* _wcsupr(char* p0);
    /// <summary>
    /// p2 is reserved and must be 0, p3 is the access mask, and p4 receives the opened key. Failure
    /// comes back as the returned Win32 error code, not through Marshal.GetLastWin32Error. A
    /// successful open pairs with RegCloseKey.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegOpenKeyExW(HKEY__* p0, char* p1, uint p2, uint p3, HKEY__** p4);
    /// <summary>
    /// p1 must hold at least MAX_PATH (260) characters. Returns nonzero on success and zero for
    /// items with no file-system path.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHGetPathFromIDListW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SHGetPathFromIDListW(_ITEMIDLIST* p0, char* p1);
    /// <summary>
    /// Receives the shell's allocator, whose Free method releases PIDLs returned by
    /// SHBrowseForFolderW. The allocator interface must itself be released afterward.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHGetMalloc", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SHGetMalloc(IMalloc** p0);
    /// <summary>
    /// p1 selects the folder by CSIDL, p2 is an access token (null for the current user) and p3
    /// holds flags. p4 must hold MAX_PATH (260) characters. The result is an HRESULT.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHGetFolderPathW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SHGetFolderPathW(HWND__* p0, int p1, void* p2, uint p3, char* p4);
    /// <summary>
    /// Joins the two parts with a backslash only where one is missing: "C:\dir" plus "a.xml" gives
    /// "C:\dir\a.xml". p0 must have room for MAX_PATH characters. Returns nonzero on success.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shlwapi.dll", EntryPoint = "PathAppendW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PathAppendW(char* p0, char* p1);
    /// <summary>
    /// MarshalAs U1 reads the result as a one-byte native bool. Without it the default bool
    /// marshalling reads a four-byte Win32 BOOL and could pick up stray upper bytes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern bool CheckEnvironment();
    /// <summary>
    /// A null p0 names the running executable. p2 counts characters, and the result is the number
    /// copied without the NUL; a result equal to p2 means the path was truncated.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);
    /// <summary>
    /// Nonzero for roots: "C:\" and "\\server\share" count as roots, "C:\dir" does not.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shlwapi.dll", EntryPoint = "PathIsRootW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PathIsRootW(char* p0);
    /// <summary>
    /// While the process is still running the code reads STILL_ACTIVE (259), so a caller waits with
    /// WaitForSingleObject first to get the real exit code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetExitCodeProcess", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetExitCodeProcess(void* p0, uint* p1);
    /// <summary>
    /// Returns nonzero on success. When the info structure requests a process handle, that handle
    /// comes back in the structure and must later go to CloseHandle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "ShellExecuteExW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ShellExecuteExW(_SHELLEXECUTEINFOW* p0);
    /// <summary>
    /// Returns a Win32 error code directly. p5 is an in/out byte count; passing null data first
    /// asks for the size. A REG_SZ value "abc" needs 8 bytes, three UTF-16 characters plus the NUL,
    /// and stored strings are not guaranteed to carry that NUL.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegQueryValueExW(HKEY__* p0, char* p1, uint* p2, uint* p3, byte* p4, uint* p5);
    /// <summary>
    /// Returns a one-byte bool marshalled as U1. The node text is written into the FwText at p1,
    /// which must already be constructed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool GetNodeText(DADFCore.CXMLNode* p0, FwText* p1);
    /// <summary>
    /// p1 names the attribute as a wide string, and its value is written into p2. The bool result,
    /// marshalled as U1, reports whether a value was produced.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool GetNodeAttribute(DADFCore.CXMLNode* p0, char* p1, FwText* p2);
    /// <summary>
    /// Writes the node's name into p1 and reports the outcome as a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool GetNodeName(DADFCore.CXMLNode* p0, FwText* p1);
    /// <summary>
    /// Fills the StringVector at p1 using node p0 and the wide-string argument p2, and reports the
    /// outcome as a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool GetChildValues(DADFCore.CXMLNode* p0, StringVector* p1, char* p2);
    /// <summary>
    /// Constructs a CXMLDoc at p0 and returns the same pointer type; the load and select calls
    /// below take that object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe DADFCore.CXMLDoc* ConstructXmlDoc(DADFCore.CXMLDoc* p0);
    /// <summary>
    /// Takes a CXMLDoc address and returns nothing; it pairs by name with ConstructXmlDoc.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyXmlDoc(DADFCore.CXMLDoc* p0);
    /// <summary>
    /// Takes two wide-string arguments for the document at p0 and returns a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool LoadXmlDoc(DADFCore.CXMLDoc* p0, char* p1, char* p2);
    /// <summary>
    /// Takes a CXMLDoc pointer and returns nothing; it is a separate entry from DestroyXmlDoc.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseXmlDoc(DADFCore.CXMLDoc* p0);
    /// <summary>
    /// Uses the wide-string p1 against document p0, writes the result into the CXMLNode at p2, and
    /// reports the outcome as a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool SelectXmlNode(DADFCore.CXMLDoc* p0, char* p1, DADFCore.CXMLNode* p2);
    /// <summary>
    /// Both the bool parameter and the result are marshalled as single bytes, so native code sees 0
    /// or 1 rather than a four-byte BOOL.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool CheckPath(char* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);
    /// <summary>
    /// Returns null when the user cancels. A non-null PIDL is converted with SHGetPathFromIDListW
    /// and then freed through the IMalloc from SHGetMalloc. COM must be initialized on the calling
    /// thread.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHBrowseForFolderW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe _ITEMIDLIST* SHBrowseForFolderW(_browseinfoW* p0);
    /// <summary>
    /// A null p0 returns the executable's handle. No reference count is added, so the handle is not
    /// passed to FreeLibrary.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetModuleHandleW(char* p0);
    /// <summary>
    /// Returns a pointer into the same buffer rather than a copy: "C:\a\b.txt" yields a pointer to
    /// "b.txt". That pointer is only as long-lived as p0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shlwapi.dll", EntryPoint = "PathFindFileNameW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* PathFindFileNameW(char* p0);
    /// <summary>
    /// p1 is in milliseconds, and 0xFFFFFFFF waits forever. Returns 0 (WAIT_OBJECT_0) once the
    /// object is signalled and 258 (WAIT_TIMEOUT) if time runs out.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint WaitForSingleObject(void* p0, uint p1);
    /// <summary>
    /// Constructs a CZipArchive at p0 using the wide-string argument p1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CZipArchive* ConstructZipArchive(CZipArchive* p0, char* p1);
    /// <summary>
    /// Takes a CZipArchive address and returns nothing; it pairs by name with ConstructZipArchive.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyZipArchive(CZipArchive* p0);
    /// <summary>
    /// Takes the archive object and a wide string and returns a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool OpenZipArchive(CZipArchive* p0, char* p1);
    /// <summary>
    /// Uses the wide-string p1 with archive p0 and writes an IStream pointer into p2. The bool
    /// result is marshalled as a single byte.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool ExtractZipEntry(CZipArchive* p0, char* p1, IStream** p2);
    /// <summary>
    /// Fills the ESRISxS.Installation structure at p0 and returns a one-byte bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool FindInstallation(ESRISxS.Installation* p0);
    /// <summary>
    /// Synchronous: it returns only after the target window procedure handles the message. A window
    /// owned by another thread blocks the caller until that thread processes it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SendMessageW(HWND__* p0, uint p1, uint p2, int p3);
    /// <summary>
    /// Edits p0 in place, removing only the last extension: "a.tar.gz" becomes "a.tar".
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shlwapi.dll", EntryPoint = "PathRemoveExtensionW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void PathRemoveExtensionW(char* p0);
    /// <summary>
    /// On success it returns the length without the NUL. If p2 is too small it returns the size
    /// needed including the NUL, so a 4-character value with p2 = 2 returns 5. A missing variable
    /// returns 0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetEnvironmentVariableW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetEnvironmentVariableW(char* p0, char* p1, uint p2);
    /// <summary>
    /// Nonzero for paths beginning with two backslashes, such as "\\server\share"; drive-letter
    /// paths return 0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shlwapi.dll", EntryPoint = "PathIsUNCW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PathIsUNCW(char* p0);
    /// <summary>
    /// Deletes a device context made by CreateCompatibleDC. Objects selected into it should be
    /// selected out first so that they can be deleted separately.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteDC", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DeleteDC(HDC__* p0);
    /// <summary>
    /// p3 receives a pointer to the pixel bits, which the bitmap owns and which stay valid until
    /// DeleteObject frees the bitmap. p2 selects how the colour table is read.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateDIBSection", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HBITMAP__* CreateDIBSection(HDC__* p0, tagBITMAPINFO* p1, uint p2, void** p3, void* p4, uint p5);
    /// <summary>
    /// Drains GDI's pending drawing work so that direct reads or writes of DIB section bits see the
    /// finished result.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GdiFlush", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int GdiFlush();
    /// <summary>
    /// A null p0 creates a memory DC compatible with the screen. It is released with DeleteDC, not
    /// with DeleteObject.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HDC__* CreateCompatibleDC(HDC__* p0);
    /// <summary>
    /// Takes a byte buffer with an int length, a one-byte bool option and an IStream** output; it
    /// returns an int result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CreateMemoryStream(byte* p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2, IStream** p3);
    /// <summary>
    /// Writes the GUID of the image's file format into p1. Like every flat GDI+ call here, the
    /// result is a Gdiplus.Status where 0 means Ok.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipGetImageRawFormat", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImageRawFormat(Gdiplus.GpImage* p0, _GUID* p1);
    /// <summary>
    /// Writes the width in pixels to p1; the value is valid only when the returned Status is Ok.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipGetImageWidth", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImageWidth(Gdiplus.GpImage* p0, uint* p1);
    /// <summary>
    /// Writes a new, independent image into p1. The clone is released separately with
    /// GdipDisposeImage.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipCloneImage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCloneImage(Gdiplus.GpImage* p0, Gdiplus.GpImage** p1);
    /// <summary>
    /// p1 is the rectangle to lock, p2 the ImageLockMode flags and p3 the pixel format. p4 receives
    /// the scan pointer and stride, which may be negative for bottom-up data. Each successful lock
    /// pairs with GdipBitmapUnlockBits on the same BitmapData.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipBitmapLockBits", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipBitmapLockBits(Gdiplus.GpBitmap* p0, Gdiplus.Rect* p1, uint p2, int p3, Gdiplus.BitmapData* p4);
    /// <summary>
    /// Writes a new string format into p1 that is owned separately from p0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipCloneStringFormat", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCloneStringFormat(Gdiplus.GpStringFormat* p0, Gdiplus.GpStringFormat** p1);
    /// <summary>
    /// Writes a new path into p1 that is owned separately from p0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipClonePath", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipClonePath(Gdiplus.GpPath* p0, Gdiplus.GpPath** p1);
    /// <summary>
    /// Releases a GDI+ image, including bitmaps and clones. The pointer must not be used afterward.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipDisposeImage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipDisposeImage(Gdiplus.GpImage* p0);
    /// <summary>
    /// Memory from GDI+'s own allocator; it is returned only through GdipFree, not through
    /// Deallocate or LocalFree.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipAlloc", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GdipAlloc(uint p0);
    /// <summary>
    /// Ends the lock taken by GdipBitmapLockBits and, for write locks, commits the edited pixels
    /// back to the bitmap.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipBitmapUnlockBits", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipBitmapUnlockBits(Gdiplus.GpBitmap* p0, Gdiplus.BitmapData* p1);
    /// <summary>
    /// Writes the pixel format as an int code to p1.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipGetImagePixelFormat", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImagePixelFormat(Gdiplus.GpImage* p0, int* p1);
    /// <summary>
    /// Decodes a bitmap from the stream and writes it to p1 without applying colour management.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipCreateBitmapFromStream", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateBitmapFromStream(IStream* p0, Gdiplus.GpBitmap** p1);
    /// <summary>
    /// Writes the height in pixels to p1; the value is valid only when the returned Status is Ok.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipGetImageHeight", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImageHeight(Gdiplus.GpImage* p0, uint* p1);
    /// <summary>
    /// Same as GdipCreateBitmapFromStream, except that any embedded colour profile is applied while
    /// decoding.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipCreateBitmapFromStreamICM", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateBitmapFromStreamICM(IStream* p0, Gdiplus.GpBitmap** p1);
    /// <summary>
    /// Releases memory from GdipAlloc.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipFree", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GdipFree(void* p0);
    /// <summary>
    /// Loads a .cur or .ani file from the path p0 and returns null on failure; the reason can then
    /// be read with Marshal.GetLastWin32Error.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "LoadCursorFromFileW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HICON__* LoadCursorFromFileW(char* p0);
}

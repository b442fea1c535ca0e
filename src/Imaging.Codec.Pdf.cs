/*
 * Wraps the pdfium engine for PDF decoding: documents are opened through a stream adapter, and
 * pages are loaded, measured, rendered into AtalaImage pixel memory, queried for page boxes,
 * metadata and embedded images, then closed. Engine calls are serialised on the one object
 * returned by FoxitMonitor.Get(), and because Monitor locks are re-entrant the render helpers can
 * nest locks on it. GetFoxitLibrary and GetFoxitStreamLibrary start the engine lazily and hook its
 * shutdown to process exit, and the engine pulls file bytes back through GetBlockPointer,
 * ReadStreamAdapter and StreamAdapter.Read. Alongside sit raw-offset helpers for a vector of
 * pointers and for native string and exception objects, plus GC-handle and flag helpers for module
 * load, unload and exit bookkeeping kept in static fields.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for the life of the
	/// application domain, so native code may hold pointers to them. exitGuardFlag is the once-only
	/// gate of OnAppDomainUnload: Interlocked.Exchange sets it to 1, and only a caller that saw 0
	/// goes on; ResetExitGuard reopens it.
	/// </summary>
	[FixedAddressValueType]
	internal static int exitGuardFlag;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State unloadProgressState;
	[FixedAddressValueType]
	internal static bool pendingFlag;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State exitProgressState;
	/// <summary>
	/// OnAppDomainUnload does nothing while this is 0; ResetExitHookRegistered puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int exitHookRegistered;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State initProgressState;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State startupProgressState;
	/// <summary>
	/// Start of the application-domain exit list, stored in encoded form by _initatexit_app_domain;
	/// the end pointer starts equal to it, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;
	/// <summary>
	/// Capacity of that list in slots: 32, because the 128-byte block holds 32 four-byte function
	/// pointers.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.ValueHandle valueHandle;


	/// <summary>
	/// Each ThisCall import here acts on a native object whose address is passed first, as A_0.
	/// </summary>
	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV01@@Z", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdStringBase* CopyStdString(std.StdStringBase* A_0, std.StdStringBase* A_1);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DestroyStdString(std.StdStringBase* A_0);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* GetStdStringChars(std.StdStringBase* A_0);


	/// <summary>
	/// The message string sits 12 bytes into the native exception object and its character pointer
	/// is read through GetStdStringChars, so the offset must match the native object layout or
	/// other memory is read.
	/// </summary>
	internal unsafe static sbyte* GetLogicErrorMessage(std.logic_error* A_0)
	{
		return GetStdStringChars((std.StdStringBase*)((nint)A_0 + 12));
	}

	/// <summary>
	/// Reads from the same 12-byte offset as GetLogicErrorMessage, so both exception types must
	/// share that layout.
	/// </summary>
	internal unsafe static sbyte* GetRuntimeErrorMessage(std.runtime_error* h)
	{
		return GetStdStringChars((std.StdStringBase*)((nint)h + 12));
	}

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="CopyNativeCopier", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.NativeCopier* CopyNativeCopier(std.NativeCopier* A_0, std.NativeCopier* A_1);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="CopyNativeMover", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.NativeMover* CopyNativeMover(std.NativeMover* A_0, std.NativeMover* A_1);

	[DllImport("libc", CallingConvention=CallingConvention.Cdecl, EntryPoint="free", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* A_0);

	[DllImport("libc", CallingConvention=CallingConvention.Cdecl, EntryPoint="free", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FreeNativeArray(void* A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0exception@std@@QAE@ABV01@@Z", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* CopyStdException(std.exception* A_0, std.exception* A_1);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??1exception@std@@UAE@XZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DestroyStdException(std.exception* A_0);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdStringBase* ConstructStdString(std.StdStringBase* A_0);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="ResetStdString", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdStringBase* ResetStdString(std.StdStringBase* A_0, sbyte A_1);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__CxxQueryExceptionSize", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__CxxDetectRethrow", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* A_0);

	/// <summary>
	/// The pdfium imports pass handles as opaque void pointers: a document from
	/// FPDF_LoadCustomDocument, a page from FPDF_LoadPage, a bitmap from FPDFBitmap_CreateEx and a
	/// text page from FPDFText_LoadPage.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_CloseDocument(void* A_0);

	/// <summary>
	/// Bound to the engine's FPDFPage_GetRotation under another name; the result counts clockwise
	/// quarter turns, 0 to 3.
	/// </summary>
	[DllImport("pdfium", EntryPoint="FPDFPage_GetRotation")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDF_GetPageRotate(void* A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__CxxUnregisterExceptionObject", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* A_0, int A_1);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__CxxExceptionFilter", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* A_0, void* A_1, int A_2, void* A_3);

	/// <summary>
	/// The page index is zero-based; a null result means the page could not be loaded, which the
	/// render helpers turn into a null image.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FPDF_LoadPage(void* A_0, int A_1);

	/// <summary>
	/// A_1 is the password as a NUL-terminated ANSI string or null; after a null result
	/// FPDF_GetLastError reports the reason.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FPDF_LoadCustomDocument(FPDF_FILEACCESS* A_0, sbyte* A_1);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe double FPDF_GetPageHeight(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFBitmap_Destroy(void* A_0);

	/// <summary>
	/// Shuts the engine down for every document and page at once; four methods here call it, two of
	/// them through process-exit hooks.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void FPDF_DestroyLibrary();

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__CxxRegisterExceptionObject", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* A_0, void* A_1);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_ClosePage(void* A_0);

	/// <summary>
	/// Takes width, height, engine format code, first scanline and stride; when a scanline pointer
	/// is supplied the engine draws into that caller memory, so the memory must outlive the bitmap
	/// handle.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FPDFBitmap_CreateEx(int A_0, int A_1, int A_2, void* A_3, int A_4);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint FPDF_GetLastError();

	[DllImport("libc", CallingConvention=CallingConvention.Cdecl, EntryPoint="malloc", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocateNativeArray(uint A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe double FPDF_GetPageWidth(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDF_GetPageCount(void* A_0);

	/// <summary>
	/// With a null buffer and length 0 this returns the byte size the value needs; the text comes
	/// back as UTF-16LE, with a two-byte terminator counted in that size.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FPDF_GetMetaText(void* A_0, sbyte* A_1, void* A_2, uint A_3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe _TEB* NtCurrentTeb();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __crt_dll_initialize();

	[DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="GetModuleHandleA", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HINSTANCE__* GetModuleHandleA(sbyte* A_0);

	/// <summary>
	/// Stores A_1 at A_0 and returns the previous value, as one atomic step.
	/// </summary>
	[DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="InterlockedExchange", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedExchange(int* A_0, int A_1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_UnlockDLL(sbyte* A_0, sbyte* A_1);

	/// <summary>
	/// Returns the value A_0 held before the call; A_1 is stored only when that value equals A_2.
	/// </summary>
	[DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="InterlockedCompareExchange", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedCompareExchange(int* A_0, int A_1, int A_2);

	/// <summary>
	/// Bound to FPDF_InitLibraryWithConfig; both getters pass a null configuration.
	/// </summary>
	[DllImport("pdfium", EntryPoint="FPDF_InitLibraryWithConfig")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_InitLibrary(void* A_0);

	[DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBD@Z", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdStringBase* ConstructStdStringFromChars(std.StdStringBase* A_0, sbyte* A_1);

	[DllImport("libc", CallingConvention=CallingConvention.Cdecl, EntryPoint="malloc", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(uint A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="_CxxThrowException", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void* A_0, _s__ThrowInfo* A_1);

	/// <summary>
	/// GetVectorElementAt calls this when an index is out of range.
	/// </summary>
	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_invalid_parameter_noinfo", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _invalid_parameter_noinfo();

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0exception@std@@QAE@ABQBD@Z", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ConstructStdExceptionFromMessage(std.exception* A_0, sbyte** A_1);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.ThisCall, EntryPoint="??0exception@std@@QAE@XZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ConstructStdException(std.exception* A_0);

	[DllImport("gdi32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="DeleteDC", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteDC(HDC__* A_0);

	[DllImport("gdi32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="GetDeviceCaps", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetDeviceCaps(HDC__* A_0, int A_1);

	[DllImport("gdi32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="CreateDCA", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HDC__* CreateDCA(sbyte* A_0, sbyte* A_1, sbyte* A_2, _devicemodeA* A_3);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFText_FindClose(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_FindNext(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_GetSchCount(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_GetSchResultIndex(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_FindPrev(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFText_ClosePage(void* A_0);

	/// <summary>
	/// Returns a text-page handle for the FPDFText_* calls; it is closed with FPDFText_ClosePage,
	/// separately from the page handle itself.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FPDFText_LoadPage(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFText_GetRect(void* A_0, int A_1, double* A_2, double* A_3, double* A_4, double* A_5);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFText_GetCharBox(void* A_0, int A_1, double* A_2, double* A_3, double* A_4, double* A_5);

	/// <summary>
	/// Takes the search text as UTF-16 with a terminator, the search flags and a start character
	/// index; the handle feeds FindNext, FindPrev, GetSchResultIndex and GetSchCount and is closed
	/// with FPDFText_FindClose.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FPDFText_FindStart(void* A_0, ushort* A_1, uint A_2, int A_3);

	/// <summary>
	/// Bound to the engine's FPDFText_GetCharOrigin, which gives the origin of character A_1 in
	/// page coordinates.
	/// </summary>
	[DllImport("pdfium", EntryPoint="FPDFText_GetCharOrigin")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDFText_GetOrigin(void* A_0, int A_1, double* A_2, double* A_3);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_GetCharIndexAtPos(void* A_0, double A_1, double A_2, double A_3, double A_4);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe double FPDFText_GetFontSize(void* A_0, int A_1);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_CountChars(void* A_0);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_CountRects(void* A_0, int A_1, int A_2);

	/// <summary>
	/// Maps page point (A_6, A_7) into a device area at (A_1, A_2) of size A_3 × A_4 with rotation
	/// A_5, writing pixel coordinates to A_8 and A_9.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_PageToDevice(void* A_0, int A_1, int A_2, int A_3, int A_4, int A_5, double A_6, double A_7, int* A_8, int* A_9);

	/// <summary>
	/// Takes left, top, right and bottom in page coordinates, then a UTF-16 buffer and its length
	/// in characters.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_GetBoundedText(void* A_0, double A_1, double A_2, double A_3, double A_4, ushort* A_5, int A_6);

	/// <summary>
	/// Reverse of FPDF_PageToDevice: the device point arrives as ints (A_6, A_7) and the page point
	/// comes back through the two double pointers.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FPDF_DeviceToPage(void* A_0, int A_1, int A_2, int A_3, int A_4, int A_5, int A_6, int A_7, double* A_8, double* A_9);

	/// <summary>
	/// Takes a start index and a character count, then a UTF-16 buffer that needs room for the
	/// count plus a terminator.
	/// </summary>
	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_GetText(void* A_0, int A_1, int A_2, ushort* A_3);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FPDFText_GetUnicode(void* A_0, int A_1);

	[DllImport("pdfium")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FPDFText_IsGenerated(void* A_0, int A_1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_amsg_exit", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int A_0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, EntryPoint="Sleep", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint A_0);

	/// <summary>
	/// Both overloads bind the same native entry; InitializeModule uses the two-argument form with
	/// the message held in the language-support handle.
	/// </summary>
	[DllImport("msvcm90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="ThrowModuleLoadException", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string A_0, Exception A_1);

	[DllImport("msvcm90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="ThrowModuleLoadException", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string A_0);

	[DllImport("msvcm90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="ReportModuleLoadFailure", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportModuleLoadFailure();

	[DllImport("msvcm90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="ThrowModuleUnloadException", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleUnloadException(Exception A_0, Exception A_1);

	/// <summary>
	/// InitializeUninitializer registers OnAppDomainUnload through this import.
	/// </summary>
	[DllImport("msvcm90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="RegisterModuleUninitializer", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterModuleUninitializer(EventHandler A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_cexit", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="__FrameUnwindFilter", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="?terminate@@YAXXZ", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain store the list heads in encoded form, so code that
	/// reads those fields must pass them through _decode_pointer before use.
	/// </summary>
	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_encode_pointer", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_decode_pointer", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* A_0);

	[DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_encoded_null", SetLastError=true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// The guard keeps the address of the caller's handle variable, not the handle itself, so it
	/// sees whatever that variable holds later.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.Codec.Pdf.BitmapGuard* InitBitmapGuard(Atalasoft.Imaging.Codec.Pdf.BitmapGuard* this_ptr, void** bm)
	{
		*(void***)this_ptr = bm;
		return this_ptr;
	}

	/// <summary>
	/// Goes through _atexit_m, so FPDF_DestroyLibrary runs from AppDomain.ProcessExit;
	/// GetFoxitLibrary calls this once, when it first starts the engine.
	/// </summary>
	static internal unsafe void RegisterLibraryExitHook()
	{
		_atexit_m((delegate*<void>)&DestroyLibraryAtExit);
	}

	static internal void DestroyLibraryAtExit()
	{
		FPDF_DestroyLibrary();
	}

	static internal unsafe Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* PassThroughFoxitLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* A_0)
	{
		return A_0;
	}

	/// <summary>
	/// h is not read; the engine is shut down for every document, whichever handle is passed.
	/// </summary>
	static internal unsafe void DestroyFoxitLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h)
	{
		FPDF_DestroyLibrary();
	}

	/// <summary>
	/// h is not read; GetFoxitStreamLibrary starts the engine if its stream handle does not exist
	/// yet, and ReleaseFoxitStreamLibrary then does nothing with the result.
	/// </summary>
	static internal unsafe void ReleaseFoxitLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h)
	{
		ReleaseFoxitStreamLibrary(GetFoxitStreamLibrary());
	}

	/// <summary>
	/// Sizes are in PDF points, 72 to the inch; unlike most page calls here, these two are made
	/// without taking the monitor.
	/// </summary>
	static internal unsafe double GetPdfPageWidth(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage)
	{
		return FPDF_GetPageWidth(pdfPage);
	}

	static internal unsafe double GetPdfPageHeight(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage)
	{
		return FPDF_GetPageHeight(pdfPage);
	}

	/// <summary>
	/// The monitor keeps the close from running while another thread is inside the engine; Enter
	/// comes before the try, so Exit runs only once the lock is held.
	/// </summary>
	static internal unsafe void CloseDocumentLocked(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf)
	{
		Monitor.Enter(FoxitMonitor.Get());
		try
		{
			FPDF_CloseDocument(pdf);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
	}

	/// <summary>
	/// Converts points to pixels, truncating toward zero: 612 points at 150 dpi gives 612 / 72 ×
	/// 150 = 1275.
	/// </summary>
	static internal int ConvertPointsToPixels(double coord, int resolution)
	{
		return (int)(coord / 72.0 * resolution);
	}

	/// <summary>
	/// Each field is scaled on its own, so x + w can fall one short of the scaled right edge: Left
	/// 10 and Width 10 at 100 dpi give x 13 and w 13, while the right edge, 20, scales to 27.
	/// </summary>
	static internal unsafe void RectangleToPixels(RectangleF bounds, int resolution, int* x, int* y, int* w, int* h)
	{
		*x = (int)(bounds.Left / 72.0 * resolution);
		*y = (int)(bounds.Top / 72.0 * resolution);
		*w = (int)(bounds.Width / 72.0 * resolution);
		*h = (int)(bounds.Height / 72.0 * resolution);
	}

	/// <summary>
	/// For an A4 page at 96 dpi, 595 / 72 × 96 = 793.3 becomes 793 wide and 842 / 72 × 96 = 1122.7
	/// becomes 1122 high. library is not read.
	/// </summary>
	static internal unsafe void GetPageSizeInPixels(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* library, void* pdfPage, int resolution, int* w, int* h)
	{
		double widthInches = FPDF_GetPageWidth(pdfPage) / 72.0;
		double heightInches = FPDF_GetPageHeight(pdfPage) / 72.0;
		*w = (int)(widthInches * resolution);
		*h = (int)(heightInches * resolution);
	}

	/// <summary>
	/// Loads, renders and closes page frameIndex under one hold of the monitor, so no other thread
	/// can close the document or page mid-render; a page that will not load yields null instead of
	/// an exception.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.AtalaImage RenderFrameFromDocument(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf, int frameIndex, System.Drawing.Drawing2D.SmoothingMode smoothingMode, int resolution, int annotFlags)
	{
		Monitor.Enter(FoxitMonitor.Get());
		void* pdfPage;
		AtalaImage result;
		try
		{
			pdfPage = FPDF_LoadPage(pdf, frameIndex);
			if (pdfPage != null)
			{
				try
				{
					result = RenderWholePage(h, pdfPage, smoothingMode, resolution, annotFlags);
				}
				finally
				{
					// Closing in finally releases the page even when rendering throws.
					FPDF_ClosePage(pdfPage);
				}
			}
			else
			{
				result = null;
			}
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	/// <summary>
	/// Follows the same load, render and close sequence as RenderFrameFromDocument, but draws only
	/// region, given in pixels at resolution.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.AtalaImage RenderRegionFromDocument(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf, int frameIndex, System.Drawing.Drawing2D.SmoothingMode smoothingMode, int resolution, Rectangle region, int annotFlags)
	{
		Monitor.Enter(FoxitMonitor.Get());
		void* pdfPage;
		AtalaImage result;
		try
		{
			pdfPage = FPDF_LoadPage(pdf, frameIndex);
			if (pdfPage != null)
			{
				try
				{
					result = RenderRegionFromPage(h, pdfPage, smoothingMode, resolution, region, annotFlags);
				}
				finally
				{
					FPDF_ClosePage(pdfPage);
				}
			}
			else
			{
				result = null;
			}
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	/// <summary>
	/// The caller keeps ownership of the page; entering the monitor again is allowed because
	/// Monitor locks are re-entrant. A null page gives null.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.AtalaImage RenderRegionFromPage(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage, System.Drawing.Drawing2D.SmoothingMode smoothingMode, int resolution, Rectangle region, int annotFlags)
	{
		Monitor.Enter(FoxitMonitor.Get());
		Atalasoft.Imaging.AtalaImage result;
		try
		{
			result = null;
			if (pdfPage != null)
			{
				// false keeps the page's natural format, 8-bit gray or 24-bit BGR.
				result = RenderPageBitmap(h, pdfPage, resolution, region, annotFlags, false);
			}
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	/// <summary>
	/// Must choose the same layout as GetBitmapFormatForPage, because RenderPageBitmap lets the
	/// engine write straight into this image's pixels: 8-bit gray pairs with engine format 1,
	/// 24-bit BGR with FPDFBitmap_BGR, and 32-bit BGRA with 4.
	/// </summary>
	static internal unsafe PixelFormat GetPixelFormatForPage(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage, [MarshalAs(UnmanagedType.U1)] bool force32bgra)
	{
		PixelFormat result = PixelFormat.Pixel24bppBgr;
		if (force32bgra)
		{
			result = PixelFormat.Pixel32bppBgra;
		}
		else if (FPDF_GetPageColorType(pdfPage) == 1)
		{
			result = PixelFormat.Pixel8bppGrayscale;
		}
		return result;
	}

	static internal unsafe int GetBitmapFormatForPage(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage, [MarshalAs(UnmanagedType.U1)] bool force32bgra)
	{
		// The engine's bitmap format, with the same precedence as the pixel format: forcing wins
		// and yields 4 (BGRA), colour type 1 yields 1 (gray), and anything else BGR.
		int format = FPDFBitmap_BGR;
		if (force32bgra)
		{
			format = 4;
		}
		else if (FPDF_GetPageColorType(pdfPage) == 1)
		{
			format = 1;
		}
		return format;
	}

	/// <summary>
	/// The caller owns the returned page and must close it with ClosePageLocked; null means the
	/// page did not load.
	/// </summary>
	static internal unsafe void* LoadPageLocked(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf, int frameIndex)
	{
		Monitor.Enter(FoxitMonitor.Get());
		void* result;
		try
		{
			result = FPDF_LoadPage(pdf, frameIndex);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	static internal unsafe void ClosePageLocked(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage)
	{
		Monitor.Enter(FoxitMonitor.Get());
		try
		{
			FPDF_ClosePage(pdfPage);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
	}

	/// <summary>
	/// Runs without the lock, unlike the page load and close calls.
	/// </summary>
	static internal unsafe int GetPageCount(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf)
	{
		return FPDF_GetPageCount(pdf);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	static internal unsafe bool IsSingleImagePage(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage)
	{
		Monitor.Enter(FoxitMonitor.Get());
		bool result;
		try
		{
			// Any non-zero engine result counts as true.
			result = FPDF_IsSingleImagePage(pdfPage) != 0;
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	/// <summary>
	/// Reads the quarter-turn count from FPDF_GetPageRotate while holding the monitor.
	/// </summary>
	static internal unsafe int GetPageRotation(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage)
	{
		Monitor.Enter(FoxitMonitor.Get());
		int result;
		try
		{
			result = FPDF_GetPageRotate(pdfPage);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	/// <summary>
	/// Maps a DIB bit depth to a pixel format. Indexed results need a palette, which
	/// ExtractPageImages copies in, and 32 bits map to BGR with no alpha. Any other depth, 16 for
	/// example, throws IncompatiblePixelFormatException.
	/// </summary>
	static internal unsafe PixelFormat GetPixelFormatForBitsPerPixel(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, int bitsPerPixel)
	{
		switch (bitsPerPixel)
		{
		case 1:
			return PixelFormat.Pixel1bppIndexed;
		case 24:
			return PixelFormat.Pixel24bppBgr;
		case 8:
			return PixelFormat.Pixel8bppIndexed;
		case 32:
			return PixelFormat.Pixel32bppBgr;
		case 4:
			return PixelFormat.Pixel4bppIndexed;
		default:
			throw new IncompatiblePixelFormatException();
		}
	}

	/// <summary>
	/// The pointers pass through the 32-bit interlocked calls as int, so whole values survive only
	/// where a pointer is 4 bytes.
	/// </summary>
	static internal unsafe void* __InlineInterlockedCompareExchangePointer(void** Destination, void* ExChange, void* Comperand)
	{
		return (void*)InterlockedCompareExchange((int*)Destination, (int)ExChange, (int)Comperand);
	}

	static internal unsafe void* _CrtInterlockedExchangePointer(void** pp, void* pNew)
	{
		return (void*)InterlockedExchange((int*)pp, (int)pNew);
	}

	/// <summary>
	/// Twin of RegisterLibraryExitHook, used by GetFoxitStreamLibrary; once both getters have
	/// started the engine, two exit handlers call FPDF_DestroyLibrary.
	/// </summary>
	static internal unsafe void RegisterDestroyLibraryAtExit()
	{
		_atexit_m((delegate*<void>)&DestroyLibraryCallback);
	}

	static internal void DestroyLibraryCallback()
	{
		FPDF_DestroyLibrary();
	}

	static internal unsafe Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* PassThroughStreamLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* A_0)
	{
		return A_0;
	}

	static internal unsafe void DestroyStreamLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h)
	{
		FPDF_DestroyLibrary();
	}

	/// <summary>
	/// The stream-handle versions below repeat the plain-handle ones: h is not read, load and close
	/// take the monitor, and count and size calls do not.
	/// </summary>
	static internal unsafe void CloseStreamDocumentLocked(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdf)
	{
		Monitor.Enter(FoxitMonitor.Get());
		try
		{
			FPDF_CloseDocument(pdf);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
	}

	static internal unsafe void* LoadStreamPageLocked(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdf, int frameIndex)
	{
		Monitor.Enter(FoxitMonitor.Get());
		void* result;
		try
		{
			result = FPDF_LoadPage(pdf, frameIndex);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
		return result;
	}

	static internal unsafe void CloseStreamPageLocked(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdfPage)
	{
		Monitor.Enter(FoxitMonitor.Get());
		try
		{
			FPDF_ClosePage(pdfPage);
		}
		finally
		{
			Monitor.Exit(FoxitMonitor.Get());
		}
	}

	static internal unsafe int GetStreamPageCount(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdf)
	{
		return FPDF_GetPageCount(pdf);
	}

	static internal unsafe double GetStreamPageWidth(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdfPage)
	{
		return FPDF_GetPageWidth(pdfPage);
	}

	static internal unsafe double GetStreamPageHeight(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h, void* pdfPage)
	{
		return FPDF_GetPageHeight(pdfPage);
	}

	static internal unsafe void* ResetVectorAndFree(std.StdVectorBase* this_ptr, uint __flags)
	{
		uint num = (uint)*(int*)((byte*)this_ptr + 4);
		if (num != 0)
		{
			delete((void*)num);
		}
		*(int*)((byte*)this_ptr + 4) = 0;
		*(int*)((byte*)this_ptr + 8) = 0;
		*(int*)((byte*)this_ptr + 12) = 0;
		if ((__flags & 1) != 0)
		{
			delete((void*)this_ptr);
		}
		return this_ptr;
	}

	static internal unsafe void ClearVectorStorage(std.StdVectorBase* this_ptr)
	{
		uint num = (uint)*(int*)((byte*)this_ptr + 4);
		if (num != 0)
		{
			delete((void*)num);
		}
		*(int*)((byte*)this_ptr + 4) = 0;
		*(int*)((byte*)this_ptr + 8) = 0;
		*(int*)((byte*)this_ptr + 12) = 0;
	}

	/// <summary>
	/// The element count is the byte distance from first to end divided by 4: first at 0x1000 and
	/// end at 0x1010 gives 4. A null first pointer gives 0.
	/// </summary>
	static internal unsafe uint GetVectorSize(std.StdVectorBase* this_ptr)
	{
		uint num = (uint)*(int*)((byte*)this_ptr + 4);
		int num2;
		if (num != 0u)
		{
			num2 = ((*(int*)((byte*)this_ptr + 8) - (int)num) >> 2);
		}
		else
		{
			num2 = 0;
		}
		return (uint)num2;
	}

	/// <summary>
	/// An empty vector, or an index at or past the count, calls _invalid_parameter_noinfo. The
	/// address is first + 4 × _Pos, so index 3 lies 12 bytes in.
	/// </summary>
	static internal unsafe void** GetVectorElementAt(std.StdVectorBase* this_ptr, uint _Pos)
	{
		uint num = (uint)*(int*)((byte*)this_ptr + 4);
		if (num == 0u || _Pos >= (uint)((*(int*)((byte*)this_ptr + 8) - (int)num) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (void**)((int)(_Pos * 4) + *(int*)((byte*)this_ptr + 4));
	}

	/// <summary>
	/// Takes the same steps as ClearVectorStorage: frees the buffer if there is one and zeroes the
	/// three pointers.
	/// </summary>
	static internal unsafe void ClearVectorBuffers(std.StdVectorBase* this_ptr)
	{
		uint num = (uint)*(int*)((byte*)this_ptr + 4);
		if (num != 0)
		{
			delete((void*)num);
		}
		*(int*)((byte*)this_ptr + 4) = 0;
		*(int*)((byte*)this_ptr + 8) = 0;
		*(int*)((byte*)this_ptr + 12) = 0;
	}

	static internal unsafe std.StdVectorAllocatorAdapter* CreateAllocatorAdapter(std.StdVectorAllocatorAdapter* A_0, std.NativeAssigner* _Al)
	{
		return A_0;
	}

	static internal unsafe std.NativeAssigner* GetAllocatorHandle(std.NativeAssigner* A_0)
	{
		return A_0;
	}

	[SpecialName]
	static internal unsafe std.NativeAssigner* AssignAllocator(std.NativeAssigner* A_0, std.NativeAssigner* _X)
	{
		return A_0;
	}

	/// <summary>
	/// Clears the three pointers first, so a zero capacity leaves a valid empty vector and returns
	/// false. The cap of 1073741823 is the largest count whose byte size, times 4, fits in a uint
	/// (4294967292). On success first and end both point at the new buffer, so the size is 0, and
	/// the capacity end lies _Capacity × 4 bytes further on: capacity 8 puts it 32 bytes past.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	static internal unsafe bool AllocateVectorStorage(std.StdVectorBase* this_ptr, uint _Capacity)
	{
		*(int*)((byte*)this_ptr + 4) = 0;
		*(int*)((byte*)this_ptr + 8) = 0;
		*(int*)((byte*)this_ptr + 12) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		if (1073741823 < _Capacity)
		{
			ThrowVectorTooLong();
		}
		void** ptr = AllocateVectorBuffer((std.NativeAssigner*)this_ptr, _Capacity);
		*(int*)((byte*)this_ptr + 4) = (int)ptr;
		*(int*)((byte*)this_ptr + 8) = (int)ptr;
		*(int*)((byte*)this_ptr + 12) = (int)ptr + (int)_Capacity * 4;
		return true;
	}

	/// <summary>
	/// The elements are bare pointers with nothing to destroy, so this method, DestroyRange and
	/// DestroyRangeTagged do nothing.
	/// </summary>
	static internal unsafe void ReleaseRange(std.StdVectorBase* this_ptr, void** _First, void** _Last)
	{
	}

	/// <summary>
	/// Writes the pointer at _Val into _Count slots starting at _Ptr and returns the slot after the
	/// last: 3 slots from p end at p + 12 bytes. A count of 0 writes nothing and returns _Ptr.
	/// </summary>
	static internal unsafe void** CopyFillRange(std.StdVectorBase* this_ptr, void** _Ptr, uint _Count, void** _Val)
	{
		void** ptr = _Ptr;
		for (uint num = _Count; 0 < num; num--)
		{
			*(int*)ptr = *(int*)_Val;
			ptr = (void**)((byte*)ptr + 4);
		}
		return (void**)((byte*)_Ptr + _Count * 4);
	}

	/// <summary>
	/// The count is not read; the whole buffer goes back to free.
	/// </summary>
	static internal unsafe void FreeVectorBuffer(std.NativeAssigner* this_ptr, void** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// This is the same ceiling that AllocateVectorStorage checks.
	/// </summary>
	static internal unsafe uint GetVectorMaxSize(std.StdVectorBase* this_ptr)
	{
		return 1073741823u;
	}

	static internal unsafe uint GetAllocatorMaxSize(std.NativeAssigner* this_ptr)
	{
		return 1073741823u;
	}

	static internal unsafe void DestroyRange(void** _First, void** _Last, std.NativeAssigner* _Al)
	{
	}

	/// <summary>
	/// Each fill variant below writes *_Val into _Count 4-byte slots starting at _First; the tag
	/// arguments only select the overload and are not read.
	/// </summary>
	static internal unsafe void FillRangeWithAllocator(void** _First, uint _Count, void** _Val, std.NativeAssigner* _Al)
	{
		void** ptr = _First;
		for (uint num = _Count; 0 < num; num--)
		{
			*(int*)ptr = *(int*)_Val;
			ptr = (void**)((byte*)ptr + 4);
		}
	}

	/// <summary>
	/// Returns a default tag; its arguments are not read.
	/// </summary>
	static internal unsafe std._Scalar_ptr_iterator_tag ConvertScalarIteratorTag(void*** A_0, void*** A_1)
	{
		std._Scalar_ptr_iterator_tag A_2 = default(std._Scalar_ptr_iterator_tag);
		return A_2;
	}

	static internal unsafe void DestroyRangeTagged(void** _First, void** _Last, std.NativeAssigner* __unnamed002, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	static internal unsafe void FillRangeChecked(void** _First, uint _Count, void** _Val, std.NativeAssigner* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		void** ptr = _First;
		for (uint num = _Count; 0 < num; num--)
		{
			*(int*)ptr = *(int*)_Val;
			ptr = (void**)((byte*)ptr + 4);
		}
	}

	static internal unsafe void FillRange(void** _First, uint _Count, void** _Val)
	{
		void** ptr = _First;
		for (uint num = _Count; 0 < num; num--)
		{
			*(int*)ptr = *(int*)_Val;
			ptr = (void**)((byte*)ptr + 4);
		}
	}

	static internal unsafe std.random_access_iterator_tag* PassThroughRandomAccessTag(std.random_access_iterator_tag* A_0, void*** A_1)
	{
		return A_0;
	}

	static internal unsafe void FillRangeRandomAccess(void** _First, uint _Count, void** _Val, std.random_access_iterator_tag __unnamed003, std._Range_checked_iterator_tag __unnamed004)
	{
		void** ptr = _First;
		for (uint num = _Count; 0 < num; num--)
		{
			*(int*)ptr = *(int*)_Val;
			ptr = (void**)((byte*)ptr + 4);
		}
	}

	/// <summary>
	/// Both base getters just dereference the iterator to its raw pointer.
	/// </summary>
	static internal unsafe void** GetIteratorBase(void*** _It)
	{
		return *_It;
	}

	static internal unsafe void FillRangeCheckedTail(void** _First, uint _Count, void** _Val, std._Range_checked_iterator_tag __unnamed003)
	{
		for (; 0 < _Count; _Count--)
		{
			*(int*)_First = *(int*)_Val;
			_First = (void**)((byte*)_First + 4);
		}
	}

	static internal unsafe void** GetUncheckedIteratorBase(void*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return *_It;
	}

	internal static unsafe int ReadStreamAdapter(void* objectId, uint position, byte* buffer, uint numBytes)
	{
		// Both native pointers are wrapped unchanged. The object id is handed back so that the
		// stream adapter can find the stream that belongs to this read.
		// Position and length arrive as uint and are narrowed to int for the managed reader.
		return StreamAdapter.Read(new IntPtr(objectId), (int)position, new IntPtr(buffer), (int)numBytes);
	}

	static internal unsafe Atalasoft.Pdf.TextExtract.TextExtractBuffer* SetTextExtractBuffer(Atalasoft.Pdf.TextExtract.TextExtractBuffer* A_0, ushort* array)
	{
		*(ushort**)A_0 = array;
		return A_0;
	}

	static internal unsafe void ReleaseTextExtractBuffer(Atalasoft.Pdf.TextExtract.TextExtractBuffer* h)
	{
		FreeNativeArray(*(void**)h);
	}

	/// <summary>
	/// __native_dllmain_reason starts at uint.MaxValue, which these checks read as not yet set; 1
	/// and 0 are the two values they single out.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsNativeProcessAttached()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsNativeProcessAttachedOnly()
	{
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsNativeProcessDetached()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsVcclrRunning()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	/// <summary>
	/// Returns true when the reason was never set, when __native_vcclrit_reason has been set, or
	/// when the reason is neither 1 nor 0. A reason of 2 gives true; a reason of 1 with the other
	/// field still at uint.MaxValue gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsNativeRuntimeInconsistent()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	/// <summary>
	/// The cookie is not read and the result is 0.
	/// </summary>
	static internal unsafe int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// HasPerProcess and HasNative both return false, so as written this returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool ShouldRunExitCallbacks()
	{
		return (HasPerProcess() && !initializedPerProcess) || (HasNative() && !initializedNative && nativeStartupState == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool IsExitPending()
	{
		return exitPending;
	}

	static internal void ResetExitHookRegistered()
	{
		exitHookRegistered = 0;
	}

	static internal void ResetExitGuard()
	{
		exitGuardFlag = 0;
	}

	static internal void ResetPendingFlag()
	{
		pendingFlag = false;
	}

	/// <summary>
	/// Resets initProgressState; exitProgressState has its own reset below.
	/// </summary>
	static internal void ResetOnexitProgressState()
	{
		initProgressState = CrtImplementationDetails.Progress.State.Initial;
	}

	static internal void ResetExitProgressState()
	{
		exitProgressState = CrtImplementationDetails.Progress.State.Initial;
	}

	static internal void ResetStartupProgressState()
	{
		startupProgressState = CrtImplementationDetails.Progress.State.Initial;
	}

	static internal void ResetUnloadProgressState()
	{
		unloadProgressState = CrtImplementationDetails.Progress.State.Initial;
	}

	/// <summary>
	/// The slot's message is set before the initializer runs, so a failure can be reported with the
	/// step that was in progress. The slot must already hold a handle from AllocGcHandle, since
	/// GCHandle.FromIntPtr rejects a zero value.
	/// </summary>
	static internal unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport *this_ptr)
	{
		SetGcHandleTarget((GcHandleSlot*)this_ptr, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		RunDefaultAppDomainInitializer();
	}

	/// <summary>
	/// Uses the same pattern: the message is set first, then OnAppDomainUnload is attached to the
	/// module's unload event.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport *this_ptr)
	{
		SetGcHandleTarget((GcHandleSlot*)this_ptr, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnAppDomainUnload));
	}

	static internal void InvokeAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears the per-process flag. Only when native state was started
	/// from a constructor does it run _cexit and return that state to uninitialised.
	/// initializedNative is cleared in every case and 0 is returned.
	/// </summary>
	static internal unsafe int RunExitCleanup(void* cookie)
	{
		_exit_callback();
		initializedPerProcess = false;
		if (initializedNativeFromConstructor)
		{
			_cexit();
			nativeStartupState = __enative_startup_state.__uninitialized;
			initializedNativeFromConstructor = false;
		}
		initializedNative = false;
		return 0;
	}

	/// <summary>
	/// Prepared ahead of time and marked as not corrupting state, so it can run during unload.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	static internal void OnAppDomainUnload(object source, EventArgs arguments)
	{
		// Exchange returns the old value, so of several concurrent callers only the one that saw 0
		// runs the cleanup.
		if (exitHookRegistered != 0 && Interlocked.Exchange(ref exitGuardFlag, 1) == 0)
		{
			// The count is taken before the callback, so only the caller that brought domainCount
			// to 0 tears down the default domain.
			bool flag = Interlocked.Decrement(ref domainCount) == 0;
			_app_exit_callback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	/// <summary>
	/// Undoes the domainCount increment after a failed load; any exception from this cleanup is
	/// raised through ThrowModuleUnloadException with the load failure as the first argument.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	static internal unsafe void HandleUnloadException(CrtImplementationDetails.LanguageSupport *this_ptr, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref domainCount) == 0;
			InvokeAppExitCallback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception ex)
		{
			ThrowModuleUnloadException(innerException, ex);
		}
		catch
		{
			ThrowModuleUnloadException(innerException, null);
		}
	}

	/// <summary>
	/// flag records that domainCount was incremented, so a failure before that point does not
	/// decrement it.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	static internal unsafe void InitializeModule(CrtImplementationDetails.LanguageSupport *this_ptr)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetGcHandleTarget((GcHandleSlot*)this_ptr, "The C++ module failed to load.\n");
			// The increment sits in the finally of an empty try inside a constrained region, so an
			// asynchronous abort cannot land between the increment and the setting of flag.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				flag = true;
			}
			RunInitializers(this_ptr);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				HandleUnloadException(this_ptr, ex);
			}
			// The message comes from the slot, so it names the last step that set it before the
			// failure.
			ThrowModuleLoadException(GetGcHandleTarget((GcHandleSlot*)this_ptr), ex);
		}
		catch
		{
			// The untyped catch also covers thrown objects that are not Exception, and passes null
			// as the inner exception.
			if (flag)
			{
				HandleUnloadException(this_ptr, null);
			}
			ThrowModuleLoadException(GetGcHandleTarget((GcHandleSlot*)this_ptr), null);
		}
	}

	/// <summary>
	/// Treats the language-support object's first pointer as a GC-handle slot.
	/// </summary>
	static internal unsafe CrtImplementationDetails.LanguageSupport* AllocLanguageHandleHolder(CrtImplementationDetails.LanguageSupport* h)
	{
		AllocGcHandle((GcHandleSlot*)h);
		return h;
	}

	static internal unsafe void FreeLanguageHandleHolder(CrtImplementationDetails.LanguageSupport* h)
	{
		FreeGcHandle((GcHandleSlot*)h);
	}

	/// <summary>
	/// Allocates a normal handle with no target and stores its IntPtr in the slot; the handle lives
	/// until FreeGcHandle.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe GcHandleSlot* AllocGcHandle(GcHandleSlot* h)
	{
		*(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
		return h;
	}

	/// <summary>
	/// Frees the handle and nulls the slot; calling this again on the nulled slot throws from
	/// GCHandle.FromIntPtr.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe void FreeGcHandle(GcHandleSlot* h)
	{
		GCHandle.FromIntPtr(new IntPtr(*(void**)h)).Free();
		*(void**)h = null;
	}

	/// <summary>
	/// Replaces the handle's target with t and returns h.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe GcHandleSlot* SetGcHandleTarget(GcHandleSlot* h, string t)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
		handle.Target = t;
		return h;
	}

	/// <summary>
	/// The target must be a string or null, or the cast throws.
	/// </summary>
	static internal unsafe string GetGcHandleTarget(GcHandleSlot* h)
	{
		return (string)GCHandle.FromIntPtr(new IntPtr(*(void**)h)).Target;
	}

	/// <summary>
	/// Queues AppDomainExitCallback on the domain's unload event through _atexit_m_appdomain.
	/// </summary>
	static internal unsafe void RegisterAppDomainExitCallback()
	{
		_atexit_m_appdomain((delegate*<void>)&AppDomainExitCallback);
	}

	/// <summary>
	/// InitializeExitList only sets the flag, so this returns true.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	static internal bool EnsureExitListInitialized()
	{
		if (!IsExitListInitialized())
		{
			InitializeExitList();
		}
		return IsExitListInitialized();
	}

	/// <summary>
	/// Each call allocates a new 128-byte block of 32 four-byte function-pointer slots and stores
	/// its start in encoded form; end equals begin, so the list starts empty. It returns 1 once the
	/// list check passes and 0 otherwise.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe int _initatexit_m()
	{
		int num = 0;
		if (EnsureExitListInitialized())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			exitListBegin = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			exitListEnd = exitListBegin;
			exitListSize = 32;
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Makes the same allocation for the application-domain list, but returns 1 whether or not the
	/// block was made.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe int _initatexit_app_domain()
	{
		if (EnsureExitListInitialized())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32;
		}
		return 1;
	}

	/// <summary>
	/// Nulls the slot, then AllocValueHandle stores a new normal handle to value in it.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe void SetValueHandle(CrtImplementationDetails.ValueHandle *this_ptr, object value)
	{
		*(void**)this_ptr = null;
		AllocValueHandle(this_ptr, value);
	}

	/// <summary>
	/// A null slot gives null; otherwise the target is cast to ValueType, so the handle must hold a
	/// boxed value type or null.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe ValueType GetValueFromHandle(CrtImplementationDetails.ValueHandle *this_ptr)
	{
		void* handle = *(void**)this_ptr;
		if (handle != null)
		{
			return (ValueType)GCHandle.FromIntPtr(new IntPtr(handle)).Target;
		}
		return null;
	}

	[DebuggerStepThrough]
	static internal ModuleHandle GetThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Reads the incoming pointer value as a metadata method token of this module and resolves it
	/// to that method's native entry point.
	/// </summary>
	[DebuggerStepThrough]
	static internal unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		IntPtr functionPointer = moduleHandle.ResolveMethodHandle((int)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	// Module start-up and shut-down state read by the helpers above. Nothing in this library runs them.
	internal static bool initializedPerProcess;
	internal static bool exitPending;
	internal static bool initializedNative;
	internal static bool initializedNativeFromConstructor;
	internal static int domainCount;
	internal static uint exitListSize;
	internal unsafe static delegate*<void>* exitListBegin;
	internal unsafe static delegate*<void>* exitListEnd;
	internal static __enative_startup_state nativeStartupState;
	/// <summary>
	/// uint.MaxValue marks each reason as not set; the IsNative* checks compare against it.
	/// </summary>
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	private static bool exitListInitialized;

	/// <summary>
	/// Runs the callback when the process exits.
	/// </summary>
	static internal unsafe void _atexit_m(delegate*<void> func)
	{
		// The function pointer is held as an IntPtr and cast back inside the handler. Each call
		// adds one more handler, and ProcessExit runs them in the order they were added, so
		// registering twice runs the callback twice.
		IntPtr callback = (IntPtr)func;
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)callback)();
	}

	/// <summary>
	/// Runs the callback when this application domain is unloaded.
	/// </summary>
	static internal unsafe void _atexit_m_appdomain(delegate*<void> func)
	{
		IntPtr callback = (IntPtr)func;
		// Uses the same pattern on DomainUnload, which is raised when this domain unloads rather
		// than at process exit.
		AppDomain.CurrentDomain.DomainUnload += (sender, e) => ((delegate*<void>)callback)();
	}

	// The callbacks registered above are run by the runtime's own exit events.
	static internal void _app_exit_callback()
	{
	}

	static internal void _exit_callback()
	{
	}

	static internal bool HasPerProcess()
	{
		return false;
	}

	static internal bool HasNative()
	{
		return false;
	}

	static internal void RunDefaultAppDomainInitializer()
	{
	}

	static internal unsafe void RunInitializers(CrtImplementationDetails.LanguageSupport* this_ptr)
	{
	}

	static internal void UninitializeDefaultDomain()
	{
	}

	/// <summary>
	/// Sets the flag only; no list is allocated here.
	/// </summary>
	static internal void InitializeExitList()
	{
		exitListInitialized = true;
	}

	static internal bool IsExitListInitialized()
	{
		return exitListInitialized;
	}

	static internal void AppDomainExitCallback()
	{
	}

	static internal unsafe void AllocValueHandle(CrtImplementationDetails.ValueHandle* this_ptr, object value)
	{
		*(void**)this_ptr = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	static internal void ThrowVectorTooLong()
	{
		throw new InvalidOperationException("vector<T> too long");
	}

	/// <summary>
	/// Calls malloc for _Count × 4 bytes; AllocateVectorStorage caps _Count at 1073741823, so the
	/// product fits in a uint.
	/// </summary>
	static internal unsafe void** AllocateVectorBuffer(std.NativeAssigner* _Al, uint _Count)
	{
		return (void**)@new(_Count * 4);
	}

	/// <summary>
	/// Null until the first GetFoxitLibrary call; a non-null pointer marks that the engine has been
	/// started for this handle.
	/// </summary>
	private unsafe static Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* foxitLibrary;
	private unsafe static Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* foxitStreamLibrary;

	/// <summary>
	/// Starts the engine the first time it is asked for; the engine is destroyed at process exit.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* GetFoxitLibrary()
	{
		// Taking the engine monitor makes start-up, including the null check, exclusive with every
		// locked engine call.
		lock (FoxitMonitor.Get())
		{
			if (foxitLibrary == null)
			{
				FPDF_InitLibrary(null);
				// The block from AllocHGlobal is not zeroed; the helpers in this class ignore its
				// contents and use it only as a handle.
				foxitLibrary = PassThroughFoxitLibrary((Atalasoft.Imaging.Codec.Pdf.FoxitLibrary*)Marshal.AllocHGlobal(sizeof(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary)));
				RegisterLibraryExitHook();
			}
			return foxitLibrary;
		}
	}

	/// <summary>
	/// Starts the engine lazily like GetFoxitLibrary but keeps its own handle, so the first call to
	/// each getter runs FPDF_InitLibrary, twice in all once both getters have run.
	/// </summary>
	static internal unsafe Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* GetFoxitStreamLibrary()
	{
		lock (FoxitMonitor.Get())
		{
			if (foxitStreamLibrary == null)
			{
				FPDF_InitLibrary(null);
				foxitStreamLibrary = PassThroughStreamLibrary((Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary*)Marshal.AllocHGlobal(sizeof(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary)));
				RegisterDestroyLibraryAtExit();
			}
			return foxitStreamLibrary;
		}
	}

	/// <summary>
	/// The engine stays started until process exit, so releasing a handle frees nothing.
	/// </summary>
	static internal unsafe void ReleaseFoxitStreamLibrary(Atalasoft.Imaging.Codec.Pdf.FoxitStreamLibrary* h)
	{
	}

	/// <summary>
	/// Cdecl signature the engine uses for its block reader: param is the file-access context,
	/// position and size give the byte range, and buffer receives the bytes. The result is nonzero
	/// on success and 0 on error.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal unsafe delegate int GetBlockCallback(void* param, nuint position, byte* buffer, nuint size);

	/// <summary>
	/// The engine's read callback, kept alive for the life of the process.
	/// </summary>
	private static unsafe readonly GetBlockCallback getBlock = (param, position, buffer, size) => ReadStreamAdapter(param, (uint)position, buffer, (uint)size);
	/// <summary>
	/// Marshal turns the delegate into a native entry point; the static readonly field keeps the
	/// delegate reachable, which the pointer needs for as long as the engine may call it.
	/// </summary>
	internal static readonly IntPtr GetBlockPointer = Marshal.GetFunctionPointerForDelegate(getBlock);

	/// <summary>
	/// Opens the document that the stream holds. A wrong or missing password throws; any other
	/// failure leaves the adapter without a document.
	/// </summary>
	static internal unsafe StreamAdapter CreateStreamAdapter(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* library, System.IO.Stream stream, FPDF_FILEACCESS* streamInfo, string password)
	{
		// The adapter is built before the load because the engine reads the file through it during
		// FPDF_LoadCustomDocument.
		StreamAdapter adapter = new StreamAdapter(stream, streamInfo);
		// A null password becomes IntPtr.Zero, so the engine gets no password; the unmanaged copy
		// is freed in finally, including when the password exception is thrown.
		IntPtr pwd = Marshal.StringToHGlobalAnsi(password);
		try
		{
			// The load and the FPDF_GetLastError check share one lock, so another thread's engine
			// call cannot replace the last error in between.
			lock (FoxitMonitor.Get())
			{
				void* pdf = FPDF_LoadCustomDocument(streamInfo, (sbyte*)pwd);
				// 4 is the engine's password error.
				if (pdf == null && FPDF_GetLastError() == 4)
				{
					// The adapter is disposed before throwing because the caller never receives it
					// on this path.
					adapter.Dispose();
					throw new WrongPasswordException("The password is missing or wrong.");
				}
				adapter.SetPdf(pdf);
			}
		}
		finally
		{
			Marshal.FreeHGlobal(pwd);
		}
		return adapter;
	}

	/// <summary>
	/// Renders the given pixel region of the page, at dpi, on a white background.
	/// </summary>
	static internal unsafe AtalaImage RenderPageBitmap(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* library, void* pdfPage, int dpi, Rectangle region, int annotFlags, [MarshalAs(UnmanagedType.U1)] bool force32bgra)
	{
		// The engine renders the whole page at dpi, and the bitmap acts as a window onto it,
		// shifted by the region's origin.
		lock (FoxitMonitor.Get())
		{
			int width, height;
			GetPageSizeInPixels(library, pdfPage, dpi, &width, &height);
			// Only the region's size is allocated; the pixel format is chosen together with the
			// engine format below.
			AtalaImage image = new AtalaImage(region.Width, region.Height, GetPixelFormatForPage(library, pdfPage, force32bgra));
			Bitmap bitmap = image.Bitmap;
			System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, region.Width, region.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
			try
			{
				// The engine bitmap wraps the locked pixel memory with the .NET stride, so drawing
				// lands directly in the AtalaImage.
				void* pdfBitmap = FPDFBitmap_CreateEx(region.Width, region.Height, GetBitmapFormatForPage(library, pdfPage, force32bgra), data.Scan0.ToPointer(), data.Stride);
				FPDFBitmap_FillRect(pdfBitmap, 0, 0, region.Width, region.Height, 255, 255, 255, 255);
				// Offsetting by -region.X and -region.Y moves the region's top-left to pixel 0,0.
				// For a letter page at 150 dpi, 1275 × 1650 pixels, region (100, 200, 400, 300)
				// draws the page at (-100, -200), so page pixels 100–499 across and 200–499 down
				// fill the 400 × 300 image.
				FPDF_RenderPageBitmap_Annots(pdfBitmap, pdfPage, -region.X, -region.Y, width, height, 0, 0, annotFlags);
				// The engine bitmap is destroyed before UnlockBits because it points into the
				// locked memory.
				FPDFBitmap_Destroy(pdfBitmap);
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return image;
		}
	}

	/// <summary>
	/// A region equal to the full page size at zero offset makes RenderPageBitmap draw the whole
	/// page.
	/// </summary>
	static internal unsafe AtalaImage RenderWholePage(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage, System.Drawing.Drawing2D.SmoothingMode smoothingMode, int resolution, int annotFlags)
	{
		int width, height;
		GetPageSizeInPixels(h, pdfPage, resolution, &width, &height);
		return RenderPageBitmap(h, pdfPage, resolution, new Rectangle(0, 0, width, height), annotFlags, false);
	}

	/// <summary>
	/// The named page box in device pixels of the page rendered whole at dpi.
	/// </summary>
	static internal unsafe Rectangle GetPageBoxInPixels(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdfPage, Atalasoft.Imaging.Codec.Pdf.PageBoundary boundary, int dpi)
	{
		int width, height, x1, y1, x2, y2;
		float left, bottom, right, top;
		GetPageSizeInPixels(h, pdfPage, dpi, &width, &height);
		// Default maps to CropBox and any other value sends its enum name, so the member names
		// must match the box names the engine knows.
		string name = boundary == Atalasoft.Imaging.Codec.Pdf.PageBoundary.Default ? "CropBox" : boundary.ToString();
		lock (FoxitMonitor.Get())
		{
			// ASCII bytes with an explicit NUL give the engine a C string.
			fixed (byte* box = System.Text.Encoding.ASCII.GetBytes(name + "\0"))
			{
				FPDF_GetPageBox(pdfPage, (sbyte*)box, &left, &bottom, &right, &top);
			}
			// Page space has y growing upward and device space has it growing downward, so
			// left-bottom maps to the lower-left pixel and right-top to the upper-right; the min
			// and max below put them back in order. On a 612 × 792 point page at 72 dpi, box
			// 0,0,612,792 maps to (0, 792) and (612, 0), giving rectangle 0,0,612,792.
			FPDF_PageToDevice(pdfPage, 0, 0, width, height, 0, left, bottom, &x1, &y1);
			FPDF_PageToDevice(pdfPage, 0, 0, width, height, 0, right, top, &x2, &y2);
		}
		return Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
	}

	/// <summary>
	/// One of the document's information strings ("Author", "Title", ...).
	/// </summary>
	static internal unsafe string GetMetaText(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* h, void* pdf, string tag)
	{
		lock (FoxitMonitor.Get())
		{
			fixed (byte* name = System.Text.Encoding.ASCII.GetBytes(tag + "\0"))
			{
				// A size of zero gives an empty array, and fixed on an empty array yields a null
				// pointer, so the second call again passes no buffer and the result is an empty
				// string.
				byte[] text = new byte[FPDF_GetMetaText(pdf, (sbyte*)name, null, 0)];
				fixed (byte* buffer = text)
				{
					FPDF_GetMetaText(pdf, (sbyte*)name, buffer, (uint)text.Length);
				}
				// The bytes are UTF-16LE with a terminator, which TrimEnd removes: "Hi" arrives as
				// 6 bytes and comes out as 2 characters.
				return System.Text.Encoding.Unicode.GetString(text).TrimEnd('\0');
			}
		}
	}

	/// <summary>
	/// Each image on the page with its pixels and its placement on the page.
	/// </summary>
	static internal unsafe ExtractedImageInfo[] ExtractPageImages(Atalasoft.Imaging.Codec.Pdf.FoxitLibrary* library, void* pdfPage)
	{
		System.Collections.ArrayList images = new System.Collections.ArrayList();
		lock (FoxitMonitor.Get())
		{
			// The position handle advances through FPDF_GetNextImage and becomes null after the
			// last image, which ends the loop.
			void* pos = FPDF_GetImageStartPos(pdfPage);
			while (pos != null)
			{
				tagBITMAPINFO* info;
				void* bits;
				int infoSize, bitsSize;
				float* m = stackalloc float[6];
				// Each step yields a BITMAPINFO header, the pixel bits with their byte size, and
				// the six values a, b, c, d, e, f that become the Matrix below.
				FPDF_GetNextImage(pdfPage, &pos, &info, &infoSize, &bits, &bitsSize, m);
				try
				{
					// A negative biHeight marks a top-down DIB; the absolute value is the row
					// count either way, and rows are copied in stored order.
					int height = Math.Abs(info->biHeight);
					AtalaImage image = new AtalaImage(info->biWidth, height, GetPixelFormatForBitsPerPixel(library, info->biBitCount));
					Bitmap bitmap = image.Bitmap;
					// Palette entries are read as 32-bit RGBQUAD values, whose little-endian bytes
					// give 0xXXRRGGBB as an int; alpha is then forced to 255 because the fourth
					// byte is not alpha.
					if (info->biClrUsed != 0)
					{
						System.Drawing.Imaging.ColorPalette palette = bitmap.Palette;
						for (int i = 0; i < info->biClrUsed; i++)
							palette.Entries[i] = Color.FromArgb(255, Color.FromArgb((int)(&info->bmiColors)[i]));
						bitmap.Palette = palette;
					}
					System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, info->biWidth, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
					// Source rows are padded to 4 bytes, so bitsSize / height is the padded row
					// length: a 10-pixel 24-bit row holds 30 bytes padded to 32.
					int stride = bitsSize / height;
					// Each row copies the smaller of the source and destination row lengths, and
					// the destination stride bounds the copy.
					for (int y = 0; y < height; y++)
						Buffer.MemoryCopy((byte*)bits + y * stride, (byte*)data.Scan0 + y * data.Stride, data.Stride, Math.Min(stride, data.Stride));
					bitmap.UnlockBits(data);
					images.Add(new ExtractedImageInfo(image, new System.Drawing.Drawing2D.Matrix(m[0], m[1], m[2], m[3], m[4], m[5])));
				}
				finally
				{
					// Both engine buffers are freed in finally, even when an unsupported depth
					// makes GetPixelFormatForBitsPerPixel throw.
					FPDF_FreeMemory(info);
					FPDF_FreeMemory(bits);
				}
			}
		}
		// The ArrayList gathers the results and is copied into a typed array; a page with no
		// images gives an empty array.
		return (ExtractedImageInfo[])images.ToArray(typeof(ExtractedImageInfo));
	}
}


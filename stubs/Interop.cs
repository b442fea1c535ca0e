// Stand-in: the C++ runtime and Windows types that the engine declarations in Module1 name.
// Only FPDF_FILEACCESS (PDFium's layout) and tagBITMAPINFO (a Windows DIB header) carry fields,
// since reading a stream and extracting images use them; the others are empty placeholders for pointers.
using System;
using System.Runtime.InteropServices;

namespace std
{
	internal struct StdStringBase { }
	internal struct StdVectorBase { }
	internal struct StdVectorAllocatorAdapter { }
	internal struct NativeAssigner { }
	internal struct NativeCopier { }
	internal struct NativeMover { }
	internal struct exception { }
	internal struct logic_error { }
	internal struct runtime_error { }
	internal struct random_access_iterator_tag { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Unchanged_checked_iterator_base_type_tag { }
}

namespace CrtImplementationDetails
{
	internal struct LanguageSupport { }
	internal struct ValueHandle { }
	internal class ThisModule { }
	internal struct Progress
	{
		internal enum State { Initial }
	}
}

internal struct _TEB { }
internal struct HINSTANCE__ { }
internal struct HDC__ { }
internal struct _devicemodeA { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
internal struct GcHandleSlot { }
internal enum __enative_startup_state { __uninitialized }

/// <summary>PDFium's file-access block: file length, read callback and the callback's parameter.</summary>
internal struct FPDF_FILEACCESS
{
	public nuint FileSize;
	public IntPtr GetBlock;
	public nint Param;
}

/// <summary>A Windows device-independent bitmap header followed by its palette.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagBITMAPINFO
{
	public uint biSize;
	public int biWidth;
	public int biHeight;
	public ushort biPlanes;
	public ushort biBitCount;
	public uint biCompression;
	public uint biSizeImage;
	public int biXPelsPerMeter;
	public int biYPelsPerMeter;
	public uint biClrUsed;
	public uint biClrImportant;
	public uint bmiColors;
}

// Stand-in for the engine calls that the original PDF engine offered and PDFium lacks or declares
// differently. Each keeps the declaration Module1 had and does its work on PDFium's own calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;

internal partial class Module1
{
	private const int FPDF_ANNOT = 0x01;
	private const int FPDF_PAGEOBJ_IMAGE = 3;
	private const int FPDFBitmap_BGR = 2;

	[DllImport("pdfium")] private static extern unsafe void FPDF_RenderPageBitmap(void* bitmap, void* page, int start_x, int start_y, int size_x, int size_y, int rotate, int flags);
	[DllImport("pdfium")] private static extern unsafe void FPDF_RenderPageBitmapWithMatrix(void* bitmap, void* page, float* matrix, float* clipping, int flags);
	[DllImport("pdfium", EntryPoint="FPDFBitmap_FillRect")] private static extern unsafe int PdfiumFillRect(void* bitmap, int left, int top, int width, int height, nuint color);
	[DllImport("pdfium")] private static extern unsafe byte* FPDFBitmap_GetBuffer(void* bitmap);
	[DllImport("pdfium")] private static extern unsafe int FPDFBitmap_GetWidth(void* bitmap);
	[DllImport("pdfium")] private static extern unsafe int FPDFBitmap_GetHeight(void* bitmap);
	[DllImport("pdfium")] private static extern unsafe int FPDFBitmap_GetStride(void* bitmap);
	[DllImport("pdfium")] private static extern unsafe int FPDFBitmap_GetFormat(void* bitmap);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_CountObjects(void* page);
	[DllImport("pdfium")] private static extern unsafe void* FPDFPage_GetObject(void* page, int index);
	[DllImport("pdfium")] private static extern unsafe int FPDFPageObj_GetType(void* pageObject);
	[DllImport("pdfium")] private static extern unsafe int FPDFPageObj_GetMatrix(void* pageObject, float* matrix);
	[DllImport("pdfium")] private static extern unsafe void* FPDFImageObj_GetBitmap(void* imageObject);
	[DllImport("pdfium")] private static extern unsafe int FPDF_GetPageBoundingBox(void* page, float* rect);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_GetMediaBox(void* page, float* left, float* bottom, float* right, float* top);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_GetCropBox(void* page, float* left, float* bottom, float* right, float* top);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_GetBleedBox(void* page, float* left, float* bottom, float* right, float* top);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_GetTrimBox(void* page, float* left, float* bottom, float* right, float* top);
	[DllImport("pdfium")] private static extern unsafe int FPDFPage_GetArtBox(void* page, float* left, float* bottom, float* right, float* top);
	[DllImport("pdfium")] private static extern unsafe void* FPDFText_GetTextObject(void* textPage, int index);
	[DllImport("pdfium")] private static extern unsafe void* FPDFTextObj_GetFont(void* textObject);
	[DllImport("pdfium")] private static extern unsafe nuint FPDFFont_GetBaseFontName(void* font, sbyte* buffer, nuint length);
	[DllImport("pdfium", EntryPoint="FPDFFont_GetAscent")] private static extern unsafe int PdfiumFontAscent(void* font, float fontSize, float* ascent);
	[DllImport("pdfium", EntryPoint="FPDFFont_GetDescent")] private static extern unsafe int PdfiumFontDescent(void* font, float fontSize, float* descent);

	private unsafe delegate int GetBox(void* page, float* left, float* bottom, float* right, float* top);

	/// <summary>The runs found by the last FPDFText_CountBoundedSegments, as start and count pairs.</summary>
	private static ArrayList boundedSegments = new ArrayList();

	/// <summary>1 when every pixel of the page, rendered at 72 dpi, is a shade of gray; else 0.</summary>
	public static unsafe int FPDF_GetPageColorType(void* A_0)
	{
		int width = Math.Max(1, (int)FPDF_GetPageWidth(A_0));
		int height = Math.Max(1, (int)FPDF_GetPageHeight(A_0));
		void* bitmap = FPDFBitmap_CreateEx(width, height, FPDFBitmap_BGR, null, 0);
		FPDFBitmap_FillRect(bitmap, 0, 0, width, height, 255, 255, 255, 255);
		FPDF_RenderPageBitmap(bitmap, A_0, 0, 0, width, height, 0, FPDF_ANNOT);
		byte* buffer = FPDFBitmap_GetBuffer(bitmap);
		int stride = FPDFBitmap_GetStride(bitmap);
		int result = 1;
		for (int y = 0; y < height && result == 1; y++)
		{
			for (byte* p = buffer + y * stride, end = p + width * 3; p < end; p += 3)
			{
				if (p[0] != p[1] || p[1] != p[2])
				{
					result = 0;
					break;
				}
			}
		}
		FPDFBitmap_Destroy(bitmap);
		return result;
	}

	/// <summary>Arguments: bitmap, page, start x and y, size x and y, rotation (0 from every caller), flags,
	/// annotation mask. Clips to the whole bitmap, so what lies outside the page's visible box shows too.</summary>
	public static unsafe void FPDF_RenderPageBitmap_Annots(void* A_0, void* A_1, int A_2, int A_3, int A_4, int A_5, int A_6, int A_7, int A_8)
	{
		float* matrix = stackalloc float[] { (float)(A_4 / FPDF_GetPageWidth(A_1)), 0, 0, (float)(A_5 / FPDF_GetPageHeight(A_1)), A_2, A_3 };
		float* clip = stackalloc float[] { 0, 0, FPDFBitmap_GetWidth(A_0), FPDFBitmap_GetHeight(A_0) };
		FPDF_RenderPageBitmapWithMatrix(A_0, A_1, matrix, clip, A_8 != 0 ? A_7 | FPDF_ANNOT : A_7);
	}

	/// <summary>Fills a rectangle with the colour given as red, green, blue and alpha.</summary>
	public static unsafe void FPDFBitmap_FillRect(void* A_0, int A_1, int A_2, int A_3, int A_4, int A_5, int A_6, int A_7, int A_8)
	{
		PdfiumFillRect(A_0, A_1, A_2, A_3, A_4, (nuint)(uint)((A_8 << 24) | (A_5 << 16) | (A_6 << 8) | A_7));
	}

	public static unsafe int FPDF_IsSingleImagePage(void* A_0)
	{
		return FPDFPage_CountObjects(A_0) == 1 && FPDFPageObj_GetType(FPDFPage_GetObject(A_0, 0)) == FPDF_PAGEOBJ_IMAGE ? 1 : 0;
	}

	/// <summary>The named box ("MediaBox", "CropBox", ...) as left, bottom, right, top; a box the page lacks
	/// falls back to the page's visible box, as the PDF rules default it.</summary>
	public static unsafe void FPDF_GetPageBox(void* A_0, sbyte* A_1, float* A_2, float* A_3, float* A_4, float* A_5)
	{
		GetBox box;
		switch (new string(A_1))
		{
		case "MediaBox": box = FPDFPage_GetMediaBox; break;
		case "BleedBox": box = FPDFPage_GetBleedBox; break;
		case "TrimBox": box = FPDFPage_GetTrimBox; break;
		case "ArtBox": box = FPDFPage_GetArtBox; break;
		default: box = FPDFPage_GetCropBox; break;
		}
		if (box(A_0, A_2, A_3, A_4, A_5) == 0)
		{
			float* rect = stackalloc float[4];
			FPDF_GetPageBoundingBox(A_0, rect);
			*A_2 = rect[0];
			*A_5 = rect[1];
			*A_4 = rect[2];
			*A_3 = rect[3];
		}
	}

	/// <summary>The position of the page's first image object (its index plus one), or null.</summary>
	public static unsafe void* FPDF_GetImageStartPos(void* A_0)
	{
		return NextImagePosition(A_0, 0);
	}

	private static unsafe void* NextImagePosition(void* page, int index)
	{
		for (int count = FPDFPage_CountObjects(page); index < count; index++)
		{
			if (FPDFPageObj_GetType(FPDFPage_GetObject(page, index)) == FPDF_PAGEOBJ_IMAGE)
				return (void*)(index + 1);
		}
		return null;
	}

	/// <summary>Arguments: page, position (moved on, null after the last image), the image's header and
	/// palette, their size in bytes, its top-down pixel rows, their size in bytes, its six matrix numbers.
	/// The header and the rows are freed with FPDF_FreeMemory.</summary>
	public static unsafe void FPDF_GetNextImage(void* A_0, void** A_1, tagBITMAPINFO** A_2, int* A_3, void** A_4, int* A_5, float* A_6)
	{
		int index = (int)*A_1 - 1;
		void* imageObject = FPDFPage_GetObject(A_0, index);
		FPDFPageObj_GetMatrix(imageObject, A_6);
		void* bitmap = FPDFImageObj_GetBitmap(imageObject);
		int width = FPDFBitmap_GetWidth(bitmap);
		int height = FPDFBitmap_GetHeight(bitmap);
		int format = FPDFBitmap_GetFormat(bitmap);
		int bitCount = format == FPDFBitmap_BGR ? 24 : format == 1 ? 8 : 32;
		int colors = bitCount == 8 ? 256 : 0;
		*A_3 = sizeof(tagBITMAPINFO) + Math.Max(0, colors - 1) * 4;
		tagBITMAPINFO* info = (tagBITMAPINFO*)Marshal.AllocHGlobal(*A_3);
		*info = new tagBITMAPINFO { biSize = 40, biWidth = width, biHeight = -height, biPlanes = 1, biBitCount = (ushort)bitCount, biClrUsed = (uint)colors };
		uint* palette = &info->bmiColors;
		for (uint i = 0; i < colors; i++)
			palette[i] = i * 0x010101u;
		int stride = (width * bitCount + 31) / 32 * 4;
		*A_5 = stride * height;
		byte* bits = (byte*)Marshal.AllocHGlobal(*A_5);
		byte* source = FPDFBitmap_GetBuffer(bitmap);
		int sourceStride = FPDFBitmap_GetStride(bitmap);
		for (int y = 0; y < height; y++)
			Buffer.MemoryCopy(source + y * sourceStride, bits + y * stride, stride, width * bitCount / 8);
		FPDFBitmap_Destroy(bitmap);
		*A_2 = info;
		*A_4 = bits;
		*A_1 = NextImagePosition(A_0, index + 1);
	}

	public static unsafe void FPDF_FreeMemory(void* A_0)
	{
		Marshal.FreeHGlobal((IntPtr)A_0);
	}

	public static unsafe void* FPDFText_GetFont(void* A_0, int A_1)
	{
		return FPDFTextObj_GetFont(FPDFText_GetTextObject(A_0, A_1));
	}

	/// <summary>The font's base name, in memory that the caller frees with FPDF_FreeMemory.</summary>
	public static unsafe sbyte* FPDFFont_GetName(void* A_0)
	{
		int length = (int)FPDFFont_GetBaseFontName(A_0, null, 0);
		sbyte* name = (sbyte*)Marshal.AllocHGlobal(Math.Max(1, length));
		*name = 0;
		FPDFFont_GetBaseFontName(A_0, name, (nuint)length);
		return name;
	}

	/// <summary>Ascent in thousandths of the font size (glyph space).</summary>
	public static unsafe int FPDFFont_GetAscent(void* A_0)
	{
		float ascent = 0;
		PdfiumFontAscent(A_0, 1000f, &ascent);
		return (int)Math.Round(ascent);
	}

	/// <summary>Descent in thousandths of the font size (glyph space), below the baseline as negative.</summary>
	public static unsafe int FPDFFont_GetDescent(void* A_0)
	{
		float descent = 0;
		PdfiumFontDescent(A_0, 1000f, &descent);
		return (int)Math.Round(descent);
	}

	/// <summary>Counts the runs of consecutive characters whose box centre lies in the rectangle
	/// (page coordinates: left, top, right, bottom) and keeps them for FPDFText_GetBoundedSegment.</summary>
	public static unsafe int FPDFText_CountBoundedSegments(void* A_0, double A_1, double A_2, double A_3, double A_4)
	{
		boundedSegments.Clear();
		int start = -1;
		int count = FPDFText_CountChars(A_0);
		for (int i = 0; i <= count; i++)
		{
			double left = 0, right = 0, bottom = 0, top = 0;
			if (i < count)
				FPDFText_GetCharBox(A_0, i, &left, &right, &bottom, &top);
			double x = (left + right) / 2, y = (bottom + top) / 2;
			bool inside = i < count && x >= A_1 && x <= A_3 && y >= A_4 && y <= A_2;
			if (inside && start < 0)
				start = i;
			else if (!inside && start >= 0)
			{
				boundedSegments.Add(new int[] { start, i - start });
				start = -1;
			}
		}
		return boundedSegments.Count;
	}

	public static unsafe void FPDFText_GetBoundedSegment(void* A_0, int A_1, int* A_2, int* A_3)
	{
		int[] segment = (int[])boundedSegments[A_1];
		*A_2 = segment[0];
		*A_3 = segment[1];
	}
}

// Stand-in for the imaging framework that hosts this codec: an image on a System.Drawing.Bitmap,
// the image-info and resolution types, and the decoder base class that the host calls.
using System;
using System.Drawing;
using System.IO;
using DrawingFormat = System.Drawing.Imaging.PixelFormat;

namespace Atalasoft.Imaging
{
	public enum PixelFormat
	{
		Pixel1bppIndexed,
		Pixel4bppIndexed,
		Pixel8bppIndexed,
		Pixel8bppGrayscale,
		Pixel24bppBgr,
		Pixel32bppBgr,
		Pixel32bppBgra
	}

	public enum ResolutionUnit
	{
		DotsPerInch
	}

	public struct Dpi
	{
		private double _x;
		private double _y;
		private ResolutionUnit _units;

		public Dpi(double x, double y, ResolutionUnit units)
		{
			_x = x;
			_y = y;
			_units = units;
		}

		public double X { get { return _x; } }
		public double Y { get { return _y; } }
		public ResolutionUnit Units { get { return _units; } }
	}

	public delegate void ProgressEventHandler(object sender, EventArgs e);

	public class IncompatiblePixelFormatException : Exception
	{
		public IncompatiblePixelFormatException() : base("The pixel format is not supported.")
		{
		}
	}

	/// <summary>An image of the given format, held in a GDI+ bitmap (8-bit grayscale as a gray palette).</summary>
	public class AtalaImage : IDisposable
	{
		private Bitmap _bitmap;
		private PixelFormat _pixelFormat;

		public AtalaImage(int width, int height, PixelFormat pixelFormat)
		{
			_pixelFormat = pixelFormat;
			_bitmap = new Bitmap(width, height, ToDrawingFormat(pixelFormat));
			if (pixelFormat == PixelFormat.Pixel8bppGrayscale)
			{
				System.Drawing.Imaging.ColorPalette palette = _bitmap.Palette;
				for (int i = 0; i < 256; i++)
					palette.Entries[i] = Color.FromArgb(i, i, i);
				_bitmap.Palette = palette;
			}
		}

		public int Width { get { return _bitmap.Width; } }
		public int Height { get { return _bitmap.Height; } }
		public PixelFormat PixelFormat { get { return _pixelFormat; } }
		public Bitmap Bitmap { get { return _bitmap; } }

		public void Draw(Graphics graphics, Rectangle destRect, Rectangle srcRect)
		{
			graphics.DrawImage(_bitmap, destRect, srcRect, GraphicsUnit.Pixel);
		}

		public void Dispose()
		{
			_bitmap.Dispose();
		}

		private static DrawingFormat ToDrawingFormat(PixelFormat pixelFormat)
		{
			switch (pixelFormat)
			{
			case PixelFormat.Pixel1bppIndexed: return DrawingFormat.Format1bppIndexed;
			case PixelFormat.Pixel4bppIndexed: return DrawingFormat.Format4bppIndexed;
			case PixelFormat.Pixel24bppBgr: return DrawingFormat.Format24bppRgb;
			case PixelFormat.Pixel32bppBgr: return DrawingFormat.Format32bppRgb;
			case PixelFormat.Pixel32bppBgra: return DrawingFormat.Format32bppArgb;
			default: return DrawingFormat.Format8bppIndexed;
			}
		}
	}

	public class ImageInfo
	{
		public Size Size { get; protected set; }
		public int FrameCount { get; protected set; }
		public PixelFormat PixelFormat { get; protected set; }
		public Dpi Resolution { get; protected set; }
	}
}

namespace Atalasoft.Imaging.Codec
{
	/// <summary>The decoder base that the host calls for an image of one or more frames.</summary>
	public abstract class MultiFramedImageDecoder : IDisposable
	{
		public abstract ImageInfo GetImageInfo(Stream stream);
		public abstract ImageInfo GetImageInfo(Stream stream, int frameIndex);
		public abstract AtalaImage Read(Stream stream, ProgressEventHandler progress);
		public abstract AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress);

		public virtual void Dispose()
		{
		}
	}
}

using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    /// <summary>
    /// The engine, started once for the process: rendering and images use this handle.
    /// </summary>
    internal struct FoxitLibrary
    {
    }

    /// <summary>
    /// The same engine, as used for documents read from streams and for text extraction.
    /// </summary>
    internal struct FoxitStreamLibrary
    {
    }

    /// <summary>
    /// Holds the address of an engine bitmap handle.
    /// </summary>
    internal unsafe struct BitmapGuard
    {
        internal void** Bitmap;
    }

    internal class FoxitMonitor
    {
        /// <summary>
        /// One shared instance is created when the type loads.
        /// </summary>
        private static FoxitMonitor _foxitMonitor = new FoxitMonitor();

        public static FoxitMonitor Get()
        {
            return _foxitMonitor;
        }

        public FoxitMonitor()
        {
        }
    }

    /// <summary>
    /// Serializable, with the serialization constructor, so it can cross remoting boundaries.
    /// </summary>
    [Serializable]
    public class WrongPasswordException : Exception
    {
        protected WrongPasswordException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public WrongPasswordException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public WrongPasswordException(string message) : base(message)
        {
        }
    }
}

namespace Atalasoft.Pdf.TextExtract
{
    /// <summary>
    /// Holds a native UTF-16 text buffer.
    /// </summary>
    internal unsafe struct TextExtractBuffer
    {
        internal ushort* Text;
    }
}

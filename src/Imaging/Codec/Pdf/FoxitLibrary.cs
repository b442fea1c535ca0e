using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;

namespace Atalasoft.Imaging.Codec.Pdf
{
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

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    /// <summary>
    /// Document metadata fields are read-only and null unless filled in.
    /// </summary>
    public class PdfImageInfo : ImageInfo
    {
        private string _author;
        private string _creator;
        private string _keywords;
        private string _producer;
        private string _subject;
        private string _title;

        public string Author
        {
            get
            {
                return _author;
            }
        }

        public string Creator
        {
            get
            {
                return _creator;
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }
        }

        public string Producer
        {
            get
            {
                return _producer;
            }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }
    }
}

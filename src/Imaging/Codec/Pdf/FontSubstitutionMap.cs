/*
 * Offers a font-name-to-file mapping API whose members keep no state: the Add overloads and Clear
 * do nothing, FontNames returns null and a SearchPath value is discarded.
 */
using System.Resources;
using System.IO;
using System.Collections;
using Atalasoft.Imaging;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class FontSubstitutionMap
    {
        public FontSubstitutionMap()
        {
        }

        public void Add(string fontName, string file)
        {
        }

        public void Add(string fontName, Stream stream)
        {
        }

        public void Clear()
        {
        }

        public ICollection FontNames
        {
            get
            {
                return null;
            }
        }

        public string SearchPath
        {
            set
            {
            }
        }
    }
}

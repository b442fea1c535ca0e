namespace Atalasoft.Pdf.TextExtract
{
    /// <summary>
    /// Contains information about a PDF font, including name, ascent and descent.
    /// </summary>
    public class PdfTextFont
    {
        /// <summary>
        /// Set only in the constructor, so a font description never changes after creation.
        /// </summary>
        string _name;
        int _ascent;
        int _descent;
        /// <summary>
        /// Name of the font. If the font is embedded and has its name embeded, then the name will be returned.
        /// Otherwise, it is a generated name based on the font parameters.
        /// </summary>
        public string Name { get { return _name; } }
        /// <summary>
        /// Font ascent. If the font does not contain ascent information, this is the height of the 'ascii' character.
        /// </summary>
        public int Ascent { get { return _ascent; } }
        /// <summary>
        /// Font descent. If the font does not contain descent information, this is the depth of the 'ascii' character.
        /// </summary>
        public int Descent { get { return _descent; } }
        /// <summary>
        /// Values are stored as given; no range check is done, so descent sign and units follow the
        /// caller.
        /// </summary>
        internal PdfTextFont(string name, int ascent, int descent)
        {
            _name = name;
            _ascent = ascent;
            _descent = descent;
        }
    }
}

/*
 * Holds the background color and color transformation mode used when rendering PDF pages, as plain
 * mutable values with no checks on either setter.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class ColorRenderSettings
    {
        private Color _backColor;
        private ColorTransformationMode _mode;

        /// <summary>
        /// Defaults are a white background and the HighSpeed mode.
        /// </summary>
        public ColorRenderSettings()
        {
            _backColor = Color.White;
            _mode = ColorTransformationMode.HighSpeed;
        }

        public Color BackColor
        {
            get
            {
                return _backColor;
            }

            set
            {
                _backColor = value;
            }
        }

        public ColorTransformationMode RenderMode
        {
            get
            {
                return _mode;
            }

            set
            {
                _mode = value;
            }
        }
    }
}

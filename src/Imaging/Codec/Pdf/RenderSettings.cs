/*
 * Groups the options for rendering PDF pages: which annotations to draw, a font substitution map
 * and color settings. Only the annotation choice can be changed, and it starts at RenderAll.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class RenderSettings
    {
        private AnnotationRenderSettings _annotations = AnnotationRenderSettings.RenderAll;
        /// <summary>
        /// No setter or initializer assigns these two fields, so both getters return null.
        /// </summary>
        private FontSubstitutionMap _fontSubstitutionMap = null;
        private ColorRenderSettings _colorRenderSettings = null;

        public RenderSettings()
        {
        }

        public AnnotationRenderSettings AnnotationSettings
        {
            get
            {
                return _annotations;
            }

            set
            {
                _annotations = value;
            }
        }

        public FontSubstitutionMap FontSubstitutionMap
        {
            get
            {
                return _fontSubstitutionMap;
            }
        }

        public ColorRenderSettings ColorSettings
        {
            get
            {
                return _colorRenderSettings;
            }
        }
    }
}

using System;

namespace Atalasoft.Imaging.Codec.Pdf
{
    /// <summary>
    /// Controls which annotations, if any, are rendered during
    /// Render.
    /// </summary>
    [FlagsAttribute]
    public enum AnnotationRenderSettings
    {
        None = 0x0,
        /// <summary>
        /// Same value as None, so both names test equal and a zero mask means no annotations.
        /// </summary>
        RenderNone = 0x0,
        Render3DAnnotation = 0x1,
        RenderCaretAnnotation = 0x2,
        RenderCircleAnnotation = 0x4,
        RenderFileAttachmentAnnotation = 0x8,
        RenderFreeTextAnnotation = 0x10,
        RenderHighlightAnnotation = 0x20,
        RenderInkAnnotation = 0x40,
        RenderLineAnnotation = 0x80,
        RenderLinkAnnotation = 0x100,
        RenderMovieAnnotation = 0x200,
        RenderPolygonAnnotation = 0x400,
        RenderPolylineAnnotation = 0x800,
        RenderPopupAnnotation = 0x1000,
        RenderPrinterMarkAnnotation = 0x2000,
        RenderRubberStampAnnotation = 0x4000,
        RenderScreenAnnotation = 0x8000,
        RenderSoundAnnotation = 0x10000,
        RenderSquareAnnotation = 0x20000,
        RenderSquigglyUnderlineAnnotation = 0x40000,
        RenderStrikeOutAnnotation = 0x80000,
        RenderTextAnnotation = 0x100000,
        RenderTrapNetAnnotation = 0x200000,
        RenderUnderlineAnnotation = 0x400000,
        RenderWatermarkAnnotation = 0x800000,
        RenderWidgetAnnotation = 0x1000000,
        /// <summary>
        /// Exactly the OR of the 25 single flags 0x1 through 0x1000000; a new flag needs this mask
        /// widened.
        /// </summary>
        RenderAll = 0x1ffffff
    }

    /// <summary>
    /// Only one mode is defined; its value 0 is also the default of an unset field.
    /// </summary>
    public enum ColorTransformationMode
    {
        HighSpeed = 0
    }


    /// <summary>
    /// Specifies which page boundry is used to determine how to clip
    /// the page being rendered.
    /// </summary>
    /// <seealso cref="PdfRasterizer.PageBoundary"/>
    [FlagsAttribute]
    public enum PageBoundary
    {
        /// <summary>
        /// ArtBox is 0, so a zero-initialised field means ArtBox, not Default.
        /// </summary>
        ArtBox,
        BleedBox,
        CropBox,
        /// <summary>
        /// Default is CropBox and if CropBox is not found 
        /// the MediaBox is used.
        /// </summary>
        Default,
        MediaBox,
        TrimBox
    }
}

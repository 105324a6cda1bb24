using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents base binarization filter used for 1bpp image rendering surface generation.
    /// </summary>
    public abstract class PdfBinarizationFilter
    {
        /// <summary>
        /// Creates new instance of PdfBinarizationFilter class.
        /// </summary>
        protected PdfBinarizationFilter()
        {
        }

        /// <summary>
        /// Converts pixels of byte rendering surface to 1-bit per pixel.
        /// </summary>
        /// <param name="source">The byte rendering surface with original pixels.</param>
        /// <param name="destination">Result 1-bit per pixel rendering surface.</param>
        internal virtual void ListPage(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
        }

        /// <summary>
        /// Converts pixels of strip byte rendering surface to 1-bit per pixel.
        /// </summary>
        /// <param name="source">The byte rendering surface with original pixels.</param>
        /// <param name="destination">Result 1-bit per pixel rendering surface.</param>
        internal virtual void ListPage(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface destination)
        {
        }
    }
}

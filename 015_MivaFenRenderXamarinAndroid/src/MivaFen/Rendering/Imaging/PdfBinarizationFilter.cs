using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>Represents a base binarizing filter.</summary>
    public abstract class PdfBinarizationFilter
    {
        /// <summary>Initializes a new instance of the <see cref="PdfBinarizationFilter"/> class.</summary>
        protected PdfBinarizationFilter()
        {
        }

        /// <summary>
        /// The default does nothing. Derived filters override the overload for whole-page surfaces,
        /// the one for strip surfaces, or both.
        /// </summary>
        internal virtual void ExtractDisk(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
        {
        }

        internal virtual void ExtractDisk(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
        {
        }        
    }
}

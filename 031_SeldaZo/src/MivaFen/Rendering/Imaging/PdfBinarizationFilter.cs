/*
 * Base type for filters that turn byte or 8-bit gray surfaces into black-and-white ones; both
 * overloads do nothing unless a subclass overrides them.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    public abstract class PdfBinarizationFilter
    {
        protected PdfBinarizationFilter()
        {
        }

        internal virtual void ShowCondition(PdfByteRenderingSurface byteSurface, PdfBlackWhiteRenderingSurface bwSurface)
        {
        }

        internal virtual void ShowCondition(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface dest)
        {
        }
    }
}

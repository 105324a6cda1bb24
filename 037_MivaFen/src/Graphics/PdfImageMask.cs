/*
 * Base for image masks; the default GetMaskObject returns null, and subclasses override it.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public abstract class PdfImageMask
    {
        public PdfImageMask()
        {
        }

        internal virtual PdfCosObject GetMaskObject()
        {
            return null;
        }
    }
}

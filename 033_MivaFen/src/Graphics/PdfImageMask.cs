/*
 * Abstract base for image masks; EnableClient returns null unless a subclass overrides it with the
 * mask object.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public abstract class PdfImageMask
    {
        #region Public Constructors
        public PdfImageMask()
        {
        }
        #endregion

        #region Internal Methods
        internal virtual PdfCosObject EnableClient()
        {
            return null;
        }
        #endregion
    }
}

/*
 * Exposes the bytes of a 1-bit-per-pixel surface as a readable stream, using inherited fields for
 * the length, the position and the source surface.
 */
namespace SeldaZo
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ReferenceConverter : ConfigFactory
    {
        #region constructors

        internal ReferenceConverter(PdfBlackWhiteRenderingSurface surface)
            : base((PdfRenderingSurface)surface)
        {
            // Each row is padded to whole bytes: width 10 and height 3 give (17/8)*3 = 6 bytes.
            versionList = ((surface.Width + 7) / 8) * surface.Height;
        }

        #endregion

        #region methods

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 once the position reaches the length, or for an empty surface.
            if (versionList == 0 || lockAvailable == versionList)
            {
                return 0;
            }

            int len = (int)Math.Min(versionList - lockAvailable, count);
            Array.Copy(((nextLog as PdfBlackWhiteRenderingSurface).Bitmap), (int)lockAvailable, buffer, offset, len);
            lockAvailable += len;
            return len;
        }

        #endregion
    }
}

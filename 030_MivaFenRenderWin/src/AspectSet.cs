/*
 * Exposes a black-and-white surface's Bitmap bytes as a readable stream. Its length is the
 * surface's userDataInitialized rounded up to whole bytes at eight per byte, times nextData rows.
 * Read copies from the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    class AspectSet : XmlFileEventArgs
    {
        internal AspectSet(PdfBlackWhiteRenderingSurface userDataCount) : base(userDataCount)
        {
            propStoreID = ((userDataCount.userDataInitialized + 7) / 8) * userDataCount.nextData;
        }

        public override int Read (byte[] buffer, int offset, int count)
        {
            if (propStoreID == 0 || optionsPosition == propStoreID)
                return 0;
            int length = (int)Math.Min(propStoreID - optionsPosition, count);
            Array.Copy((previousUserData as PdfBlackWhiteRenderingSurface).Bitmap, (int)optionsPosition, buffer, offset, length);
            optionsPosition += length;
            return length;
        }
    }
}

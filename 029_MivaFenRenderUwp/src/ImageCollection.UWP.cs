/*
 * Writes into a three-byte-per-pixel byte surface. It handles span runs, runs of packed 32-bit
 * colors repacked to four bytes each, and row-by-row copies from a four-byte-per-pixel source
 * surface. All blending goes through addressCache.OpenDatabase, with a byte offset derived from
 * the destination bounds.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ImageCollection : BuilderEventArgs
    {
        PdfByteRenderingSurface _destination;

        byte[] _tempData;
        const int _initialBufferLength = 16384;

        

        internal ImageCollection(PdfByteRenderingSurface destination)
        {

            _destination = destination;
            // Holds 16384 pixels at four bytes each, so AddGroup can take at most that many pixels
            // per call.
            _tempData = new byte[_initialBufferLength * 4]; //RGBA
        }

        internal override void RegisterGroup(MenuInvoker info)
        {
            int p1y = info.TestSymbol;
            int count = info.OpenAssembly();

            for (int i = 1; i <= count; i++)
            {
                var nodes = info.keywordsList[i];
                // Byte offset is the pixel index times 3; for example, bounds X1=10, Y1=20,
                // handlerMap=100 and pixel (15,22) give ((2*100)+5)*3 = 615.
                addressCache.OpenDatabase(_destination.Bitmap, ((p1y - _destination.Bounds.Y1) * _destination.handlerMap + (nodes.parentMessage - _destination.Bounds.X1)) * 3, nodes.firstMessage, info.lastSyncObject, info.valuesInitialized, nodes.previousUrl);
            }
        }

        internal override void AddGroup(int x, int y, int numPixels, int[] colors, int srcOffset, byte[] clipData, int clipOffset)
        {
            for (int i = 0; i < numPixels; i++)
            {
                // Stores bits 16-23, 8-15 and 0-7 in the first three bytes and the top byte last,
                // giving R, G, B, then A for an ARGB value.
                _tempData[4 * i + 3] = (byte)((colors[srcOffset + i] >> 24) & 0xff);
                _tempData[4 * i] = (byte)((colors[srcOffset + i] >> 16) & 0xff);
                _tempData[4 * i + 1] = (byte)((colors[srcOffset + i] >> 8) & 0xff);
                _tempData[4 * i + 2] = (byte)(colors[srcOffset + i] & 0xff);
            }

            addressCache.OpenDatabase(_destination.Bitmap, ((y - _destination.Bounds.Y1) * _destination.handlerMap + (x - _destination.Bounds.X1)) * 3, numPixels, _tempData, 0, clipData, clipOffset);
        }


        internal override void InsertAction(PdfRenderingSurface src, int dx, int dy, int width, int height, int destX, int destY, IMaskRenderingSurface maskingSurface, int maskOffset)
        {
            byte[] srcData = ((src as PdfByteRenderingSurface)).Bitmap;
            int sx = dx;
            int sw = src.handlerMap;

            byte[] clipData;

            // Without a mask a single fully opaque row is built, and sx and sw are zeroed so every
            // destination row reads its clip from offset 0 of that one row.
            if (maskingSurface == null)
            {
                maskOffset = 0;
                sx = 0;
                sw = 0;

                //create opaque clip;
                clipData = new byte[src.handlerMap];

                for (int i = 0; i < src.handlerMap; i++)
                {
                    clipData[i] = 0xff;
                }
            }
            else
            {
                clipData = ((maskingSurface as PdfGray8RenderingSurface)).Bitmap;
            }


            for (int y = 0; y < height; y++)
            {
                // The source offset is scaled by 4 bytes per pixel; with a mask, the clip offset
                // uses the source stride and dx.
                addressCache.OpenDatabase(_destination.Bitmap, ((y + destY - _destination.Bounds.Y1) * _destination.handlerMap + (destX - _destination.Bounds.X1)) * 3, width, srcData, ((y + dy - src.Bounds.Y1) * src.handlerMap + (dx - src.Bounds.X1)) * 4, clipData, y * sw + sx);
            }
        }
    }
}

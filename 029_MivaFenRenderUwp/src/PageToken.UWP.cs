/*
 * Writes into a two-byte-per-pixel gray-and-alpha byte surface, turning packed colors into gray by
 * averaging red, green and blue. Span runs, color runs and surface copies all go through
 * addressCache.DeployCondition, with a destination offset counted in pixels.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PageToken : BuilderEventArgs
    {
        PdfByteRenderingSurface _destination;
        byte[] _tempData;
        const int _initialBufferLength = 16384;

        internal PageToken(PdfByteRenderingSurface destination)
        {
            _destination = destination;
            // Room for 16384 pixels at two bytes each, the most AddGroup can take per call.
            _tempData = new byte[_initialBufferLength * 2];
        }

        /// <summary>
        /// Packs alpha into the high byte and gray into the low byte; for example, 0xFF306090 gives
        /// (48+96+144)/3 = 96, so the result is 0xFF60.
        /// </summary>
        internal override int ChangePath(int color)
        {
            int a = (byte)((color >> 24) & 0xff);
            int r = (byte)((color >> 16) & 0xff);
            int g = (byte)((color >> 8) & 0xff);
            int b = (byte)(color & 0xff);
            int gray = (r + g + b) / 3;

            return (a << 8) | gray;
        }

        internal override void RegisterGroup(MenuInvoker info)
        {
            int p1y = info.TestSymbol;
            int count = info.OpenAssembly();

            // Runs are read from index 1 through count inclusive.
            for (int i = 1; i <= count; i++)
            {
                var nodes = info.keywordsList[i];
                addressCache.DeployCondition(_destination.Bitmap, (p1y - _destination.Bounds.Y1) * _destination.handlerMap + (nodes.parentMessage - _destination.Bounds.X1), nodes.firstMessage, info.lastSyncObject, info.valuesInitialized, nodes.previousUrl);
            }
        }

        internal override void AddGroup(int x, int y, int numPixels, int[] colors, int srcOffset, byte[] clipData, int clipOffset)
        {
            for (int i = 0; i < numPixels; i++)
            {
                byte a = (byte)((colors[srcOffset + i] >> 24) & 0xff);
                byte r = (byte)((colors[srcOffset + i] >> 16) & 0xff);
                byte g = (byte)((colors[srcOffset + i] >> 8) & 0xff);
                byte b = (byte)(colors[srcOffset + i] & 0xff);
                int gray = (r + g + b) / 3;

                // Gray goes in the even byte and alpha in the odd byte; the integer division
                // truncates, so (1+1+0)/3 gives 0.
                _tempData[2 * i] = (byte)gray;
                _tempData[2 * i + 1] = a;
            }

            addressCache.DeployCondition(_destination.Bitmap, (y - _destination.Bounds.Y1) * _destination.handlerMap + (x - _destination.Bounds.X1), numPixels, _tempData, 0, clipData, clipOffset);
        }

        internal override void InsertAction(PdfRenderingSurface src, int dx, int dy, int width, int height, int destX, int destY, IMaskRenderingSurface maskingSurface, int maskOffset)
        {
            byte[] srcData = ((src as PdfByteRenderingSurface)).Bitmap;
            int sx = dx;
            int sw = src.handlerMap;

            byte[] clipData;

            // A null mask is replaced by one opaque row, with sx and sw zeroed so each row reads
            // that row from offset 0.
            if(maskingSurface == null)
            {
                maskOffset = 0;
                sx = 0;
                sw = 0;

                //create opaque clip;
                clipData = new byte[src.handlerMap];

                for(int i = 0; i < src.handlerMap; i++)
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
                // Only the source offset is scaled, by 2 bytes per pixel; the destination offset
                // stays a pixel index, as in the other calls here.
                addressCache.DeployCondition(_destination.Bitmap, (y + destY - _destination.Bounds.Y1) * _destination.handlerMap + (destX - _destination.Bounds.X1), width, srcData, ((y + dy - src.Bounds.Y1) * src.handlerMap + (dx - src.Bounds.X1)) * 2, clipData, y * sw + sx);
            }
        }
    }
}

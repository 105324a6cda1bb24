/*
 * Reads the packed rows of a black-and-white strip surface as one stream, crossing from one row
 * array to the next as needed. The constructor fixes the stream length. The row length must be set
 * through OpenSolution before Read, which divides the position by it to find the starting row and
 * column.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConnectionTable : GroupSite
    {
        private int rowLength;

        internal ConnectionTable(PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface)
            : base(pdfBlackWhiteStripRenderingSurface)
        {
            // Width rounded up to whole bytes, times managerCount; e.g. childContainer 10 gives
            // (10+7)/8 = 2 bytes, and managerCount 5 gives length 10.
            activeKeywords = (((pdfBlackWhiteStripRenderingSurface.childContainer + 7)/8)*
                                pdfBlackWhiteStripRenderingSurface.managerCount);
        }

        internal int OpenSolution
        {
            get { return rowLength; }
            set { rowLength = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // At the end of the stream, or with an empty stream, Read returns 0 without touching
            // the buffer.
            if (activeKeywords == 0 || previousNames == activeKeywords) return 0;

            var cnt = (int) Math.Min(activeKeywords - previousNames, count);

            var pageBitmapArray =
                ((PdfBlackWhiteStripRenderingSurface) handlerInitialized).Bitmap;
            // Starting row and column; e.g. row length 4 and position 10 begin at row 2, byte 2.
            var stride = (int) (previousNames/rowLength);
            var offsetOnStride = (int) (previousNames%rowLength);
            previousNames += cnt;
            int num, _cnt = cnt;
            while (_cnt > 0)
            {
                num = Math.Min(_cnt, rowLength - offsetOnStride);
                Array.Copy(pageBitmapArray[stride], offsetOnStride, buffer, offset, num);
                _cnt -= rowLength - offsetOnStride;
                stride++;
                offsetOnStride = 0;
                offset += num;
            }
            return cnt;
        }
    }
}

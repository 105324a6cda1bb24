/*
 * Reads a surface of one bit per pixel as a stream of bytes stored in fixed-size strips. Read maps
 * the stream position to a strip and an offset inside it, then copies across strip boundaries.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class DriveDesigner : MenuItemInvoker
    {
        private int stripSize;

        internal DriveDesigner(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            // Each row takes whole bytes, so a width of 10 gives 2 bytes per row. The length is
            // that times the height.
            messageLength = (((surface.versionHeader + 7) / 8) * surface.pathID);
        }

        /// <summary>
        /// Strip size in bytes. It must be set to a nonzero value before Read, which divides by it.
        /// </summary>
        internal int FreePlugin
        {
            get { return stripSize;}
            set { stripSize = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (messageLength == 0 || firstUserData == messageLength)
            {
                return 0;
            }

            int realCount = (int)Math.Min(messageLength - firstUserData, count);
            byte[][] surface= (windowID as PdfBlackWhiteStripRenderingSurface).Bitmap;

            // With a strip size of 100 and position 250, the read starts in strip 2 at offset 50.
            int i = (int)(firstUserData / stripSize);
            int j = (int)(firstUserData % stripSize);
            // The position moves forward by the whole amount before the copy, and the loop works
            // from local indexes.
            firstUserData += realCount;
            int temp;
            int toRead = realCount;
            while (toRead > 0)
            {
                temp = Math.Min(toRead, stripSize - j);
                Array.Copy(surface[i], j, buffer, offset, temp);
                toRead -= stripSize - j;
                i++;
                j = 0;
                offset += temp;
            }
            return realCount;
        }
    }
}

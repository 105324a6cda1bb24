/*
 * Reads a 1-bit-per-pixel strip surface as one continuous byte stream. Each row takes (Width + 7)
 * / 8 bytes, so a 10-pixel-wide, 4-row surface has a length of 8. Read maps the position onto the
 * strip arrays through DetachDrive, which must be set to the byte length of one strip before
 * reading.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Contains 1-bit per pixel device color values. Black or white. 
    /// </summary>
    internal class FunctionDesigner : ProjectSite
    {
        private int stripSize;

        internal FunctionDesigner(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            parentAddress = (surface.Width + 7)/8*surface.Height;
        }

        internal int DetachDrive
        {
            get { return stripSize; }
            set { stripSize = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((parentAddress == 0) || (syncObjectLength == parentAddress))
            {
                return 0;
            }

            int bytesRead = (int)
                            Math.Min((long) (parentAddress - syncObjectLength), count);
            byte[][] strips = (currentManager as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // E.g. with a strip size of 2 and position 3, reading 3 bytes starts at strip 1 offset
            // 1, copies 1 byte, then 2 bytes from the start of strip 2.
            int stripIndex = (int) (syncObjectLength/stripSize);
            int stripOffset = (int) (syncObjectLength%stripSize);
            syncObjectLength += bytesRead;

            int chunk = 0;
            int remaining = bytesRead;

            while (remaining > 0)
            {
                chunk = Math.Min(remaining, stripSize - stripOffset);
                Array.Copy(strips[stripIndex], stripOffset, buffer, offset, chunk);

                remaining -= stripSize - stripOffset;

                stripIndex++;
                stripOffset = 0;
                offset += chunk;
            }

            return bytesRead;
        }
    }
}

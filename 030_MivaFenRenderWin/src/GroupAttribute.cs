/*
 * Streams a strip surface's rows, each held as a separate byte array, as one continuous byte
 * sequence whose length is computed as in AspectSet. ReplaceDrive must be set to the row length
 * before Read is called, because Read divides the position by it.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    class GroupAttribute : XmlFileEventArgs
    {
        private int userDataCount;

        internal GroupAttribute(PdfBlackWhiteStripRenderingSurface userDataCount) : base(userDataCount)
        {
            propStoreID = ((userDataCount.userDataInitialized + 7) / 8) * userDataCount.nextData;
        }

        internal int ReplaceDrive
        {
            get { return userDataCount; }
            set { userDataCount = value; }
        }

        public override int Read (byte[] buffer, int offset, int count)
        {
            if (propStoreID == 0 || optionsPosition == propStoreID)
                return 0;
            int length = (int)Math.Min(propStoreID - optionsPosition, count);
            byte[][] bitmap = (previousUserData as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // Maps the flat position to a row and an offset: with 10-byte rows, position 25 and
            // count 12, 5 bytes come from row 2 and 7 from row 3.
            int tline = (int)(optionsPosition / userDataCount);
            int pos = (int)(optionsPosition % userDataCount);
            optionsPosition += length;
            int rep, rem = length;

            while (rem > 0)
            {
                rep = Math.Min(rem, userDataCount - pos);
                Array.Copy(bitmap[tline], pos, buffer, offset, rep);
                rem -= (userDataCount - pos);
                tline++;
                pos = 0;

                offset += rep;
            }
            return length;
        }
    }
}

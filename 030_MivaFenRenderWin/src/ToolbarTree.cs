/*
 * Writes into a 3-byte-per-pixel surface through the inherited variableHeader.CheckStub, supplying
 * destination offsets, lengths, source colours and coverage. EditMethod sends ControlScope spans.
 * ConnectGroup sends a run of packed 32-bit colours after unpacking them into a scratch buffer.
 * DisposeDrive sends rows of a 4-byte-per-pixel surface together with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class ToolbarTree : StubResolver
    {
        PdfByteRenderingSurface userDataCollection;
        /// <summary>
        /// Scratch space for up to 16384 colours of 4 bytes each; a ConnectGroup run longer than
        /// that indexes past its end.
        /// </summary>
        byte[] urlDisposed;
        const int valuesAvailable = 1 << 14;

        internal ToolbarTree(PdfByteRenderingSurface userDataCollection)
        {
            this.userDataCollection = userDataCollection;
            this.urlDisposed = new byte[valuesAvailable * 4];
        }
        internal override void EditMethod(ControlScope userDataCollection)
        {
            var cv = userDataCollection.RegisterOutline;
            int n = userDataCollection.UncheckTextFile();

            for (int i = 1; i <= n; i++)
            {
                ServerHelper span = userDataCollection.firstKeywords[i];
                // The destination offset is the pixel index times 3: width 200, with row 2 and
                // column 5 relative to the bounds, gives (2*200+5)*3 = 1215.
                this.variableHeader.CheckStub(this.userDataCollection.Bitmap, ((cv - this.userDataCollection.Bounds.Y1) * this.userDataCollection.Width + (span.userDataCollection - this.userDataCollection.Bounds.X1)) * 3, span.urlDisposed, userDataCollection.activeManager, userDataCollection.parentMessage, span.valuesAvailable);
            }
        }

        internal override void ConnectGroup(int userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            // Reverses AspectType's packing: the top byte goes to byte 3 and the lower three bytes
            // go to bytes 0, 1 and 2.
            for (int i = 0; i < valuesAvailable; i++)
            {
                this.urlDisposed[i * 4 + 3] = (byte)(captionSet[parentWrapper + i] >> 24 & 0xff);
                this.urlDisposed[i * 4 + 0] = (byte)(captionSet[parentWrapper + i] >> 16 & 0xff);
                this.urlDisposed[i * 4 + 1] = (byte)(captionSet[parentWrapper + i] >> 8 & 0xff);
                this.urlDisposed[i * 4 + 2] = (byte)(captionSet[parentWrapper + i] & 0xff);
            }

            this.variableHeader.CheckStub(this.userDataCollection.Bitmap, ((urlDisposed - this.userDataCollection.Bounds.Y1) * this.userDataCollection.Width + (userDataCollection - this.userDataCollection.Bounds.X1)) * 3, valuesAvailable, this.urlDisposed, 0, variableHeader, outputDisposed);
        }

        internal override void DisposeDrive(PdfRenderingSurface userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, int parentWrapper, int variableHeader, int outputDisposed, IMaskRenderingSurface dataList, int nodeAvailable)
        {
            byte[] src = (userDataCollection as PdfByteRenderingSurface).Bitmap;
            int splice = urlDisposed;
            int index = userDataCollection.Width;
            byte[] array;
            // Without a mask, one row of 0xFF is reused for every row by setting the mask stride
            // and start to 0.
            if (dataList == null)
            {
                nodeAvailable = 0;
                splice = 0;
                index = 0;
                array = new byte[userDataCollection.Width];
                for (int i = 0; i < userDataCollection.Width; ++i)
                    array[i] = 0xff;
            }
            else
            {
                array = (dataList as PdfGray8RenderingSurface).Bitmap;
            }

            // Row i reads source row valuesAvailable+i at column urlDisposed with 4 bytes per
            // pixel. It writes destination row outputDisposed+i at column variableHeader with 3
            // bytes per pixel, and reads mask bytes from i*index + splice.
            for (int i = 0; i < parentWrapper; ++i)
                this.variableHeader.CheckStub(this.userDataCollection.Bitmap, ((i + outputDisposed - this.userDataCollection.Bounds.Y1) * this.userDataCollection.Width + (variableHeader - this.userDataCollection.Bounds.X1)) * 3, captionSet, src, ((i + valuesAvailable - userDataCollection.Bounds.Y1) * userDataCollection.Width + urlDisposed) * 4, array, i * index + splice);
        }
    }
}

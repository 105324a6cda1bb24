/*
 * Read-only stream over a black-and-white strip surface that exposes its rows of packed 1-bit
 * pixels as one continuous byte sequence. Length is (Width + 7) / 8 bytes per row times Height, so
 * a width of 10 gives 2 bytes per row.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Mac {

    internal class NetworkAttribute : ActionEditor {
        
        private System.Int32 rowLength;

        internal NetworkAttribute(PdfBlackWhiteStripRenderingSurface surface) : base(surface) {
            this.length = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal System.Int32 ListSelection {
            get {
                return this.rowLength;
            }
            set {
                this.rowLength = value;
            }
        }

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count) {
            
            if (length == 0 || position == length) {
                return 0;
            }

            Int32 numberOfBytesRead = (Int32)Math.Min(length - position, (Int64)count);
            Byte[][] rows = ((PdfBlackWhiteStripRenderingSurface)target).Bitmap;

			// ListSelection must hold a positive row length before Read is called. With rowLength
			// 10, position 25 and count 12, reading starts at row 2, byte 5, copies 5 bytes, then
			// copies 7 bytes from row 3.
			Int32 firstBlock = (Int32)(position / this.rowLength);
			Int32 firstByteInBlock = (Int32)(position % this.rowLength);

			position += numberOfBytesRead;

            Int32 numberOfBytesToRead;
            Int32 remaining = numberOfBytesRead;

			while (remaining > 0) {
				numberOfBytesToRead = System.Math.Min(remaining, this.rowLength - firstByteInBlock);
				
				System.Array.Copy(rows[firstBlock], firstByteInBlock, buffer, offset, numberOfBytesToRead);
				
				remaining -= this.rowLength - firstByteInBlock;
				firstBlock++;
				firstByteInBlock = 0;
				
				offset += numberOfBytesToRead;
			}

			return numberOfBytesRead;
        }
    }
}

#region Using directives

using System;
using System.Resources;

using MivaFen.Rendering.RenderingSurfaces;
#endregion

namespace MivaFen.Render.Mono
{
	class ConnectionLoader : VectorLayout
	{
		Int32 bytesPerRow;

		#region ConnectionLoader(PdfBlackWhiteStripRenderingSurface surface)
		internal ConnectionLoader(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			// Total byte length of the strip: width rounded up to whole bytes at 1 bit per pixel,
			// times the row count; for example, width 10 gives 2 bytes per row.
			propStoreHandle = ((surface.sessionHandle + 7) / 8) * surface.nodeID;
		}
		#endregion

		#region Int32 PublishNetwork
		internal Int32 PublishNetwork
		{
			get
			{
				return bytesPerRow;
			}
			set
			{
				bytesPerRow = value;
			}
		}
		#endregion

		#region Read
		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
		{
			// is not opened.
			if ((propStoreHandle == 0) || (reasonDisposed == propStoreHandle))
			{
				// done, no error.
				return 0;
			}

			// calculate maximum bytes that can be read.
			Int32 maxcount = (Int32)Math.Min(propStoreHandle - reasonDisposed, count);

			// get image buffer.
			Byte[][] imageBuffer = ((PdfBlackWhiteStripRenderingSurface)nextUserData).Bitmap;

			// calculate start row and column in image buffer.
			Int32 bufrow = (Int32)(reasonDisposed / bytesPerRow);
			Int32 bufcol = (Int32)(reasonDisposed % bytesPerRow);

			// increment position.
			reasonDisposed += maxcount;

			// fill the buffer with the image data.
			Int32 copyCount;
			Int32 remainCount = maxcount;

			while (remainCount > 0)
			{
				copyCount = (Int32)Math.Min(remainCount, bytesPerRow - bufcol);
				Array.Copy(imageBuffer[bufrow], bufcol, buffer, offset, copyCount);
				// Subtracts the full rest of the row, so the loop ends once the final partial copy
				// is done.
				remainCount -= (bytesPerRow - bufcol);
				++bufrow;
				bufcol = 0;
				offset += copyCount;
			}

			return maxcount;
		}
		#endregion
	}
}

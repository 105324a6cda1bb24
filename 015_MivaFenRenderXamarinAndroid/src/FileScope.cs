/*
 * Writes four-byte pixels into a byte strip surface with one array per scanline, handing each row
 * to the base helper's CopyBitmap. AddConfig unpacks a row of int pixels into a reusable scratch
 * buffer. DisconnectBookmark writes FormQueue runs, and CleanDatabase copies a rectangle from
 * another byte strip surface row by row. Destination and source columns are each rebased by their
 * own Bounds.X1 and multiplied by four.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FileScope : ResourceQueue
	{
		PdfStripRenderingSurface<byte> containerHandle;
		/// <summary>
		/// Scratch for up to 65536 pixels at four bytes each, overwritten from index 0 by each
		/// AddConfig call.
		/// </summary>
		byte[] processService = null; 
		int toolbarHandle = 256 * 256;

		internal FileScope(PdfStripRenderingSurface<byte> pdfRenderingSurface) : base()
		{
			this.containerHandle = pdfRenderingSurface;
			this.processService = new byte[this.toolbarHandle * 4];
		}

		internal override void DisconnectBookmark(FormQueue queueInfo)
		{
			int y = queueInfo.OrderContext;
			int sceneCount = queueInfo.JoinConfig();
			for (int j = 1; j <= sceneCount ; j++)
			{
				OutlineProvider lineInfo = queueInfo.managerHandle[j];
				// The destination byte offset is (lockHeader - X1) * 4, so with X1=0 and
				// lockHeader=7 the run starts at byte 28.
				this.nodeDisposed.CopyBitmap(
						this.containerHandle.Bitmap[y - this.containerHandle.Bounds.Y1],
						(lineInfo.lockHeader - this.containerHandle.Bounds.X1) * 4,
						lineInfo.lastVariable,
						queueInfo.rootUrl,
						queueInfo.activeTimer,
						lineInfo.activeSession
						);
			}
		
		}

		internal override void AddConfig(int x, int y, int widthToCopy, int[] inputBitmap, int inputOffset, byte[] maskBitmap, int maskOffset)
		{
			for (int j = 0; j < widthToCopy; j++)
			{
				// Bytes per pixel are stored as bits 16-23, 8-15 and 0-7, with bits 24-31 placed
				// last.
				this.processService[4 * j + 3] = (byte)((inputBitmap[inputOffset + j] >> 24) & 0xff);
				this.processService[4 * j + 0] = (byte)((inputBitmap[inputOffset + j] >> 16) & 0xff);
				this.processService[4 * j + 1] = (byte)((inputBitmap[inputOffset + j] >> 8) & 0xff);
				this.processService[4 * j + 2] = (byte)((inputBitmap[inputOffset + j] >> 0) & 0xff);
			}
			this.nodeDisposed.CopyBitmap(
					this.containerHandle.Bitmap[y - this.containerHandle.Bounds.Y1],
					(x - this.containerHandle.Bounds.X1) * 4,
					widthToCopy,
					this.processService,
					0,
					maskBitmap,
					maskOffset
					);
		}

		internal override void CleanDatabase(PdfRenderingSurface pdfRenderingSurface2, int x2, int y2, int w2, int h2, int cx, int cy, IMaskRenderingSurface maskRenderingSurface, int maskOffset)
		{
			byte[][] pdfRenderingSurface2BitmapBytes = ((pdfRenderingSurface2 as PdfStripRenderingSurface<byte>)).Bitmap;
			int i2offsetX = x2;
			int maskstep = 0;
			byte[][] maskBitmapBytes;
			// Without a mask surface, a single 0xff row as wide as the source is reused by every
			// row.
			if (maskRenderingSurface == null)
			{
				maskOffset = 0;
				i2offsetX = 0;
				maskBitmapBytes = new byte[1][];
				maskBitmapBytes[0] = new byte[pdfRenderingSurface2.Width];
				for (int i = 0; i < maskBitmapBytes[0].Length;i++)
				{
					maskBitmapBytes[0][i] = 0xff;
				}
			}
			else
			{
				maskstep = 1;
				// A mask must be a PdfGray8StripRenderingSurface; any other type turns the as-cast
				// null, and reading Bitmap then throws.
				maskBitmapBytes = (maskRenderingSurface as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < h2; j++)
			{
				// Mask row j is read from i2offsetX, which stays x2 when a mask is given and is 0
				// otherwise.
				this.nodeDisposed.CopyBitmap(
						this.containerHandle.Bitmap[j + cy - this.containerHandle.Bounds.Y1],
						(cx - this.containerHandle.Bounds.X1) * 4,
						w2,
						pdfRenderingSurface2BitmapBytes[j + y2 - pdfRenderingSurface2.Bounds.Y1],
						(x2 - pdfRenderingSurface2.Bounds.X1) * 4,
						maskBitmapBytes[j * maskstep],
						i2offsetX
						);
			}
		}

	}
}

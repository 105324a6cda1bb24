/*
 * Writes two-byte grey-plus-alpha pixels into a PdfByteRenderingSurface whose bitmap is one flat
 * byte array, handing each span to the base helper's UnregisterIcon. Positions are flattened as (y
 * - Bounds.Y1) * Width + (x - Bounds.X1). The destination offset is passed as that pixel index,
 * while CleanDatabase doubles the source offset into bytes. ReplaceWindow packs one colour, and
 * AddConfig converts a row through a reusable scratch buffer. DisconnectBookmark writes FormQueue
 * runs, and CleanDatabase copies a rectangle from another flat surface.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FormService : ResourceQueue
	{
		PdfByteRenderingSurface containerHandle;
		byte[] processService = null;
		/// <summary>
		/// Scratch covers 16384 pixels, so widthToCopy must stay at or below that.
		/// </summary>
		int toolbarHandle = 128 * 128;

		internal FormService(PdfByteRenderingSurface pdfRenderingSurface) : base()
		{
			this.containerHandle = pdfRenderingSurface;
			this.processService = new byte[this.toolbarHandle * 2];
		}

		internal override int ReplaceWindow(int source)
		{
			byte a = (byte)((source >> 24) & 0xff);
			byte r = (byte)((source >> 16) & 0xff);
			byte g = (byte)((source >> 8) & 0xff);
			byte b = (byte)((source >> 0) & 0xff);
			// Integer mean of the three channels, stored below alpha in the returned value.
			byte grey = (byte)((r + g + b) / 3);
			return (a << 8 | grey);
		}

		internal override void DisconnectBookmark(FormQueue queueInfo)
		{
			int y = queueInfo.OrderContext;
			int sceneCount = queueInfo.JoinConfig();
			for (int j = 1; j <= sceneCount ; j++)
			{
				OutlineProvider lineInfo = queueInfo.managerHandle[j];
				// With Width 100, Bounds at 0,0, y=2 and lockHeader=5, the flattened index is 205.
				this.nodeDisposed.UnregisterIcon(
						this.containerHandle.Bitmap,
						((y - this.containerHandle.Bounds.Y1) * this.containerHandle.Width 
							+ (lineInfo.lockHeader - this.containerHandle.Bounds.X1)),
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
				byte a = (byte)((inputBitmap[inputOffset + j] >> 24) & 0xff);
				byte r = (byte)((inputBitmap[inputOffset + j] >> 16) & 0xff);
				byte g = (byte)((inputBitmap[inputOffset + j] >> 8) & 0xff);
				byte b = (byte)((inputBitmap[inputOffset + j] >> 0) & 0xff);
				byte grey = (byte)((r + g + b) / 3);
				this.processService[2 * j + 0] = (byte)grey;
				this.processService[2 * j + 1] = a;
			}
			this.nodeDisposed.UnregisterIcon(
				this.containerHandle.Bitmap,
				((y - this.containerHandle.Bounds.Y1) * this.containerHandle.Width + (x - this.containerHandle.Bounds.X1)),
				widthToCopy,
				this.processService,
				0,
				maskBitmap,
				maskOffset
				);
		}

		internal override void CleanDatabase(PdfRenderingSurface pdfRenderingSurface2, int x2, int y2, int w2, int h2, int cx, int cy, IMaskRenderingSurface maskRenderingSurface, int maskOffset)
		{
			byte[] pdfRenderingSurface2BitmapBytes = ((pdfRenderingSurface2 as PdfByteRenderingSurface)).Bitmap;
			int i2offsetX = x2;
			// A real mask is flat and as wide as the source, so stepping by the source Width moves
			// one mask row per j.
			int maskstep = pdfRenderingSurface2.Width;
			byte[] maskBitmapBytes;
			// With no mask, maskstep 0 and i2offsetX 0 make every row read the same 0xff row from
			// its start.
			if (maskRenderingSurface == null)
			{
				maskOffset = 0;
				i2offsetX = 0;
				maskstep = 0;
				maskBitmapBytes = new byte[pdfRenderingSurface2.Width];
				for (int i = 0; i < pdfRenderingSurface2.Width;i++)
				{
					maskBitmapBytes[i] = 0xff;
				}
			}
			else
			{
				// The mask must be a PdfGray8RenderingSurface, or the as-cast gives null and
				// reading Bitmap throws.
				maskBitmapBytes = (maskRenderingSurface as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < h2; j++)
			{
				// The mask offset is j * maskstep + i2offsetX; with Width 100 and x2=4, row 3
				// reads from index 304.
				this.nodeDisposed.UnregisterIcon(
					this.containerHandle.Bitmap,
					((j + cy - this.containerHandle.Bounds.Y1) * this.containerHandle.Width
						+ (cx - this.containerHandle.Bounds.X1)),
					w2,
					pdfRenderingSurface2BitmapBytes,
					((j + y2 - pdfRenderingSurface2.Bounds.Y1) * pdfRenderingSurface2.Width + (x2 - pdfRenderingSurface2.Bounds.X1)) * 2,
					maskBitmapBytes,
					j * maskstep + i2offsetX
					);
			}
		}

	}
}

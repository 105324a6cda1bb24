/*
 * Writes four-byte pixels into a flat PdfByteRenderingSurface through the base helper's
 * CopyBitmap. Every position becomes ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 4, on both
 * destination and source. AddConfig first unpacks packed int pixels into a reusable scratch
 * buffer. DisconnectBookmark writes the runs of a FormQueue, and CleanDatabase copies a rectangle
 * from another flat surface one span per row.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MethodQueue : ResourceQueue
	{
		PdfByteRenderingSurface containerHandle;
		byte[] processService = null; 
		/// <summary>
		/// 32768 pixels of scratch at four bytes each, reused by every AddConfig call.
		/// </summary>
		int toolbarHandle = 128 * 256;

		internal MethodQueue(PdfByteRenderingSurface pdfRenderingSurface) : base()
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
				// With Width 50, Bounds 0,0, y=2 and lockHeader=3, the offset is (100 + 3) * 4 =
				// 412.
				this.nodeDisposed.CopyBitmap(
						this.containerHandle.Bitmap,
						((y - this.containerHandle.Bounds.Y1) * this.containerHandle.Width 
							+ (lineInfo.lockHeader - this.containerHandle.Bounds.X1)) * 4,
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
				// Bits 24-31 go to the fourth byte, and bits 16-23, 8-15 and 0-7 fill the first
				// three.
				this.processService[4 * j + 3] = (byte)((inputBitmap[inputOffset + j] >> 24) & 0xff);
				this.processService[4 * j + 0] = (byte)((inputBitmap[inputOffset + j] >> 16) & 0xff);
				this.processService[4 * j + 1] = (byte)((inputBitmap[inputOffset + j] >> 8) & 0xff);
				this.processService[4 * j + 2] = (byte)((inputBitmap[inputOffset + j] >> 0) & 0xff);
			}
			this.nodeDisposed.CopyBitmap(
					this.containerHandle.Bitmap,
					((y - this.containerHandle.Bounds.Y1) * this.containerHandle.Width
						+ (x - this.containerHandle.Bounds.X1)) * 4,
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
			int maskstep = pdfRenderingSurface2.Width;
			byte[] maskBitmapBytes;
			// With no mask, a single 0xff row is built, and maskstep 0 keeps every row on it.
			if (maskRenderingSurface == null)
			{
				maskOffset = 0;
				i2offsetX = 0;
				maskstep = 0;
				maskBitmapBytes = new byte[pdfRenderingSurface2.Width];
				for (int i = 0; i < maskBitmapBytes.Length;i++)
				{
					maskBitmapBytes[i] = 0xff;
				}
			}
			else
			{
				// The cast is to PdfGray8RenderingSurface; any other type leaves null, and reading
				// Bitmap then throws.
				maskBitmapBytes = (maskRenderingSurface as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < h2; j++)
			{
				// Row j of the copy reads source row j + y2 and, when a mask is given, mask index
				// j * source Width + x2.
				this.nodeDisposed.CopyBitmap(
					this.containerHandle.Bitmap,
					((j + cy - this.containerHandle.Bounds.Y1) * this.containerHandle.Width 
						+ (cx - this.containerHandle.Bounds.X1)) * 4,
					w2,
					pdfRenderingSurface2BitmapBytes,
					((j + y2 - pdfRenderingSurface2.Bounds.Y1) * pdfRenderingSurface2.Width + (x2 - pdfRenderingSurface2.Bounds.X1)) * 4,
					maskBitmapBytes,
					j * maskstep + i2offsetX
					);
			}
		}

	}
}

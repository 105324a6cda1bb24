/*
 * Writes two-byte grey-plus-alpha pixels into a TeltanexHelper strip surface whose scanlines are
 * separate byte arrays, handing each row to the base helper's ReduceTeltanex. ReplaceWindow
 * converts a single packed colour. AddConfig converts a row into a reusable scratch buffer first.
 * DisconnectBookmark writes the runs of a FormQueue, and CleanDatabase copies a rectangle from
 * another TeltanexHelper. Each destination column is rebased by Bounds.X1 and doubled into a byte
 * offset, so x=15 on a surface with X1=10 becomes offset 10.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DialogCollection : ResourceQueue
	{
		TeltanexHelper containerHandle;
		byte[] processService = null;
		int toolbarHandle = 256 * 256;

		internal DialogCollection(TeltanexHelper pdfRenderingSurface) : base()
		{
			this.containerHandle = pdfRenderingSurface;
			// Scratch holds 65536 pixels at two bytes each; AddConfig overwrites it from index 0
			// on every call.
			this.processService = new byte[this.toolbarHandle * 2];
		}

		internal override int ReplaceWindow(int source)
		{
			byte a = (byte)((source >> 24) & 0xff);
			byte r = (byte)((source >> 16) & 0xff);
			byte g = (byte)((source >> 8) & 0xff);
			byte b = (byte)((source >> 0) & 0xff);
			// Integer mean of the three channels; a channel sum of 100 gives grey 33.
			byte grey = (byte)((r + g + b) / 3);
			// The result holds alpha in bits 8-15 and grey in bits 0-7.
			return (a << 8 | grey);
		}

		internal override void DisconnectBookmark(FormQueue queueInfo)
		{
			int y = queueInfo.OrderContext;
			int sceneCount = queueInfo.JoinConfig();
			byte[][] bitmap = this.containerHandle.Bitmap;

			// Index 0 of managerHandle is never read; the loop runs from 1 through JoinConfig()
			// inclusive.
			for (int j = 1; j <= sceneCount ; j++)
			{
				OutlineProvider lineInfo = queueInfo.managerHandle[j];
				this.nodeDisposed.ReduceTeltanex(
						bitmap[y - this.containerHandle.Bounds.Y1],
						(lineInfo.lockHeader - this.containerHandle.Bounds.X1) * 2,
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
				// Each staged pair is grey first, alpha second, matching the two-byte destination
				// stride.
				this.processService[2 * j + 0] = (byte)grey;
				this.processService[2 * j + 1] = a;
			}
			byte[][] bitmap = this.containerHandle.Bitmap;
			this.nodeDisposed.ReduceTeltanex(
				bitmap[y - this.containerHandle.Bounds.Y1],
				(x - this.containerHandle.Bounds.X1) * 2,
				widthToCopy,
				this.processService,
				0,
				maskBitmap,
				maskOffset
				);
		}

		internal override void CleanDatabase(PdfRenderingSurface pdfRenderingSurface2, int x2, int y2, int w2, int h2, int cx, int cy, IMaskRenderingSurface maskRenderingSurface, int maskOffset)
		{
			byte[][] pdfRenderingSurface2BitmapBytes = ((pdfRenderingSurface2 as TeltanexHelper)).Bitmap;
			int i2offsetX = x2;
			int maskstep = 0;
			byte[][] maskBitmapBytes;
			// A missing mask is replaced by one row of 0xff as wide as the source, and that row is
			// reused for every row because maskstep stays 0.
			if (maskRenderingSurface == null)
			{
				maskOffset = 0;
				i2offsetX = 0;
				maskBitmapBytes = new byte[1][];
				maskBitmapBytes[0] = new byte[pdfRenderingSurface2.Width];
				for (int i = 0; i < maskBitmapBytes[0].Length; i++)
				{
					maskBitmapBytes[0][i] = 0xff;
				}
			}
			else
			{
				maskstep = 1;
				// A mask must be a PdfGray8StripRenderingSurface, otherwise the as-cast yields
				// null and reading Bitmap throws.
				maskBitmapBytes = (maskRenderingSurface as PdfGray8StripRenderingSurface).Bitmap;
			}
			byte[][] bitmap = this.containerHandle.Bitmap;
			for (int j = 0; j < h2; j++)
			{
				// The source row is rebased by the source Bounds.Y1, and the source column by its
				// Bounds.X1 before doubling. The mask row is j.
				this.nodeDisposed.ReduceTeltanex(
					bitmap[j + cy - this.containerHandle.Bounds.Y1],
					(cx - this.containerHandle.Bounds.X1) * 2,
					w2,
					pdfRenderingSurface2BitmapBytes[j + y2 - pdfRenderingSurface2.Bounds.Y1],
					(x2 - pdfRenderingSurface2.Bounds.X1) * 2,
					maskBitmapBytes[j * maskstep],
					i2offsetX
					);
			}
		}

	}
}

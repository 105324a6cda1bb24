/*
 * Writes into a strip surface that keeps four bytes per pixel, one byte array per row, and hands
 * the blending of each row to pathMap.PublishDisk. Spans, packed colour rows and rectangles copied
 * from another strip surface all subtract the surface Bounds X1 and Y1, so a coordinate equal to
 * the bound maps to row 0, byte 0. One scratch row buffer is allocated up front and reused by
 * every CloneDirectory call.
 */
namespace MivaFen.Render.Mono
{
	internal class BookmarkService : DialogDictionary
	{
		
		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
		private byte[] rowBuffer;
		/// <summary>
		/// Width limit for rowBuffer: 65536 pixels at four bytes each.
		/// </summary>
		private const int MaxRowLength = 256 * 256;
		
		internal BookmarkService(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxRowLength * 4];
		}
		
		internal override void ViewImage(TemplateScope scope)
		{
			// Every span shares the row HideStub less Bounds.Y1. Each span's byte offset is its
			// parentUserData less Bounds.X1, times four.
			int LLYX = scope.HideStub;
			int URYX = scope.UncheckImage();
			// Entries 1 through the count from UncheckImage are read, inclusive, and entry 0 is
			// not used.
			for (int i = 1; i <= URYX; i++)
			{
				ContextInvoker span = scope.syncObjectSet[i];
				pathMap.PublishDisk(this.surface.Bitmap[LLYX - this.surface.Bounds.Y1], (span.parentUserData - this.surface.Bounds.X1) * 4, span.urlEnabled, scope.fontHandle, scope.keywordsPosition, span.categoryHeader);
			}
		}
		
		internal override void CloneDirectory(int x, int y, int width, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
		{
			// The top byte goes to slot 3 and the other bytes, in order, to slots 0–2, so
			// 0x80102030 becomes 10 20 30 80. A width above MaxRowLength runs past rowBuffer and
			// throws.
			for(int i = 0; i < width; i++)
			{
				this.rowBuffer[4 * i+3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				this.rowBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				this.rowBuffer[4 * i+1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				this.rowBuffer[4 * i+2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			this.pathMap.PublishDisk(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, width, this.rowBuffer, colorOffset * 4, alpha, alphaOffset);
		}
		
		internal override void ToggleGroup(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY,
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface imaskSurface, int currentMaskBandNumber)
		{
			// source must be a byte strip surface, or the as cast yields null and the Bitmap
			// access throws.
			byte[][] childSurface = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
			int noMaskStart = sourceX;
			int maskColorBump = 0;
			byte[][] mask_alpha;
			// Without a mask, one row of 0xFF bytes as wide as the source serves every output row,
			// because maskColorBump stays 0 and that row is read from 0. With a mask, mask row i
			// is read from sourceX.
			if (imaskSurface == null)
			{
				noMaskStart = 0;
				mask_alpha = new byte[1][];
				mask_alpha[0] = new byte[source.Width];
				for (int i2 = 0; i2 < mask_alpha[0].Length; i2++)
					mask_alpha[0][i2] = 0xFF;
			}
			else
			{
				maskColorBump = 1;
				mask_alpha = (imaskSurface as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.pathMap.PublishDisk(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, childSurface[i + sourceY - source.Bounds.Y1], sourceX * 4, mask_alpha[i * maskColorBump], noMaskStart);
			}
		}
	}
}

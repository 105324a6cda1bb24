/*
 * Draws into a surface with two bytes per pixel, a gray byte followed by an alpha byte, by handing
 * rows to parentFilter.UncheckTemplate. Colours arrive as 32-bit ints with alpha in the top byte,
 * and gray is the plain average of the lower three bytes. Page coordinates become strip
 * coordinates by subtracting the surface's Bounds.Y1 for the row and Bounds.X1 for the column, at
 * two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	// 2 bytes per pixel 
	internal class PaneContext : IconQueue
	{
		private CommandSettings targetSurface;
		private byte[] pixelBuffer;
		/// <summary>
		/// Scratch space for one run of 65536 two-byte pixels, so LoadDialog can take at most that
		/// many pixels per call.
		/// </summary>
		private const System.Int32 BufferPixels = (64 * 1024);

		internal PaneContext(CommandSettings targetSurface)
		{
			this.targetSurface = targetSurface;
			this.pixelBuffer = new byte[(BufferPixels * 2)];
		}

		internal override int OpenAddin(int color)
		{
			// Example: 0x80FF0000 gives alpha 0x80 and gray (255 + 0 + 0) / 3 = 85, returned as
			// 0x8055 with alpha in the high byte.
			var alpha = (byte)((color >> 24) & 0xFF);
			var g = (byte)((color >> 16) & 0xFF);
			var b = (byte)((color >> 8) & 0xFF);
			var r = (byte)(color & 0xFF);
			var gray = (byte)((g + b + r) / 3);

			return (alpha << 8) | gray;
		}

		#region Batch rendering

		internal override void BatchBuildAction(Dialog batch)
		{
			var a1 = batch.ResolveReference;
			var runCount = batch.DetachQueue();

			// PERF: one time lift
			var destination = this.targetSurface.Bitmap;

			// Runs are read from nextPropStore index 1 through runCount inclusive, and each is
			// drawn on row a1 starting at byte (x - X1) * 2.
			for (var i = 1; i <= runCount; i++)
			{
				var location = batch.nextPropStore[i];
				parentFilter.UncheckTemplate(destination[a1 - this.targetSurface.Bounds.Y1], (location.sessionCount - this.targetSurface.Bounds.X1) * 2, location.activePath, batch.colorToken, batch.wrapper, location.filterInitialized);
			}
		}

		#endregion

		#region Single quad rendering

		internal override void LoadDialog(System.Int32 x, System.Int32 y, System.Int32 length, System.Int32[] colors, System.Int32 colorOffset, System.Byte[] mask, System.Int32 maskOffset)
		{
			for (var i = 0; i < length; i++)
			{
				var alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				var g = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				var b = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				var r = (byte)(colors[colorOffset + i] & 0xFF);

				this.pixelBuffer[2 * i] = (byte)((g + b + r) / 3);
				this.pixelBuffer[2 * i + 1] = alpha;
			}

			var destination = this.targetSurface.Bitmap;

			// The buffer was filled from index 0, so the read starts at index 0.
			parentFilter.UncheckTemplate(destination[y - this.targetSurface.Bounds.Y1], (x - this.targetSurface.Bounds.X1) * 2, length, this.pixelBuffer, 0, mask, maskOffset);
		}

		// handle alpha mask using each gray pixel as alpha and premultiplied with source alpha
		internal override void FindClient(PdfRenderingSurface sourceSurface, System.Int32 sourceX, System.Int32 sourceY, System.Int32 width, System.Int32 height, System.Int32 targetX, System.Int32 targetY, IMaskRenderingSurface maskSurface, System.Int32 maskY)
		{
			var destination = (sourceSurface as CommandSettings).Bitmap;
			var maskOriginX = sourceX;
			var maskDelta = 0;
			byte[][] mask;
			// Without a mask surface, a single row of 255s as wide as the source is built, and
			// maskDelta 0 makes every row reuse it; with a mask surface, maskDelta 1 picks mask
			// row i for row i.
			if (maskSurface == null)
			{
				maskY = 0;
				maskOriginX = 0;
				mask = new byte[1][];
				mask[0] = new byte[sourceSurface.Width];
				for (var i = 0; i < mask[0].Length; i++)
					mask[0][i] = 255;
			}
			else
			{
				maskDelta = 1;
				mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			// PERF: one time lift
			var source = this.targetSurface.Bitmap;

			for (var i = 0; i < height; i++)
				parentFilter.UncheckTemplate(source[i + targetY - this.targetSurface.Bounds.Y1], (targetX - this.targetSurface.Bounds.X1) * 2, width, destination[i + sourceY - sourceSurface.Bounds.Y1], (sourceX - sourceSurface.Bounds.X1) * 2, mask[i * maskDelta], maskOriginX);
		}

		#endregion
	}
}

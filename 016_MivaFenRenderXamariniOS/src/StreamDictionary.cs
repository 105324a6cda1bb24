/*
 * Draws into a strip surface with four bytes per pixel by passing rows to
 * parentFilter.PrintTeltanex. A single run is first unpacked into a scratch buffer, and batches
 * and surface copies go to the filter row by row. Rows and byte offsets are made relative to the
 * surface bounds, at four bytes per pixel.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	// 4 bytes per pixel 
	internal class StreamDictionary : IconQueue
	{
		private PdfStripRenderingSurface<byte> targetSurface;
		private byte[] pixelBuffer;
		/// <summary>
		/// Scratch buffer of 65536 four-byte pixels, which caps the length LoadDialog can handle in
		/// one call.
		/// </summary>
		private const System.Int32 BufferPixels = (64 * 1024);

		internal StreamDictionary(PdfStripRenderingSurface<byte> targetSurface)
		{
			this.targetSurface = targetSurface;
			this.pixelBuffer = new byte[(BufferPixels * 4)];
		}

		#region Batch rendering

		internal override void BatchBuildAction(Dialog batch)
		{
			var a1 = batch.ResolveReference;
			var runCount = batch.DetachQueue();
			// Runs 1 to runCount of nextPropStore are drawn on row a1; unlike the two-byte
			// variant, the bitmap is looked up inside the loop.
			for (var i = 1; i <= runCount; i++)
			{
				var location = batch.nextPropStore[i];
				parentFilter.PrintTeltanex(this.targetSurface.Bitmap[a1 - this.targetSurface.Bounds.Y1], (location.sessionCount - this.targetSurface.Bounds.X1) * 4, location.activePath, batch.colorToken, batch.wrapper, location.filterInitialized);
			}
		}

		#endregion

		#region Single quad rendering

		// convert colors in ARGB to RGBA format used on IOS
		internal override void LoadDialog(System.Int32 x, System.Int32 y, System.Int32 length, System.Int32[] colors, System.Int32 colorOffset, System.Byte[] mask, System.Int32 maskOffset)
		{
			for (var i = 0; i < length; i++)
			{
				// The top byte goes to index 3 and the next three bytes to indexes 0, 1 and 2; for
				// example 0x80102030 is stored as 0x10, 0x20, 0x30, 0x80.
				this.pixelBuffer[(4 * i) + 3] = (Byte)((colors[colorOffset + i] >> 24) & 0xFF);
				this.pixelBuffer[4 * i] = (Byte)((colors[colorOffset + i] >> 16) & 0xFF);
				this.pixelBuffer[(4 * i) + 1] = (Byte)((colors[colorOffset + i] >> 8) & 0xFF);
				this.pixelBuffer[(4 * i) + 2] = (Byte)(colors[colorOffset + i] & 0xFF);
			}

			// The buffer is filled from index 0, so the read starts at 0 too.
			parentFilter.PrintTeltanex(this.targetSurface.Bitmap[y - this.targetSurface.Bounds.Y1], (x - this.targetSurface.Bounds.X1) * 4, length, this.pixelBuffer, 0, mask, maskOffset);
		}

		// handle alpha mask using each cgray pixel as premultiplied alpha
		internal override void FindClient(PdfRenderingSurface sourceSurface, System.Int32 sourceX, System.Int32 sourceY, System.Int32 width, System.Int32 height, System.Int32 targetX, System.Int32 targetY, IMaskRenderingSurface maskSurface, System.Int32 maskY)
		{
			var destination = (sourceSurface as PdfStripRenderingSurface<byte>).Bitmap;
			var maskOriginX = sourceX;
			var maskDelta = 0;
			byte[][] mask;
			// A missing mask surface is replaced by one row of 255s reused for every row through
			// maskDelta 0; a real mask advances one row per output row.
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

			for (var i = 0; i < height; i++)
				parentFilter.PrintTeltanex(this.targetSurface.Bitmap[i + targetY - this.targetSurface.Bounds.Y1], (targetX - this.targetSurface.Bounds.X1) * 4, width, destination[i + sourceY - sourceSurface.Bounds.Y1], (sourceX - sourceSurface.Bounds.X1) * 4, mask[i * maskDelta], maskOriginX);
		}

		#endregion
	}
}

/*
 * Writes pixel runs into the byte bitmap of a PdfByteRenderingSurface, with one class per
 * destination layout: ServerAttribute at 4 bytes per pixel, MethodLoader at 2, BitmapInfo at 1 and
 * ActivatorList at 3. Each method turns a surface coordinate into a byte offset: it subtracts the
 * surface's Bounds origin, multiplies the row by Width, adds the column and scales by the layout's
 * pixel size. It then hands that offset and the pixel data to the matching routine on the
 * inherited syncObjectSet. BuildPage walks a layout's spans, and SplitBookmark first unpacks
 * packed 32-bit colors into the instance's reusable buffer. ReplaceFile copies a rectangle row by
 * row from another surface, through a gray mask or an all-255 mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.Drawing;
using System.Runtime.ConstrainedExecution;

namespace MivaFen.Render.Xamarin.iOS
{
	// a 32-bit pixel is stored as (R, G, B, A)
	internal class ServerAttribute : PaneConverter
	{
		private PdfByteRenderingSurface surface;
		/// <summary>
		/// Shared by every SplitBookmark call and overwritten each time, so the bytes of one span
		/// are only valid until the next call on this instance.
		/// </summary>
		private byte[] buffer;

		private const int maxSpanLength = 32768;

		internal ServerAttribute (PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// maxSpanLength << 2 is 131072 bytes, room for 32768 pixels at 4 bytes each; a
			// SplitBookmark count above 32768 indexes past the end and throws
			// IndexOutOfRangeException.
			buffer = new byte[maxSpanLength << 2];
		}

		internal override void BuildPage (EditorLayout layout)
		{
			int y = layout.ChangeResource;
			int spanCount = layout.FreeAddin ();
			// Spans are read from index 1 through the count FreeAddin returns, inclusive, so slot
			// 0 of filterAvailable is not read here, and every span uses the layout's row
			// ChangeResource.
			for(int run = 1; run <= spanCount; run++) {
				QueueLoader span = layout.filterAvailable [run];
				// With Bounds.Y1 = 10, Bounds.X1 = 20, Width = 200, y = 12 and a span starting at
				// x = 50, the offset is ((2 * 200) + 30) << 2 = 1720, the first byte of that
				// pixel.
				int offset = (((y - surface.Bounds.Y1) *
				             surface.Width + span.nodeInitialized -
				             surface.Bounds.X1) << 2);
				syncObjectSet.BatchBuildLine (surface.Bitmap, offset,
				                              span.nextData, layout.parentSession,
				                              layout.parentAddress, span.childId);
			}
		}

		// writes the color spans
		internal override void SplitBookmark (int x, int y, int count,
		                                      int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			// split the 32-bit colors into bytes and put them in the buffer
			for (int run = 0; run < count; run++) {
				// Byte 3 takes bits 24 to 31 and bytes 0 to 2 take the lower three bytes from high
				// to low, so 0x80FF4020 becomes FF 40 20 80, the (R, G, B, A) order above when
				// alpha is the top byte of the int.
				buffer [(run << 2) + 3] =
					(byte)((colors [colorsOffset + run] >> 24) & 0xFF);
				buffer [(run << 2) + 0] =
					(byte)((colors [colorsOffset + run] >> 16) & 0xFF);
				buffer [(run << 2) + 1] =
					(byte)((colors [colorsOffset + run] >> 8) & 0xFF);
				buffer [(run << 2) + 2] =
					(byte)(colors [colorsOffset + run] & 0xFF);
			}
			syncObjectSet.BatchBuildLine (surface.Bitmap,
			                              ((y - surface.Bounds.Y1) *
			                              surface.Width +
			                              x - surface.Bounds.X1) << 2, count,
			                              buffer, colorsOffset << 2, mask,
			                              maskOffset);
		}

		internal override void ReplaceFile (PdfRenderingSurface source, int sourceX, int sourceY,
		                                    int width, int height, int destX,
		                                    int destY, IMaskRenderingSurface mask,
		                                    int maskOffset)
		{
			// The as-casts require source to be a PdfByteRenderingSurface and a non-null mask to
			// be a PdfGray8RenderingSurface; any other type yields null and reading Bitmap then
			// throws NullReferenceException.
			var sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			// With a real mask, row run reads mask bytes from run * source.Width + sourceX, for
			// example 210 for run 2, sourceX 10 and a 100-pixel-wide source.
			int maskStart = sourceX;
			int maskStride = source.Width;
			byte[] maskBytes;
			if (mask == null) {
				// fake a mask of all 255 so every pixels is drawn
				maskStart = 0;
				// A stride and start of 0 make every row read the same array from index 0, so one
				// array of source.Width bytes serves all height rows.
				maskStride = 0;
				maskBytes = new byte[source.Width];
				for(int i = 0; i < maskBytes.Length; i++)
					maskBytes [i] = 255;
			} else
				maskBytes =
					(mask as PdfGray8RenderingSurface).Bitmap;
			// Destination and source offsets are computed separately for each row because the two
			// surfaces can differ in Width and Bounds; both are scaled by 4 bytes per pixel.
			for(int run = 0; run < height; run++)
				syncObjectSet.BatchBuildLine (surface.Bitmap,
				                              ((run + destY -
				                              surface.Bounds.Y1) *
				                              surface.Width +
				                              destX - surface.Bounds.X1) << 2,
				                              width, sourceBitmap,
				                              ((run + sourceY - source.Bounds.Y1) *
				                              source.Width + sourceX - source.Bounds.X1) << 2,
				                              maskBytes, (run * maskStride + maskStart));
		}
	}

	// a 16-bit pixel is (byte value, byte alpha)
	internal class MethodLoader : PaneConverter
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;

		private const int maxSpanLength = 16384;

		internal MethodLoader (PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// 16384 << 1 gives 32768 bytes at two per pixel, so SplitBookmark accepts at most
			// 16384 pixels per call before indexing past the end.
			buffer = new byte[maxSpanLength << 1];
		}

		// converts a 32-bit pixel to a ushort pixel
		internal override int BatchBuildTreeNode (int color)
		{
			byte A = (byte)(color >> 24 & 0xFF);
			byte R = (byte)(color >> 16 & 0xFF);
			byte G = (byte)(color >> 8 & 0xFF);
			byte B = (byte)(color & 0xFF);
			// The gray value is the truncated mean of R, G and B: for 0x80FF4020 that is (255 + 64
			// + 32) / 3 = 117, and the result is (128 << 8) | 117 = 0x8075, with alpha in the high
			// byte.
			byte V = (byte)((R + G + B) / 3);

			return (A << 8) | V;
		}

		internal override void BuildPage (EditorLayout layout)
		{
			int y = layout.ChangeResource;

			int spanCount = layout.FreeAddin ();
			for(int run = 1; run <= spanCount; run++) {
				QueueLoader span = layout.filterAvailable [run];
				// Offsets are scaled by 2 for the two bytes per pixel, and the spans go to
				// DisconnectForm rather than BatchBuildLine.
				syncObjectSet.DisconnectForm (surface.Bitmap,
				                              ((y - surface.Bounds.Y1) *
				                              surface.Width + span.nodeInitialized -
				                              surface.Bounds.X1) << 1, span.nextData,
				                              layout.parentSession, layout.parentAddress,
				                              span.childId);
			}
		}

		// convert from 32-bit to 16-bit span
		internal override void SplitBookmark (int x, int y, int count,
		                                      int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			#region convert from 32-bit to 16-bit span
			{
				byte A, R, G, B;
				for(int run = 0; run < count; run++) {
					A = (byte)(colors [colorsOffset + run] >> 24 & 0xFF);
					R = (byte)(colors [colorsOffset + run] >> 16 & 0xFF);
					G = (byte)(colors [colorsOffset + run] >> 8 & 0xFF);
					B = (byte)(colors [colorsOffset + run] & 0xFF);
					// Each pixel becomes a gray byte followed by an alpha byte, the order given
					// above the class, written from buffer index 0, which is the offset passed
					// below.
					buffer [(run << 1) + 0] = (byte)((R + G + B) / 3);
					buffer [(run << 1) + 1] = A;
				}
			}
			#endregion
			syncObjectSet.DisconnectForm (surface.Bitmap,
			                              ((y - surface.Bounds.Y1) *
			                              surface.Width + x -
			                              surface.Bounds.X1) << 1, count,
			                              buffer, 0,
			                              mask, maskOffset);
		}

		internal override void ReplaceFile (PdfRenderingSurface source, int sourceX, int sourceY,
		                                    int width, int height, int destX,
		                                    int destY, IMaskRenderingSurface mask,
		                                    int maskOffset)
		{
			var sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int maskStride = source.Width;
			byte[] maskBytes;
			if (mask == null) {
				// fake a mask of all 255 so every pixels is drawn
				maskStart = 0;
				maskStride = 0;
				maskBytes = new byte[source.Width];
				for(int i = 0; i < maskBytes.Length; i++)
					maskBytes [i] = 255;
			} else
				maskBytes =
					(mask as PdfGray8RenderingSurface).Bitmap;
			// Mask handling is the same as in ServerAttribute.ReplaceFile; here both the
			// destination and source offsets are scaled by 2, so the source is also addressed at 2
			// bytes per pixel.
			for(int run = 0; run < height; run++)
				syncObjectSet.DisconnectForm (surface.Bitmap,
				                              ((run + destY -
				                              surface.Bounds.Y1) * surface.Width +
				                              destX - surface.Bounds.X1) << 1,
				                              width, sourceBitmap,
				                              ((run + sourceY - source.Bounds.Y1) *
				                              source.Width + sourceX - source.Bounds.X1) << 1,
				                              maskBytes, (run * maskStride + maskStart));
		}
	}

	/// <summary>
	/// Destination offsets count one byte per pixel, while the buffer still holds two-byte gray and
	/// alpha pairs and sources are addressed at 2 bytes per pixel.
	/// </summary>
	internal class BitmapInfo : PaneConverter
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int maxSpanLength = 16384;

		internal BitmapInfo (PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[maxSpanLength << 1];
		}

		// converts a 32-bit pixel to a ushort pixel
		internal override int BatchBuildTreeNode (int color)
		{
			byte A = (byte)(color >> 24 & 0xFF);
			byte R = (byte)(color >> 16 & 0xFF);
			byte G = (byte)(color >> 8 & 0xFF);
			byte B = (byte)(color & 0xFF);
			byte V = (byte)((R + G + B) / 3);

			return (A << 8) | V;
		}


		internal override void BuildPage (EditorLayout layout)
		{
			int y = layout.ChangeResource;

			int spanCount = layout.FreeAddin ();
			for(int run = 1; run <= spanCount; run++) {
				QueueLoader span = layout.filterAvailable [run];
				// The offset is the plain pixel index with no scaling: y 12, Y1 10, Width 200, x
				// 50 and X1 20 give 430.
				syncObjectSet.NavigateProcess (surface.Bitmap,
				                               (y - surface.Bounds.Y1) *
				                               surface.Width + span.nodeInitialized -
				                               surface.Bounds.X1, span.nextData,
				                               layout.parentSession, layout.parentAddress,
				                               span.childId);
			}
		}

		internal override void SplitBookmark (int x, int y, int count,
		                                      int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			#region convert from 32-bit to 16-bit span
			{
				byte A, R, G, B;
				for(int run = 0; run < count; run++) {
					A = (byte)(colors [colorsOffset + run] >> 24 & 0xFF);
					R = (byte)(colors [colorsOffset + run] >> 16 & 0xFF);
					G = (byte)(colors [colorsOffset + run] >> 8 & 0xFF);
					B = (byte)(colors [colorsOffset + run] & 0xFF);
					buffer [(run << 1) + 0] =
						(byte)((R + G + B) / 3);
					buffer [(run << 1) + 1] = A;
				}
			}
			#endregion
			// The destination offset counts single bytes; the buffer is read from 0, where it was
			// filled.
			syncObjectSet.NavigateProcess (surface.Bitmap,
			                               (y - surface.Bounds.Y1) *
			                               surface.Width + x -
			                               surface.Bounds.X1, count,
			                               buffer, 0,
			                               mask, maskOffset);
		}

		internal override void ReplaceFile (PdfRenderingSurface source, int sourceX, int sourceY,
		                                    int width, int height, int destX,
		                                    int destY, IMaskRenderingSurface mask,
		                                    int maskOffset)
		{
			var sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int maskStride = source.Width;
			byte[] maskBytes;
			if (mask == null) {
				// fake a mask of all 255 so every pixels is drawn
				maskStart = 0;
				maskStride = 0;
				maskBytes = new byte[source.Width];
				int i = 0;
				while (i < source.Width) {
					maskBytes [i] = 255;
					i++;
				}
			} else
				maskBytes =
					(mask as PdfGray8RenderingSurface).Bitmap;
			// The offsets passed treat the destination as 1 byte per pixel and the source as 2, so
			// for the same coordinates the source offset is twice the destination offset.
			for(int run = 0; run < height; run++)
				syncObjectSet.NavigateProcess (surface.Bitmap,
				                               ((run + destY -
				                               surface.Bounds.Y1) *
				                               surface.Width + destX -
				                               surface.Bounds.X1), width,
				                               sourceBitmap,
				                               ((run + sourceY - source.Bounds.Y1) *
				                               source.Width + sourceX - source.Bounds.X1) << 1, maskBytes,
				                               (run * maskStride + maskStart));
		}
	}

	/// <summary>
	/// Destination offsets are scaled by 3 bytes per pixel, while its buffer and source offsets use
	/// 4 bytes per pixel.
	/// </summary>
	internal class ActivatorList : PaneConverter
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int maxSpanLength = 16384;

		internal ActivatorList (PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// 16384 << 2 is 65536 bytes at 4 per pixel, so a SplitBookmark count above 16384
			// indexes past the end of the buffer.
			buffer = new byte[maxSpanLength << 2];
		}

		internal override void BuildPage (EditorLayout layout)
		{
			int y = layout.ChangeResource;

			int spanCount = layout.FreeAddin ();
			for(int run = 1; run <= spanCount; run++) {
				QueueLoader span = layout.filterAvailable [run];
				// The pixel index is multiplied by 3 rather than shifted, so pixel index 430
				// starts at byte 1290.
				syncObjectSet.ResolveServer (surface.Bitmap,
				                             ((y - surface.Bounds.Y1) *
				                             surface.Width + span.nodeInitialized -
				                             surface.Bounds.X1) * 3, span.nextData,
				                             layout.parentSession, layout.parentAddress,
				                             span.childId);
			}
		}

		internal override void SplitBookmark (int x, int y, int count,
		                                      int[] colors, int colorsOffset, byte[] mask, int maskOffset)
		{
			// split the 32-bit colors into bytes and put them in the buffer
			for (int run = 0; run < count; run++) {
				// The bytes are split as in ServerAttribute, with the top byte last, giving 4
				// buffer bytes per pixel even though the destination holds 3.
				buffer [(run << 2) + 3] =
					(byte)((colors [colorsOffset + run] >> 24) & 0xFF);
				buffer [(run << 2) + 0] =
					(byte)((colors [colorsOffset + run] >> 16) & 0xFF);
				buffer [(run << 2) + 1] =
					(byte)((colors [colorsOffset + run] >> 8) & 0xFF);
				buffer [(run << 2) + 2] =
					(byte)(colors [colorsOffset + run] & 0xFF);
			}
			syncObjectSet.ResolveServer (surface.Bitmap,
			                             ((y - surface.Bounds.Y1) *
			                             surface.Width +
			                             x - surface.Bounds.X1) * 3,
			                             count, buffer,
			                             colorsOffset << 2, mask,
			                             maskOffset);
		}

		internal override void ReplaceFile (PdfRenderingSurface source, int sourceX, int sourceY,
		                                    int width, int height, int destX,
		                                    int destY, IMaskRenderingSurface mask,
		                                    int maskOffset)
		{
			var sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int maskStride = source.Width;
			byte[] maskBytes;
			if (mask == null) {
				// fake a mask of all 255 so every pixels is drawn
				maskStart = 0;
				maskStride = 0;
				maskBytes = new byte[source.Width];
				for(int i = 0; i < source.Width; i++)
					maskBytes [i] = 255;
			} else
				maskBytes =
					(mask as PdfGray8RenderingSurface).Bitmap;
			// With both surfaces at a Bounds origin of 0, Width 100, destX = sourceX = 5 and destY
			// = sourceY = 2, row 0 writes from byte (200 + 5) * 3 = 615 and reads from (200 + 5) *
			// 4 = 820.
			for(int run = 0; run < height; run++)
				syncObjectSet.ResolveServer (surface.Bitmap,
				                             ((run + destY -
				                             surface.Bounds.Y1) * surface.Width +
				                             destX - surface.Bounds.X1) * 3,
				                             width, sourceBitmap,
				                             ((run + sourceY - source.Bounds.Y1) *
				                             source.Width + sourceX - source.Bounds.X1) * 4, maskBytes,
				                             (run * maskStride + maskStart));
		}
	}
}

/*
 * Renderers for several surface layouts, each deriving from MenuItemOptions and handing computed
 * offsets to the inherited nextColor object. DisconnectServer draws every span of a scanline with
 * the scanline's childWindow value and its covers; CloneImage first unpacks 32-bit ARGB colors
 * into a byte buffer; ResolveReference copies a rectangle from another surface row by row, using
 * mask covers or a row of 255s. The classes differ in row storage (an array per row or one flat
 * array) and bytes per pixel, while DialogType copies covers straight into a gray mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DockingPaneTable : MenuItemOptions
	{
		private PdfStripRenderingSurface<byte> surface;

		private byte[] colorBuffer;

		private const int MaxPixels = 65536;

		internal DockingPaneTable(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// MaxPixels pixels at 4 bytes each, so one CloneImage call may cover at most 65536
			// pixels.
			colorBuffer = new byte[262144];
		}

		internal override void DisconnectServer(MenuItemEventArgs scanline)
		{
			int y = scanline.CheckDirectory;
			int spanCount = scanline.UpdateToolbar();
			for (int i = 1; i <= spanCount; i++)
			{
				ContextHelper span = scanline.previousHandler[i];
				// Rows are separate arrays: y picks the row and the offset is the x distance from
				// the surface's left edge times 3 bytes; the span's covers start at lockHeader in
				// the cover buffer.
				nextColor.DisconnectPage(surface.Bitmap[y - surface.Bounds.Y1], (span.containerToken - surface.Bounds.X1) * 3, span.lastUserData, scanline.childWindow, scanline.parentVariable, span.lockHeader);
			}
		}

		internal override void CloneImage(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// Bytes per pixel go in the order bits 16-23, 8-15, 0-7, then alpha from bits
				// 24-31; 0x80FF2010 becomes FF, 20, 10, 80.
				colorBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				colorBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				colorBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				colorBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			// The buffer was filled from index 0, so the source offset is zero
			// whatever colorOffset is.
			nextColor.DisconnectPage(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, length, colorBuffer, 0, covers, coverOffset);
		}

		internal override void ResolveReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			// The source must be a strip surface of the same kind, or the cast throws
			// InvalidCastException.
			byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask one row of 255s serves every row: maskRowStep 0 keeps choosing row 0
			// and maskX 0 reads from its start.
			if (mask == null)
			{
				maskX = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				// With a mask the mask row follows the loop row and its column starts at sourceX.
				maskRowStep = 1;
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// Source pixels take 4 bytes and destination pixels 3.
				nextColor.DisconnectPage(surface.Bitmap[row + destinationY - surface.Bounds.Y1], (destinationX - surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskX);
			}
		}
	}

	internal class TemplateInfo : MenuItemOptions
	{
		private PdfByteRenderingSurface surface;

		private byte[] colorBuffer;

		private const int MaxPixels = 32768;

		internal TemplateInfo(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// MaxPixels pixels at 4 bytes each (32768 * 4).
			colorBuffer = new byte[131072];
		}

		internal override void DisconnectServer(MenuItemEventArgs scanline)
		{
			int y = scanline.CheckDirectory;
			int spanCount = scanline.UpdateToolbar();
			for (int i = 1; i <= spanCount; i++)
			{
				ContextHelper span = scanline.previousHandler[i];
				// Flat array: the byte offset is the pixel index, row times width plus column,
				// times 4.
				nextColor.HidePackage(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.containerToken - surface.Bounds.X1)) * 4, span.lastUserData, scanline.childWindow, scanline.parentVariable, span.lockHeader);
			}
		}

		internal override void CloneImage(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				colorBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				colorBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				colorBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				colorBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			nextColor.HidePackage(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, length, colorBuffer, 0, covers, coverOffset);
		}

		internal override void ResolveReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];
				for (int i = 0; i < maskPixels.Length; i++)
				{
					maskPixels[i] = byte.MaxValue;
				}
			}
			else
			{
				maskPixels = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// Source and destination both use 4 bytes per pixel; a mask stride of 0 reuses the
				// single row of 255s.
				nextColor.HidePackage(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskStride + maskX);
			}
		}
	}

	internal class AddinInfo : MenuItemOptions
	{
		private PdfByteRenderingSurface surface;

		private byte[] colorBuffer;

		private const int MaxPixels = 16384;

		internal AddinInfo(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			colorBuffer = new byte[32768];
		}

		/// <summary>
		/// Packs alpha into bits 8-15 and the average of the three color channels into bits 0-7;
		/// 0xFF306090 gives (48 + 96 + 144) / 3 = 96, so 0xFF60.
		/// </summary>
		internal override int AttachView(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void DisconnectServer(MenuItemEventArgs scanline)
		{
			int y = scanline.CheckDirectory;
			int spanCount = scanline.UpdateToolbar();
			for (int i = 1; i <= spanCount; i++)
			{
				ContextHelper span = scanline.previousHandler[i];
				// The destination offset is a pixel index, not scaled by a byte count.
				nextColor.CopyClient(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.containerToken - surface.Bounds.X1), span.lastUserData, scanline.childWindow, scanline.parentVariable, span.lockHeader);
			}
		}

		internal override void CloneImage(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			int i = 0;
			while (i < length)
			{
				byte alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				byte red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				byte green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				byte blue = (byte)(colors[colorOffset + i] & 0xFF);
				byte gray = (byte)((red + green + blue) / 3);
				// Two bytes per pixel, gray then alpha, so the 32768-byte buffer holds MaxPixels
				// pixels.
				colorBuffer[2 * i] = gray;
				colorBuffer[2 * i + 1] = alpha;
				i++;
			}
			nextColor.CopyClient(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colorBuffer, 0, covers, coverOffset);
		}

		internal override void ResolveReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];
				int j = 0;
				while (j < source.Width)
				{
					maskPixels[j] = byte.MaxValue;
					j++;
				}
			}
			else
			{
				maskPixels = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// The source offset counts 2 bytes per pixel, the same layout CloneImage builds.
				nextColor.CopyClient(surface.Bitmap, (row + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1), width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskStride + maskX);
			}
		}
	}

	internal class VectorInvoker : MenuItemOptions
	{
		private PdfByteRenderingSurface surface;

		private byte[] colorBuffer;

		private const int MaxPixels = 16384;

		internal VectorInvoker(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// Destination pixels are 3 bytes, but unpacked colors take 4, so the buffer is
			// MaxPixels * 4.
			colorBuffer = new byte[65536];
		}

		internal override void DisconnectServer(MenuItemEventArgs scanline)
		{
			int y = scanline.CheckDirectory;
			int spanCount = scanline.UpdateToolbar();
			for (int i = 1; i <= spanCount; i++)
			{
				ContextHelper span = scanline.previousHandler[i];
				nextColor.DisconnectPage(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.containerToken - surface.Bounds.X1)) * 3, span.lastUserData, scanline.childWindow, scanline.parentVariable, span.lockHeader);
			}
		}

		internal override void CloneImage(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				colorBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				colorBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				colorBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				colorBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			nextColor.DisconnectPage(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, length, colorBuffer, 0, covers, coverOffset);
		}

		internal override void ResolveReference(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];
				int i = 0;
				while (i < source.Width)
				{
					maskPixels[i] = byte.MaxValue;
					i++;
				}
			}
			else
			{
				maskPixels = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				nextColor.DisconnectPage(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1)) * 3, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskStride + maskX);
			}
		}
	}

	internal class DialogType : MenuItemOptions
	{
		private PdfGray8RenderingSurface maskSurface;

		internal DialogType(PdfGray8RenderingSurface surface)
		{
			maskSurface = surface;
		}

		/// <summary>
		/// Returns the gray surface this renderer writes covers into.
		/// </summary>
		internal override IMaskRenderingSurface DetachProject()
		{
			return maskSurface;
		}

		internal override void DisconnectServer(MenuItemEventArgs scanline)
		{
			int y = scanline.CheckDirectory;
			int spanCount = scanline.UpdateToolbar();
			for (int i = 1; i <= spanCount; i++)
			{
				ContextHelper span = scanline.previousHandler[i];
				// Covers are copied unchanged, one byte per pixel, from the span's buffer offset
				// to its row and column in the gray surface.
				Buffer.BlockCopy(scanline.parentVariable, span.lockHeader, maskSurface.Bitmap, (y - maskSurface.Bounds.Y1) * maskSurface.Width + (span.containerToken - maskSurface.Bounds.X1), span.lastUserData);
			}
		}
	}
}

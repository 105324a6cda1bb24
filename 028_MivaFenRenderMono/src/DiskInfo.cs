/*
 * Writes to a byte surface that stores four bytes per pixel, with rows parentColor pixels long, so
 * pixel (x, y) starts at ((y - Y1) * parentColor + (x - X1)) * 4. RegisterMethod passes each
 * span's coverage to activeHandler.TestAspect. Delete first unpacks int pixel values into a
 * reusable scratch buffer. RebuildTextFile copies a rectangle from another byte surface row by
 * row, optionally through a gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DiskInfo : TextFileTable
	{
		private PdfByteRenderingSurface namesAvailable;
		private byte[] captionCache;
		private const int namesID = 32768;

		internal DiskInfo (PdfByteRenderingSurface namesAvailable)
		{
			this.namesAvailable = namesAvailable;
			// Sized for namesID pixels at four bytes each, so one Delete call may carry at most
			// 32768 pixels.
			this.captionCache = new byte[131072];
		}

		internal override void RegisterMethod (MenuItemFactory namesAvailable)
		{
			int row = namesAvailable.ToggleReference;
			int spanCount = namesAvailable.DeployNetwork ();
			for (int index = 1; index <= spanCount; ++index)
			{
				var span = namesAvailable.syncObjectList [index];
				this.activeHandler.TestAspect (this.namesAvailable.Bitmap, (( row - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (span.namesAvailable - this.namesAvailable.Bounds.X1)) * 4, span.captionCache, namesAvailable.reasonInitialized, namesAvailable.wrapperLength, span.namesID);
			}
		}

		internal override void Delete (int namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
		{
			for (int index = 0; index < namesID; ++index)
			{
				this.captionCache[4 * index + 3] = (byte)(outputMap[activeKeywords + index] >> 24 & (int)byte.MaxValue);
				this.captionCache[4 * index] = (byte)(outputMap[activeKeywords + index] >> 16 & (int)byte.MaxValue);
				this.captionCache[4 * index + 1] = (byte)(outputMap[activeKeywords + index] >> 8 & (int)byte.MaxValue);
				this.captionCache[4 * index + 2] = (byte)(outputMap[activeKeywords + index] & (int)byte.MaxValue);
			}
			// The source offset is 0 because the converted pixels start at the beginning of the
			// scratch buffer.
			this.activeHandler.TestAspect (this.namesAvailable.Bitmap, ((captionCache - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (namesAvailable - this.namesAvailable.Bounds.X1)) * 4, namesID, this.captionCache, 0, activeHandler, parentColor);
		}

		internal override void RebuildTextFile (PdfRenderingSurface namesAvailable, int captionCache, int namesID, int outputMap, int activeKeywords, int activeHandler, int parentColor, IMaskRenderingSurface queryPosition, int valuesEnabled)
		{
			byte[] sourcePixels = (namesAvailable as PdfByteRenderingSurface).Bitmap;
			int maskOffset = captionCache;
			int maskStride = namesAvailable.parentColor;
			byte[] mask;
			// Without a mask, a single row of 255 with stride 0 and offset 0 is reused for every
			// row, so every pixel gets the full mask value.
			if (queryPosition == null)
			{
				valuesEnabled = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[namesAvailable.parentColor];
				for (int index = 0; index < namesAvailable.parentColor; ++index)
					mask[index] = (byte)byte.MaxValue;
			}
			else
				mask = (queryPosition as PdfGray8RenderingSurface).Bitmap;
			// Each of the activeKeywords rows moves outputMap pixels. The source starts at column
			// captionCache of row namesID, and the destination starts at column activeHandler of
			// row parentColor.
			for (int index = 0; index < activeKeywords; ++index)
				this.activeHandler.TestAspect (this.namesAvailable.Bitmap, ((index + parentColor - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (activeHandler - this.namesAvailable.Bounds.X1)) * 4, outputMap, sourcePixels, ((index + namesID - namesAvailable.Bounds.Y1) * namesAvailable.parentColor + captionCache) * 4, mask, index * maskStride + maskOffset);
		}
	}
}

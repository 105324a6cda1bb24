/*
 * Writes coverage spans, int pixel arrays and masked rectangles onto a byte surface with three
 * bytes per pixel, through activeHandler.UpdateXmlFile. Pixel (x, y) of the target starts at ((y -
 * Y1) * parentColor + (x - X1)) * 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class QueueScope : TextFileTable
	{
		private PdfByteRenderingSurface namesAvailable;
		private byte[] captionCache;
		private const int namesID = 16384;

		internal QueueScope (PdfByteRenderingSurface namesAvailable)
		{
			this.namesAvailable = namesAvailable;
			// Holds namesID pixels at four bytes each, so one Delete call may carry at most 16384
			// pixels.
			this.captionCache = new byte[65536];
		}

		internal override void RegisterMethod (MenuItemFactory namesAvailable)
		{
			int row = namesAvailable.ToggleReference;
			int spanCount = namesAvailable.DeployNetwork ();
			for (int index = 1; index <= spanCount; ++index)
			{
				var span = namesAvailable.syncObjectList [index];
				this.activeHandler.UpdateXmlFile (this.namesAvailable.Bitmap, ((row - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (span.namesAvailable - this.namesAvailable.Bounds.X1)) * 3, span.captionCache, namesAvailable.reasonInitialized, namesAvailable.wrapperLength, span.namesID);
			}
		}

		internal override void Delete (int namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
		{
			for (int index = 0; index < namesID; ++index)
			{
				// Each int is unpacked to four bytes in the order bits 16-23, 8-15, 0-7, 24-31, so
				// 0x11223344 becomes 22 33 44 11. The scratch buffer keeps four bytes per pixel
				// even though the target uses three.
				this.captionCache[4 * index + 3] = (byte)(outputMap[activeKeywords + index] >> 24 & (int)byte.MaxValue);
				this.captionCache[4 * index] = (byte)(outputMap[activeKeywords + index] >> 16 & (int)byte.MaxValue);
				this.captionCache[4 * index + 1] = (byte)(outputMap[activeKeywords + index] >> 8 & (int)byte.MaxValue);
				this.captionCache[4 * index + 2] = (byte)(outputMap[activeKeywords + index] & (int)byte.MaxValue);
			}
			this.activeHandler.UpdateXmlFile (this.namesAvailable.Bitmap, ((captionCache - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (namesAvailable - this.namesAvailable.Bounds.X1)) * 3, namesID, this.captionCache, 0, activeHandler, parentColor);
		}

		internal override void RebuildTextFile (PdfRenderingSurface namesAvailable, int captionCache, int namesID, int outputMap, int activeKeywords, int activeHandler, int parentColor, IMaskRenderingSurface queryPosition, int valuesEnabled)
		{
			byte[] sourcePixels = (namesAvailable as PdfByteRenderingSurface).Bitmap;
			int maskOffset = captionCache;
			int maskStride = namesAvailable.parentColor;
			byte[] mask;
			if (queryPosition == null)
			{
				// Without a mask, one row of 255 with stride 0 and offset 0 serves every row.
				valuesEnabled = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[namesAvailable.parentColor];
				for (int index = 0; index < namesAvailable.parentColor; ++index)
					mask[index] = (byte)byte.MaxValue;
			}
			else
				mask = (queryPosition as PdfGray8RenderingSurface).Bitmap;
			// Source offsets use four bytes per pixel and destination offsets use three. Example:
			// destination row 2 and column 5, with Y1 = 0, X1 = 0 and parentColor 100, starts at
			// (2 * 100 + 5) * 3 = 615.
			for (int index = 0; index < activeKeywords; ++index)
				this.activeHandler.UpdateXmlFile (this.namesAvailable.Bitmap, ((index + parentColor - this.namesAvailable.Bounds.Y1) * this.namesAvailable.parentColor + (activeHandler - this.namesAvailable.Bounds.X1)) * 3, outputMap, sourcePixels, ((index + namesID - namesAvailable.Bounds.Y1) * namesAvailable.parentColor + captionCache) * 4, mask, index * maskStride + maskOffset);
		}
	}
}

/*
 * Draws spans, color runs and surface copies into an int surface with one packed color per pixel.
 * Each call passes captionEnabled.SortOptions the whole bitmap and a linear offset into it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ViewAttribute : FormInfo
	{
		private PdfIntRenderingSurface surface;

		internal ViewAttribute(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void UpdateView(Assembly spans)
		{
			int row = spans.UpdateSelection;
			int count = spans.JoinAction();
			for (int i = 1; i <= count; i++)
			{
				NodeContext span = spans.activeLog[i];
				// The offset is (row - Y1) * previousData + (x - X1); with bounds at 0,
				// previousData 100, row 3 and x 5, it is 305.
				captionEnabled.SortOptions(surface.Bitmap, (row - surface.Bounds.Y1) * surface.previousData + (span.lastManager - surface.Bounds.X1), span.fontAvailable, spans.handlerPosition, spans.propStoreMap, span.captionMap);
			}
		}

		internal override void BatchBuildGroup(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			// Packed colors pass through unchanged, unlike FormAttribute, which unpacks them into
			// bytes first.
			captionEnabled.SortOptions(surface.Bitmap, (y - surface.Bounds.Y1) * surface.previousData + (x - surface.Bounds.X1), count, colors, colorOffset, mask, maskOffset);
		}

		internal override void AttachEmulator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			int[] sourceBitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.previousData;
			byte[] maskBitmap;
			// Without a mask, one row of 255s is reused for every output row through step 0 and
			// offset 0. With a mask, the mask advances by the source row stride and starts at
			// sourceX.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRowStep = 0;
				maskBitmap = new byte[source.previousData];
				for (int i = 0; i < source.previousData; i++)
				{
					maskBitmap[i] = byte.MaxValue;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				captionEnabled.SortOptions(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.previousData + (destX - surface.Bounds.X1), width, sourceBitmap, (row + sourceY - source.Bounds.Y1) * source.previousData + sourceX, maskBitmap, row * maskRowStep + maskOffset);
			}
		}
	}
}

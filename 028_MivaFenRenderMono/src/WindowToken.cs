/*
 * Writes onto a strip surface of int pixels whose Bitmap holds one int array per row. Each write
 * passes the target row and column to activeHandler.TestAspect: spans with their coverage, int
 * pixel arrays as given, and masked rectangles copied row by row from another int strip surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class WindowToken : TextFileTable
	{
		private PdfStripRenderingSurface<int> outputMap;

		internal WindowToken (PdfStripRenderingSurface<int> namesAvailable)
		{
			this.outputMap = namesAvailable;
		}

		internal override void RegisterMethod (MenuItemFactory namesAvailable)
		{
			int row = namesAvailable.ToggleReference;
			int spanCount = namesAvailable.DeployNetwork ();
			for (int index = 1; index <= spanCount; ++index)
			{
				var span = namesAvailable.syncObjectList [index];
				this.activeHandler.TestAspect (this.outputMap.Bitmap [row - this.outputMap.Bounds.Y1], span.namesAvailable - this.outputMap.Bounds.X1, span.captionCache, namesAvailable.reasonInitialized, namesAvailable.wrapperLength, span.namesID);
			}
		}

		internal override void Delete (int namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
		{
			// Int pixels go through unchanged, so no scratch buffer is needed.
			this.activeHandler.TestAspect (this.outputMap.Bitmap [ captionCache - this.outputMap.Bounds.Y1], namesAvailable - this.outputMap.Bounds.X1, namesID, outputMap, activeKeywords, activeHandler, parentColor);
		}

		internal override void RebuildTextFile (PdfRenderingSurface namesAvailable, int captionCache, int namesID, int outputMap, int activeKeywords, int activeHandler, int parentColor, IMaskRenderingSurface queryPosition, int valuesEnabled)
		{
			int[][] sourceRows = (namesAvailable as PdfStripRenderingSurface<int>).Bitmap;
			int maskOffset = captionCache;
			int maskStep = 0;
			byte[][] maskRows;
			// Without a mask, maskStep 0 makes every row use the single all-255 row at offset 0.
			// With a mask, the row index selects the matching mask row and captionCache sets the
			// start column.
			if (queryPosition == null)
			{
				valuesEnabled = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows [0] = new byte[namesAvailable.parentColor];
				for (int index = 0; index < namesAvailable.parentColor; ++index)
					maskRows [0] [index] = (byte)byte.MaxValue;
			}
			else
			{
				maskStep = 1;
				maskRows = (queryPosition as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int index = 0; index < activeKeywords; ++index)
				this.activeHandler.TestAspect (this.outputMap.Bitmap [index + parentColor - this.outputMap.Bounds.Y1], activeHandler - this.outputMap.Bounds.X1, outputMap, sourceRows [index + namesID - namesAvailable.Bounds.Y1], captionCache, maskRows [index * maskStep], maskOffset);
		}
	}
}

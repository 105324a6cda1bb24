/*
 * Writes scanline spans into an integer-pixel surface. For each span it turns device coordinates
 * into an index into the surface's bitmap and passes that index, with per-span values, to the
 * inherited containerSet's ReduceConnection. SearchContext walks all spans of one row from a
 * QueueDictionary. Allocate writes a single span. EnableEmulator copies rows from another integer
 * surface, optionally through a gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{	
	internal class PageQueue : MenuService
	{
		internal PageQueue(PdfIntRenderingSurface namesList)
		{
			this.namesList = namesList;
		}
		
		internal override void SearchContext(QueueDictionary namesList)
		{
			int addDomain = namesList.AddDomain;
			int i = namesList.UpdateTreeNode();
			// Spans are read from filterCollection at indices 1 through the count UpdateTreeNode
			// returns, and all of them lie on row AddDomain.
			for (int j = 1; j <= i; j++)
			{
				SolutionHelper solutionHelper = namesList.filterCollection[j];
				// The index is relative to the surface origin: with Bounds X1=10, Y1=20,
				// Width=100, row 22 and span x 15 give (22-20)*100+(15-10) = 205.
				this.containerSet.ReduceConnection(this.namesList.Bitmap, (addDomain - this.namesList.Bounds.Y1) * this.namesList.Width + (solutionHelper.namesList - this.namesList.Bounds.X1), solutionHelper.nextUri, namesList.reasonLength, namesList.pathInitialized, solutionHelper.nameInstance);
			}
		}
		
		internal override void Allocate(int namesList, int nextUri, int nameInstance, int[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
		{
			this.containerSet.ReduceConnection(this.namesList.Bitmap, (nextUri - this.namesList.Bounds.Y1) * this.namesList.Width + (namesList - this.namesList.Bounds.X1), nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}
		
		internal override void EnableEmulator(PdfRenderingSurface namesList, int nextUri, int nameInstance, int lineHeader, int outputID, int containerSet, int activeVariable, IMaskRenderingSurface currentQuery, int colorMap)
		{
			int[] bitmap = (namesList as PdfIntRenderingSurface).Bitmap;
			int num = nextUri;
			int width = namesList.Width;
			byte[] array;
			// Without a mask, one row of 255 bytes stands in for full opacity, and zeroing num and
			// width makes every row read that same row from index 0.
			if (currentQuery == null)
			{
				colorMap = 0;
				num = 0;
				width = 0;
				array = new byte[namesList.Width];
				for (int i = 0; i < namesList.Width; i++)
				{
					array[i] = byte.MaxValue;
				}
			}
			else
			{
				array = (currentQuery as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < outputID; j++)
			{
				// The mask index uses the source width as its row stride and the source x as its
				// start, while the destination and source indices each subtract their own
				// surface's bounds.
				this.containerSet.ReduceConnection(this.namesList.Bitmap, (j + activeVariable - this.namesList.Bounds.Y1) * this.namesList.Width + (containerSet - this.namesList.Bounds.X1), lineHeader, bitmap, (j + nameInstance - namesList.Bounds.Y1) * namesList.Width + nextUri, array, j * width + num);
			}
		}
		
		
		
		private PdfIntRenderingSurface namesList;
	}
}

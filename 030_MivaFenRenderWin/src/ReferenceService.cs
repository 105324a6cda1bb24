/*
 * Like the strip version but on a flat gray surface: ExtractMemory returns it, and LoadRegistry
 * block-copies each fontCache entry's bytes from activeContainer to index (offY - Y1) * Width + x
 * - X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ReferenceService : FunctionManager{
		PdfGray8RenderingSurface previousQuery;
		internal ReferenceService(PdfGray8RenderingSurface dataSet) {
			previousQuery = dataSet;
		}
		internal override IMaskRenderingSurface ExtractMemory() {
			return previousQuery;
		}
		internal override void LoadRegistry(ViewOptions dataSet) {
			int offY = dataSet.OrderComponent;
			int count = dataSet.CheckActivity();
			// Entries 1 through count inclusive.
			for (int i = 1; i <= count; i++) {
				var position = dataSet.fontCache[i];
				System.Buffer.BlockCopy(dataSet.activeContainer, position.lineList,
					previousQuery.Bitmap, (offY - previousQuery.Bounds.Y1) * previousQuery.Width + position.dataSet - previousQuery.Bounds.X1,
					position.keywordsList);
			}
		}
    }
}

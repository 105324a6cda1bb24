/*
 * Wraps a strip gray surface and returns it from ExtractMemory. LoadRegistry copies each fontCache
 * entry's bytes from activeContainer straight into row offY - Bounds.Y1, at column x - Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class LineResolver : FunctionManager{
		PdfGray8StripRenderingSurface previousQuery;
		internal LineResolver(PdfGray8StripRenderingSurface dataSet) {
			previousQuery = dataSet;
		}
		internal override IMaskRenderingSurface ExtractMemory() {
			return previousQuery;
		}
		internal override void LoadRegistry(ViewOptions dataSet) {
			int offY = dataSet.OrderComponent;
			int count = dataSet.CheckActivity();
			for (int i = 1; i <= count; i++) {
				var position = dataSet.fontCache[i];
				// BlockCopy throws if the span runs past either array.
				System.Buffer.BlockCopy(dataSet.activeContainer, position.lineList,
					previousQuery.Bitmap[offY - previousQuery.Bounds.Y1], position.dataSet - previousQuery.Bounds.X1,
					position.keywordsList);
			}
		}
    }
}

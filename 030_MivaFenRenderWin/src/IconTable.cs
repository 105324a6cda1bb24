/*
 * Writes spans into a one-byte-per-pixel gray strip surface, which SaveTeltanex also returns as
 * the mask surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class IconTable : PathTable
	{
		PdfGray8StripRenderingSurface parentTimer;

		internal IconTable(PdfGray8StripRenderingSurface nodeCount)
		{
			parentTimer = nodeCount;
		}

		internal override IMaskRenderingSurface SaveTeltanex()
		{
			return parentTimer;
		}

		internal override void ChangeSolution(TreeNodeQueue nodeCount)
		{
			int line = nodeCount.DeployRegistry;
			int count = nodeCount.ToggleDomain();
			for (int i = 1; i <= count; i++)
			{
				MenuProvider data = nodeCount.sessionList[i];

				// Each span is one BlockCopy of data.colorHeader bytes from cancelSet at
				// data.parentPropStore into its row, at column data.nodeCount minus Bounds.X1.
				System.Buffer.BlockCopy(nodeCount.cancelSet, data.parentPropStore, parentTimer.Bitmap[line - parentTimer.Bounds.Y1], data.nodeCount - parentTimer.Bounds.X1, data.colorHeader);
			}
		}
	}
}

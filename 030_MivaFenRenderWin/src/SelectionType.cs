/*
 * Keeps a gray strip surface as a mask target and exposes it through ResolveMenu. HideTreeNode
 * copies each span's bytes from lineDisposed straight into the matching row, with no blending.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class SelectionType : DeviceSettings
	{
		private PdfGray8StripRenderingSurface childGenerator;
		internal SelectionType(PdfGray8StripRenderingSurface nodeDisposed)
		{
			childGenerator = nodeDisposed;
		}
		internal override IMaskRenderingSurface ResolveMenu()
		{
			return childGenerator;
		}
		internal override void HideTreeNode(NetworkEventArgs nodeDisposed)
		{
			int sampleRow = nodeDisposed.ConnectActivator;

			int extentCount = nodeDisposed.SavePage();

			int x = 1;

			ControlDictionary layoutLoadOptions;
			for (; x <= extentCount; x++)
			{
				layoutLoadOptions = nodeDisposed.lastTimer[x];

				// Example: a span at x = 15 with Bounds.X1 = 10 lands at byte 5 of the row.
				Buffer.BlockCopy(nodeDisposed.lineDisposed, layoutLoadOptions.lockEnabled, this.childGenerator.Bitmap[sampleRow - this.childGenerator.Bounds.Y1], layoutLoadOptions.nodeDisposed - this.childGenerator.Bounds.X1, layoutLoadOptions.rootVariable);
			}
		}
	}
}

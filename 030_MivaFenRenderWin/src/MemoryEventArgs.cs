/*
 * Same byte lookup on a DomainTable base: LoadCondition returns the byte at row colorHeader,
 * column nodeCount of strip 0, with Width as the row stride.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class MemoryEventArgs : DomainTable
	{
		internal MemoryEventArgs(PdfVisualImage nodeCount, TreeNodeSite colorHeader, byte parentPropStore)
			: base(nodeCount, colorHeader, nodeCount.Palette, parentPropStore)
		{
			captionHandle = 1;
		}

		internal override int LoadCondition(int nodeCount, int colorHeader)
		{
			return ((PdfImageStream)activeLog.ImageStream).Strips[0][colorHeader * activeLog.Width + nodeCount];
		}
	}
}

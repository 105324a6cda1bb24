/*
 * Defines a render node that carries a pending count and the BuilderTable it returns to.
 */
using MivaFen.Rendering.Core;
using System.Threading;

namespace SeldaZo
{
	internal class VectorResolver:PdfRenderNode
	{
		private BuilderTable table;
		private int pendingCount;

		internal VectorResolver(PdfRenderCommand command, BuilderTable table, int pendingCount):base(command)
		{
			this.table = table;
			this.pendingCount = pendingCount;
		}

		internal int CloseAssistant
		{
			get
			{
				return pendingCount;
			}
			set
			{
				pendingCount = value;
			}
		}


		internal void LoadImage()
		{
			// Interlocked.Decrement lets exactly one caller see zero, and only that caller passes
			// the node to table.LoadImage.
			if (Interlocked.Decrement(ref pendingCount) == 0)
			{
				table.LoadImage(this);

			}
		}
	}

}

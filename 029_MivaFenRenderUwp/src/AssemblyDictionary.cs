/*
 * A render node carrying a shared countdown; the worker whose ToggleDockingPane call brings the
 * count to zero hands the node back to its PartitionInvoker.
 */
using System.Threading;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class AssemblyDictionary : PdfRenderNode
	{
		private PartitionInvoker manager;
		private int remainingNodes;


		internal AssemblyDictionary(PdfRenderCommand command, PartitionInvoker manager, int remainingNodes) : base(command)
		{
			this.manager = manager;
			this.remainingNodes = remainingNodes;
		}

		internal int CleanOptions
		{
			get
			{
				return remainingNodes;
			}

			set
			{
				remainingNodes = value;
			}
		}

		/// <summary>
		/// Decrement the remaining count and notify the manager when it reaches zero.
		/// </summary>
		internal void ToggleDockingPane()
		{
			// Interlocked makes the decrement atomic, so exactly one caller sees zero even when
			// workers finish together.
			if (Interlocked.Decrement(ref remainingNodes) == 0)
			{
				manager.ToggleDockingPane(this);
			}
		}
	}
}

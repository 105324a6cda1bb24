/*
 * A render node carrying a countdown; each ConnectOptions call removes one, and the call that
 * reaches zero hands the node to its queue.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class ControlEventArgs : PdfRenderNode
	{
		private QueueHelper queue;

		private int pendingCount;

		internal ControlEventArgs(PdfRenderCommand command, QueueHelper queue, int pendingCount)
			: base(command)
		{
			this.queue = queue;
			this.pendingCount = pendingCount;
		}

		internal int NavigateForm
		{
			get
			{
				return this.pendingCount;
			}
			set
			{
				this.pendingCount = value;
			}
		}

		internal void ConnectOptions()
		{
			// The interlocked decrement lets several threads count down together, with only one
			// seeing exactly zero.
			if (Interlocked.Decrement(ref this.pendingCount) == 0)
			{
				this.queue.ConnectOptions(this);
			}
		}
	}
}

/*
 * A render node with a share count: ProcessToolbar decrements it atomically and, when it reaches
 * zero, returns the node to its AspectEventArgs queue for reuse.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PaneDesigner : PdfRenderNode
	{
		private AspectEventArgs pool;
		private int currentRented;

		internal PaneDesigner (PdfRenderCommand command, AspectEventArgs pool, int allocated)
			: base(command)
		{
			this.pool = pool;
			this.currentRented = allocated;
		}

		internal int ReduceTeltanex {
			get {
				return (currentRented);
			}

			set {
				currentRented = value;
			}
		}

		internal void ProcessToolbar ()
		{
			if (Interlocked.Decrement (ref currentRented) == 0) {
				pool.ProcessToolbar (this);
			}
		}
	}
}

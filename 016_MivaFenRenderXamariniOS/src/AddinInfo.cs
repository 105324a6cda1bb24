/*
 * A render node that also counts how many holders still use it; once the last holder calls
 * AttachNode, the node hands itself back to its owning CommandEditor for reuse.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinInfo : PdfRenderNode
	{
		#region Private fields

		private CommandEditor resourceGrid;

		private int recordsQueue;

		#endregion

		#region Constructor

		internal AddinInfo(PdfRenderCommand command, CommandEditor ctxQueue, int refCount)
			: base(command)
		{
			resourceGrid = ctxQueue;
			recordsQueue = refCount;
		}

		#endregion

		#region Internal properties

		internal int ShowVector
		{
			get
			{
				return recordsQueue;
			}
			set
			{
				recordsQueue = value;
			}
		}

		#endregion

		#region Internal methods

		internal void AttachNode()
		{
			// Interlocked keeps concurrent releases atomic, so exactly one caller sees the count
			// reach zero.
			if (System.Threading.Interlocked.Decrement(ref recordsQueue) == 0)
			{
				resourceGrid.AttachNode(this);
			}
		} 

		#endregion
	}
}

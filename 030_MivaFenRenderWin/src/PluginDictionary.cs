/*
 * Pools render nodes in a concurrent queue so they can be reused. Each node handed out carries the
 * pool's reference count, and VectorLayout.JoinIcon counts releases down and queues the node back
 * here when the count reaches zero.
 */
namespace MivaFen.Render.Win {
internal class PluginDictionary {
	private int referenceCount;
	private System.Collections.Concurrent.ConcurrentQueue<VectorLayout> freeNodes;

	internal PluginDictionary(int referenceCount) {
		freeNodes = new System.Collections.Concurrent.ConcurrentQueue<VectorLayout>();
		this.referenceCount = referenceCount;

		// One prepared node, with a matrix and a stroke context, is queued up front.
		var queueItem = new VectorLayout(MivaFen.Rendering.Core.PdfRenderCommand.None,
			this, referenceCount);

		queueItem.CTM = new MivaFen.Graphics.PdfMatrix();
		queueItem.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();

		freeNodes.Enqueue(queueItem);
	}

	internal VectorLayout SelectConnection(MivaFen.Rendering.Core.PdfRenderCommand command) {
		VectorLayout item;

		if ( freeNodes.TryDequeue(out item) ) {
			// A reused node keeps its CTM, StrokeCtx and other state from its last use; only the
			// count and the command are reset.
			item.SelectConnection = referenceCount;
		} else {
			item = new VectorLayout(command, this, referenceCount);
			item.CTM = new MivaFen.Graphics.PdfMatrix();
		}

		item.Command = command;

		// Only the three stroking commands need a StrokeCtx; a newly created node has none until
		// one of these commands asks for it.
		if ( command == MivaFen.Rendering.Core.PdfRenderCommand.StrokePath ||
			command == MivaFen.Rendering.Core.PdfRenderCommand.FillAndStrokePath ||
			command == MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath ) {
			if ( item.StrokeCtx == null ) {
				item.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
			}
		}

		return item;
	}

	/// <summary>
	/// ConcurrentQueue lets worker threads return nodes without a lock.
	/// </summary>
	internal void JoinIcon(VectorLayout node) {
		freeNodes.Enqueue(node);
	}
}
}

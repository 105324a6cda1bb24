/*
 * A render node that holds its pool and a reference count; the release that brings the count to
 * zero returns the node to that pool.
 */
namespace MivaFen.Render.Win {
internal class VectorLayout : MivaFen.Rendering.Core.PdfRenderNode {
	private PluginDictionary ownerPool;
	private int referenceCount;

	internal VectorLayout(MivaFen.Rendering.Core.PdfRenderCommand command,
		PluginDictionary ownerPool,
		int referenceCount)
		: base ( command ) {
		this.ownerPool = ownerPool;
		this.referenceCount = referenceCount;
	}

	internal int SelectConnection {
		get { return referenceCount; }
		set { referenceCount = value; }
	}

	internal void JoinIcon() {
		// Interlocked lets exactly one caller see zero even when workers release at once: with a
		// count of 4, only the fourth call queues the node.
		if ( System.Threading.Interlocked.Decrement ( ref referenceCount ) == 0 ) {
			ownerPool.JoinIcon(this);
		}
	}
}
}

/*
 * A render node that holds a pending count and, when the last pending unit finishes, hands itself
 * back to the DomainConverter given at construction.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.Render.Uwp
{
	internal class ConnectionInfo : PdfRenderNode
	{
		private DomainConverter logCollection;
		private int childUrl;

		internal ConnectionInfo(PdfRenderCommand logCollection, DomainConverter childUrl, int keywordsEnabled)
			: base(logCollection)
		{
			this.logCollection = childUrl;
			this.childUrl = keywordsEnabled;
		}

		internal int UpdateImage
		{
			get { return childUrl; }
			set { childUrl = value; }
		}

		internal void BatchBuildIcon()
		{
			// Interlocked keeps concurrent decrements exact, so only the call that takes the count
			// from 1 to 0 forwards the node.
			if (Interlocked.Decrement(ref childUrl) == 0)
				logCollection.BatchBuildIcon(this);
		}
	}
}

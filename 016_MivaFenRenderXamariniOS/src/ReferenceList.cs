/*
 * A pooled render node with a release count; the Release call that brings the count to zero
 * returns the node to the DialogScope it came from.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ReferenceList : PdfRenderNode
	{
		private DialogScope m_Definition;
		private int m_RefCount;

		internal ReferenceList (PdfRenderCommand command, DialogScope definition, int refCount) : base (command)
		{
			m_Definition = definition;
			m_RefCount = refCount;
		}

		#region internal properties

		internal int RefCount {
			get { return m_RefCount; }
			set { m_RefCount = value; }
		}

		#endregion

		#region internal methods

		internal void Release ()
		{
			// Interlocked keeps concurrent releases from losing a decrement.
			if (System.Threading.Interlocked.Decrement (ref m_RefCount) == 0) {
				m_Definition.Release (this);
			}
		}

		#endregion
	}
}

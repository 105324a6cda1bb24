/*
 * Pools render nodes for reuse; each node handed out expects as many releases as the constructor's
 * refCount, and ReferenceList.Release returns it here when that count reaches zero.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DialogScope
	{
		private int m_RefCount;
		ConcurrentQueue<ReferenceList> m_DrawingObjects;

		internal DialogScope (int refCount)
		{
			m_DrawingObjects = new ConcurrentQueue<ReferenceList> ();
			m_RefCount = refCount;

			// create a sentinel graphics state
			var l_SentinelNode = new ReferenceList (PdfRenderCommand.None, this, refCount);
			l_SentinelNode.CTM = new PdfMatrix ();
			l_SentinelNode.StrokeCtx = new StrokeContext ();
			m_DrawingObjects.Enqueue (l_SentinelNode);
		}

		internal ReferenceList CreateRenderNode (PdfRenderCommand command)
		{
			ReferenceList l_DrawObject;

			if (m_DrawingObjects.TryDequeue (out l_DrawObject)) {
				// Reused nodes keep their previous matrix and stroke context; only the count and
				// command are reset.
				l_DrawObject.RefCount = m_RefCount;
			} else {
				l_DrawObject = new ReferenceList (command, this, m_RefCount);
				l_DrawObject.CTM = new PdfMatrix ();
			}
			l_DrawObject.Command = command;

			if (command == PdfRenderCommand.StrokePath || command == PdfRenderCommand.FillAndStrokePath || command == PdfRenderCommand.ClipStrokePath) {
				if (l_DrawObject.StrokeCtx == null) {
					l_DrawObject.StrokeCtx = new StrokeContext ();
				}
			}

			return l_DrawObject;
		}

		internal void Release (ReferenceList node)
		{
			m_DrawingObjects.Enqueue (node);
		}
	}
}

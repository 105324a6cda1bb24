using System.Collections.Concurrent;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Pool of BuilderSite nodes; the queue is concurrent because nodes are returned from worker
	/// threads while the parser takes them.
	/// </summary>
	class ControlTree
	{
		#region private variables

		private int rendererCount;
		private ConcurrentQueue<BuilderSite> availableNodes; //holds available render nodes for reuse

		#endregion

		#region internal methods

		internal ControlTree(int rendererCount)
		{
			this.availableNodes = new ConcurrentQueue<BuilderSite>();
			this.rendererCount = rendererCount;

			// The pool is primed with one node that already has a matrix and a stroke context.
			BuilderSite dummy = new BuilderSite(PdfRenderCommand.None, this, rendererCount);
			dummy.CTM = new MivaFen.Graphics.PdfMatrix();
			dummy.StrokeCtx = new StrokeContext();

			availableNodes.Enqueue(dummy);
		}

		internal BuilderSite ShowDirectory(PdfRenderCommand command)
		{
			BuilderSite temp;

			if (availableNodes.TryDequeue(out temp)) //if there is available render node in queue then reuse it.
			{
				// A reused node has its per-renderer count reset so every worker has to release it
				// again.
				temp.ShowDirectory = this.rendererCount; //restore renderer management
			}

			else //no available render nodes so create new node
			{
				temp = new BuilderSite(command, this, this.rendererCount);
				temp.CTM = new MivaFen.Graphics.PdfMatrix();
			}

			//prepare for reuse
			temp.Command = command;

			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// The stroke context is created lazily and kept on reuse, so it may hold
					// values from an earlier command.
					if (temp.StrokeCtx == null) //create stroke context
						temp.StrokeCtx = new StrokeContext();
					
					break;
			}

			return temp;
		}

		internal void CleanSymbol(BuilderSite node)
		{
			availableNodes.Enqueue(node);
		}

		#endregion // internal methods
	}
}

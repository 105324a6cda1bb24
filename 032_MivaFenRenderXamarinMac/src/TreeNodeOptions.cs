/*
 * Pools render nodes. GetNode reuses a free node or builds a new one, then sets its command and
 * resets its reference count to threadCount. ReturnNode puts the node back once LineEditor.Release
 * drops the count to zero.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TreeNodeOptions
	{
		private int threadCount;
		private ConcurrentQueue<LineEditor> freeNodes;
		
		internal TreeNodeOptions(int threadCount)
		{
			freeNodes	= new ConcurrentQueue<LineEditor>();
			this.threadCount = threadCount;
			// Seeds the pool with one node that already has a matrix and a stroke context.
			LineEditor renderNode	= new LineEditor(PdfRenderCommand.None, this, threadCount);
			renderNode.CTM			= new PdfMatrix();
			renderNode.StrokeCtx	= new StrokeContext();

			freeNodes.Enqueue(renderNode);
		}
		
		internal LineEditor GetNode(PdfRenderCommand command)
		{
			LineEditor renderNode;

			if (freeNodes.TryDequeue(out renderNode))
			{
				// Reused nodes keep their previous CTM and StrokeCtx objects; only the count and
				// the command are reset.
				renderNode.ReferenceCount = this.threadCount;
			}
			else
			{
				renderNode = new LineEditor(command, this, this.threadCount);
				renderNode.CTM = new PdfMatrix();
			}
			
			renderNode.Command	= command;

			switch (command) 
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Stroke commands need a stroke context; other commands keep whatever the node
					// already has.
					if (renderNode.StrokeCtx == null)
					{
						renderNode.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return renderNode;
		}
		
		internal void ReturnNode(LineEditor node)
		{
			freeNodes.Enqueue(node);
		}
	}
}

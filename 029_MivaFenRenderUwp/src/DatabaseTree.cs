/*
 * Pools MenuList render nodes in a thread-safe queue. The constructor seeds one node that has a
 * matrix and a stroke context. ViewResource reuses a queued node or builds a new one, then sets
 * its command. SearchRegistry hands a node back to the queue.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	class DatabaseTree
	{
		private int capacity;
		private ConcurrentQueue<MenuList> beingUsed;
		internal DatabaseTree(int capacity)
		{
			this.beingUsed = new ConcurrentQueue<MenuList>();
			this.capacity = capacity;
			MenuList node = new MenuList(PdfRenderCommand.None, this, capacity);
			node.CTM = new PdfMatrix();
			node.StrokeCtx = new StrokeContext();
			this.beingUsed.Enqueue(node);
		}

		internal MenuList ViewResource(PdfRenderCommand command)
		{
			MenuList node;
			if (this.beingUsed.TryDequeue(out node))
			{
				// A reused node keeps its earlier CTM and StrokeCtx; only this value and the
				// command are reset.
				node.ViewResource = this.capacity;
			}
			else // we need new node
			{
				// A fresh node has no StrokeCtx unless one of the stroke commands below adds it.
				node = new MenuList(command, this, this.capacity);
				node.CTM = new PdfMatrix();
			}

			node.Command = command;

			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only the three stroking commands need a stroke context; reused nodes keep
					// theirs, so nothing is allocated for them.
					if (node.StrokeCtx == null)
					{
						node.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return node;
		}

		internal void SearchRegistry(MenuList recylable)
		{
			this.beingUsed.Enqueue(recylable);
		}
	}
}

/*
 * Pools PathToken render nodes in a thread-safe queue. Each node handed out carries a release
 * count equal to s_menuString. The node re-enters the pool once PathToken.PrintStream has brought
 * that count to zero. Reused nodes keep their existing CTM and StrokeCtx objects.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class MenuItemCollection
	{
		private int s_menuString;
		private ConcurrentQueue<PathToken> pool;

		internal MenuItemCollection(int s_string)
		{
			pool = new ConcurrentQueue<PathToken>();
			s_menuString = s_string;

			// Pre-seeds the pool with one node that already has a CTM and a stroke context.
			PathToken initialNode = new PathToken(PdfRenderCommand.None, this, s_string);
			initialNode.CTM = new PdfMatrix();
			initialNode.StrokeCtx = new StrokeContext();
			pool.Enqueue(initialNode);
		}

		internal PathToken RemoveNode(PdfRenderCommand command)
		{
			PathToken node;
			bool flag = pool.TryDequeue(out node);
			if (flag)
			{
				// Restores the full release count on a node that is being reused.
				node.RemoveNode = s_menuString;
			}
			else
			{
				node = new PathToken(command, this, s_menuString);
				node.CTM = new PdfMatrix();
			}

			node.Command = command;

			// Only stroke-related commands need a stroke context, which is allocated once and kept
			// across reuse.
			if (command == PdfRenderCommand.StrokePath
				|| command == PdfRenderCommand.FillAndStrokePath
				|| command == PdfRenderCommand.ClipStrokePath
				)
			{
				if (node.StrokeCtx == null)
				{
					node.StrokeCtx = new StrokeContext();
				}
			}

			return node;
		}

		internal void PrintStream(PathToken node)
		{
			pool.Enqueue(node);
		}
	}
}

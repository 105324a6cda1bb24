/*
 * Recycles WindowSite nodes through a ConcurrentQueue. ResolveAssembly hands out a pooled node or
 * builds a new one, and SelectFunction puts a node back. The pool starts with one node that
 * already has a CTM and a StrokeCtx.
 */
using System;
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	// PdfRenderNode factory
	internal class ViewProvider
	{
		private Int32 matrixCommands;
		private ConcurrentQueue<WindowSite> pool;

		internal ViewProvider(Int32 matrixCommands)
		{
			pool = new ConcurrentQueue<WindowSite>();

			this.matrixCommands = matrixCommands;
			WindowSite window = new WindowSite(PdfRenderCommand.None, this, matrixCommands);
			window.CTM = new PdfMatrix();
			window.StrokeCtx = new StrokeContext();
			pool.Enqueue(window);
		}

		internal WindowSite ResolveAssembly(PdfRenderCommand type)
		{
			WindowSite node;

			if (pool.TryDequeue(out node))
			{
				// A pooled node keeps its earlier state, apart from ResolveAssembly, Command and a
				// StrokeCtx added below when missing.
				node.ResolveAssembly = matrixCommands;
			}
			else
			{
				node = new WindowSite(type, this, matrixCommands);
				node.CTM = new PdfMatrix();
			}

			node.Command = type;

			switch(type)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only the three stroking commands get a StrokeCtx here; a node built above
					// for any other command has none.
					if(node.StrokeCtx == null) { node.StrokeCtx = new StrokeContext(); }
					break;
			}

			return node;
		}

		internal void SelectFunction(WindowSite item)
		{
			pool.Enqueue(item);
		}
	}
}

/*
 * Tile-render queue that takes its render nodes from a StubSite pool sized to the settings' render
 * thread count. Each node must be released that many times before it is handed out again.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shape;
using MivaFen.Graphics;
using MivaFen.Core.Exceptions;
using MivaFen.Operations;
using MivaFen.Documents;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuService : StreamQueue
	{
		#region Members

		private StubSite renderPool;

		#endregion

		#region Constructors

		internal MenuService(PdfTileRenderer previousOutput, PdfRendererSettings activeLock) : base(previousOutput, activeLock)
		{
			renderPool = new StubSite(activeLock.RenderThreadCount);
		}

		#endregion

		#region Internal Methods

		internal override PdfRenderNode ProcessDockingPane(PdfRenderCommand previousOutput)
		{
			// Every command gets a pooled node with its counter reset and its Command set.
			return renderPool.OrderImage(previousOutput);
		}

		#endregion
	}
}

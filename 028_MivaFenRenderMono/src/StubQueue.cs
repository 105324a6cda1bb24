/*
 * Supplies render nodes from a MenuItemCollection pool whose release count equals
 * RenderThreadCount. A node is reused only after that many releases.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class StubQueue : RegistryQueue
	{
		private MenuItemCollection commandPool;
		internal StubQueue(PdfTileRenderer renderer, PdfRendererSettings Settings)
			: base(renderer, Settings)
		{
			commandPool = new MenuItemCollection(Settings.RenderThreadCount);
		}

		internal override PdfRenderNode JoinBuilder(PdfRenderCommand command)
		{
			return commandPool.RemoveNode(command);
		}
	}
}

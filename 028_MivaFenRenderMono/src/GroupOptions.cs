/*
 * A RegistryLoader whose render nodes come from a DirectoryStack built with the configured render
 * thread count. Each command given to GenerateMenuItem is passed straight to that stack's
 * ShowEditor.
 */
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PdfContentCommands;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class GroupOptions : RegistryLoader
	{
		DirectoryStack nodeFactory;

		internal GroupOptions(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			this.nodeFactory = new DirectoryStack(settings.RenderThreadCount);
		}

		internal override PdfRenderNode GenerateMenuItem(PdfRenderCommand command)
		{
			return this.nodeFactory.ShowEditor(command);
		}
	}
}

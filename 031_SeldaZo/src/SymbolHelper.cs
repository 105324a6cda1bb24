/*
 * Implements a device context whose render nodes come from a BuilderTable sized by the settings'
 * RenderThreadCount; RegisterControl hands each command to the table's CloseAssistant.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
	internal class SymbolHelper : DeviceContext
	{
		private BuilderTable nodeTable;

		internal SymbolHelper(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			nodeTable = new BuilderTable(settings.RenderThreadCount);
		}

		internal override MivaFen.Rendering.Core.PdfRenderNode RegisterControl(MivaFen.Rendering.Core.PdfRenderCommand command)
		{
			return nodeTable.CloseAssistant(command);

		}

	}
}

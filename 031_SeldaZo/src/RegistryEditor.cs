using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo;
/// <summary>
/// Node lookups for AddTextFile go to an EditorLayout that is created once and sized by the
/// settings' render thread count.
/// </summary>
internal class RegistryEditor : ConfigLayout
{
	private EditorLayout activeVariable;

	internal RegistryEditor(PdfTileRenderer lastPropStore, PdfRendererSettings userDataSet)
		: base(lastPropStore, userDataSet)
	{
		activeVariable = new EditorLayout(userDataSet.RenderThreadCount);
	}

	internal override PdfRenderNode AddTextFile(PdfRenderCommand lastPropStore)
	{
		return activeVariable.FindCommand(lastPropStore);
	}
}

/*
 * A TemplateQueue-based PluginType whose DisposeDirectory returns
 * PaneScopeAspectDesigner.HideSolution(14028).
 */
namespace MivaFen.Inspector
{
	internal class BitmapLayout : PluginType
	{
		internal BitmapLayout(TemplateQueue firstContainer, BookmarkStack activeAddress)
				: base(firstContainer, activeAddress)
		{
		}

		protected override int DisposeDirectory()
		{
			return PaneScopeAspectDesigner.HideSolution(14028);
		}
	}
}

/*
 * A ServerLayout whose resize handles are round BuilderList thumbs instead of rectangles;
 * everything else comes from ServerLayout.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	internal class ToolboxContext : ServerLayout
	{
		internal ToolboxContext(FunctionEditor geometriesView, int i, bool p)
			: base(geometriesView, i, p)
		{
		}

		internal override Thumb ExtractPath(PathVisualAppearance p)
		{
			return new BuilderList(p);
		}
	}
}

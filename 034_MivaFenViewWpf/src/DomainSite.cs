/*
 * A ServerLayout whose resize handles are rectangular ImageSerializer thumbs, created through
 * ExtractPath; the rest of its behaviour comes from ServerLayout.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	internal class DomainSite : ServerLayout
	{
		internal DomainSite(FunctionEditor geometriesView, int i, bool p)
			: base(geometriesView, i, p)
		{
		}

		internal override Thumb ExtractPath(PathVisualAppearance p)
		{
			return new ImageSerializer(p);
		}
	}
}

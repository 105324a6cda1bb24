/*
 * A BookmarkEditor whose hosted shape is an Ellipse, styled by the base constructor.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows.Shapes;

	internal class BuilderList : BookmarkEditor
	{
		internal BuilderList(PathVisualAppearance elementAppearance)
			: base(elementAppearance)
		{
		}

		protected override Shape NavigateForm()
		{
			return new Ellipse();
		}
	}
}

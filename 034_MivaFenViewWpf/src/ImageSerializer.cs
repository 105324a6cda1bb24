/*
 * A BookmarkEditor whose hosted shape is a Rectangle, styled by the base constructor.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows.Shapes;

	internal class ImageSerializer : BookmarkEditor
	{
		internal ImageSerializer(PathVisualAppearance r)
			: base(r)
		{
		}

		protected override Shape NavigateForm()
		{
			return new Rectangle();
		}
	}
}

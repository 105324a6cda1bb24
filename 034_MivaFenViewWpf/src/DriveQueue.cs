/*
 * A NodeHelper whose ExtractPath supplies round BuilderList thumbs; all other behaviour comes from
 * NodeHelper.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls.Primitives;

	internal class DriveQueue : NodeHelper
	{
		internal DriveQueue(FunctionEditor geometiesView, int i, bool p)
			: base(geometiesView, i, p)
		{
		}

		internal override Thumb ExtractPath(PathVisualAppearance p)
		{
			return new BuilderList(p);
		}
	}
}

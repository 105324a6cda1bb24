/*
 * Marks the end of the block sequence; it reads nothing from the stream, so RegisterControl just
 * creates an empty instance.
 */
namespace MivaFen.View.Wpf
{
	class ProjectScope : TextFileList
	{
		internal const int Introducer = 59;

		private ProjectScope()
		{ }

        internal override ImageLoader RemoveSolution { get { return ImageLoader.cancelCollection; } }

        internal static ProjectScope RegisterControl()
		{
			return new ProjectScope();
		}
	}
}

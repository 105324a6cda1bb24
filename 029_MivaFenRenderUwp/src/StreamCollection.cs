/*
 * Every member has an empty body, and HideDockingPane returns 0 without assigning its ref
 * arguments.
 */
namespace MivaFen.Render.Uwp
{
	internal class StreamCollection
	{
		public StreamCollection()
		{
		}

		internal void ExtractDirectory()
		{
		}

		internal void RegisterContext(double sourceWidth,
									 double sourceHeight,
									 int widthDest)
		{
		}


		private void UpdateImage()
		{
		}

		private void BatchBuildIcon(int changeId)
		{
		}

		internal int HideDockingPane(ref double sourceWidth,
									ref double sourceHeight)
		{
			return 0;
		}

	}
}

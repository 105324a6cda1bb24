/*
 * A node that can be chained: ConnectPath points to another DriveList and SortImage holds a
 * PathResolver, and the constructor leaves both null.
 */
namespace MivaFen.Wpf
{
	internal class DriveList
	{
		private DriveList generator;
		private PathResolver currentManager;

		internal DriveList()
		{
			generator = null;
			currentManager = null;
		}

		internal DriveList ConnectPath
		{
			get
			{
				return generator;
			}
			set
			{
				generator = value;
			}
		}

		internal PathResolver SortImage
		{
			get
			{
				return currentManager;
			}
			set
			{
				currentManager = value;
			}
		}
	}
}

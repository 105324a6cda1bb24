/*
 * Holds one path vertex: its coordinates, its command in queryToken, and a nextTimer link to
 * another vertex.
 */
namespace SeldaZo
{
	internal class BookmarkInfo
	{
		internal int queryToken;

		internal double dataInitialized;

		internal double currentNames;

		internal BookmarkInfo nextTimer;

		internal BookmarkInfo(double x, double y, int command)
		{
			this.queryToken = command;
			this.dataInitialized = x;
			this.currentNames = y;
		}
	}
}

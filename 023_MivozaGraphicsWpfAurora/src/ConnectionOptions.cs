/*
 * Groups five internal double fields with no behavior of their own.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ConnectionOptions
	{
		internal double firstFont;

		internal double categoryMap;

		internal double fontInstance;

		internal double childNode;

		internal double rootFilter;
	}
}

/*
 * Holds one decoded mesh vertex: x, y, then red, green and blue in the range 0 to 1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	internal class WindowSet
	{
		internal double outputToken;
		internal double idInstance;
		internal double valuesEnabled;
		internal double rootUrl;
		internal double firstPath;
	}
}

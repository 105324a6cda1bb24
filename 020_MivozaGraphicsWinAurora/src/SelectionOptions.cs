/*
 * One vertex: transformed x, y, then red, green, blue from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class SelectionOptions
	{
		internal double windowInstance;
		internal double caption;
		internal double previousKeywords;
		internal double sessionInstance;
		internal double captionCollection;
	}
}

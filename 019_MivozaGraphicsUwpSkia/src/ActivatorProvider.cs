/*
 * Plain vertex record that DomainInvoker fills: a transformed x and y point, then red, green and
 * blue in the 0 to 1 range.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ActivatorProvider
	{
		internal double startObject;
		internal double middleEvent;
		internal double trailerSize;
		internal double nextModal;
		internal double userDataWrapper;
	}
}

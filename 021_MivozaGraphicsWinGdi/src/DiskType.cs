/*
 * Holds one mesh vertex: transformed x, y, then red, green, blue in 0..1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	internal class DiskType
	{
		internal double previousMessage;
		internal double wrapperInitialized;
		internal double fontCollection;
		internal double handlerDisposed;
		internal double windowCollection;
	}
}

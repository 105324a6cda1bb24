/*
 * A mutable holder for four values of different widths (an int, a ushort and two bytes), each
 * exposed through a plain get/set property with no checks or conversion.
 */
namespace MivaFen.Xamarin.Android
{
	internal class TreeNodeProvider
	{
		private int lastNode;
		private ushort nextReason;
		private byte captionPosition;
		private byte lineInstance;

		internal TreeNodeProvider()
		{
		}

		// properties
		internal int JoinAction
		{ get { return lastNode; } set { lastNode = value; } }
		internal ushort OpenMenuItem
		{ get { return nextReason; } set { nextReason = value; } }
		internal byte ResolveDialog
		{ get { return captionPosition; } set { captionPosition = value; } }
		internal byte SelectImage
		{ get { return lineInstance; } set { lineInstance = value; } }

	}
}

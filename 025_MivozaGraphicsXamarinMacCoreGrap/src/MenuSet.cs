/*
 * Vertex record filled by ActivatorTree: position in nodePosition and childLog, and RGB in 0..1 in
 * the other three fields.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class MenuSet
	{
		internal double nodePosition;
		internal double childLog;
		internal double childMessage;
		internal double versionDisposed;
        internal double urlCount;

		public MenuSet()
		{
		}
	}
}

/*
 * Holds one linked path point: an int flag word and two coordinates, with colorHandle as the next
 * link. The constructor takes the coordinates first and the flags last.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Mono
{
	internal class GroupSet
	{
        internal int propStoreAvailable;
        internal double handlerEnabled, logDisposed;

		internal GroupSet colorHandle;

		internal GroupSet(double propStoreAvailable, double handlerEnabled, int logDisposed)
		{
			this.propStoreAvailable = logDisposed;
			this.handlerEnabled = propStoreAvailable;
			this.logDisposed = handlerEnabled;
		}
	}
}

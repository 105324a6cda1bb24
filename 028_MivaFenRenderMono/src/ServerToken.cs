/*
 * Holds one span recorded by NodeSet: absolute start x, length and origin-relative start.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	class ServerToken
	{
		internal int nameDisposed;
		internal int filterAvailable;
		internal int reasonDisposed;

		public ServerToken()
		{
		}
	}
}

/*
 * Base class whose virtual hooks do nothing: RegisterOptions returns 0 and leaves x and y as they
 * are, and ViewPartition ignores its argument.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TeltanexSet
	{
		public TeltanexSet()
		{
		}

		internal virtual int RegisterOptions(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void ViewPartition(int auxPenCount)
		{
		}
	}
}

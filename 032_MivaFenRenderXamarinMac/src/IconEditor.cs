/*
 * Provides a static helper that writes the same byte into count consecutive buffer slots, starting
 * at offset.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class IconEditor
	{
		public IconEditor ()
		{
		}

		internal static void AddContext (byte[] buffer, int offset, byte value, int count)
		{
			for (var idx = 0; idx < count; idx++) {
				buffer [offset + idx] = value;
			}
		}
	}
}

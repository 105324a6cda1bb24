/*
 * Binds a mask rendering surface to an offset and width so callers can look up pixel indexes and
 * mask rows in local coordinates.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Rendering;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// The default constructor leaves currentWrapper null, so AttachXmlFile must run before
	/// ResolveActivity or SearchQueue.
	/// </summary>
	internal class EditorEventArgs
	{
		private int offsetX;
		private int offsetY;
		private int width;
		private int height;
		internal IMaskRenderingSurface currentWrapper;

		internal EditorEventArgs()
		{
			offsetX = 0;
			offsetY = 0;
			width = 0;
			height = 0;
			currentWrapper = null;
		}

		internal EditorEventArgs(IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
		{
			AttachXmlFile(surface, offsetX, offsetY, width, height);
		}

		/// <summary>
		/// Passes the stored offsets and width to the surface.
		/// </summary>
		internal int ResolveActivity(int x, int y)
		{
			return currentWrapper.GetIndexForPixel(x, y, offsetX, offsetY, width);
		}

		internal byte[] SearchQueue(int y)
		{
			return currentWrapper.GetMaskLine(y, offsetY);
		}

		/// <summary>
		/// Can be called again to rebind the same instance to another surface or region.
		/// </summary>
		internal void AttachXmlFile(IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
		{
			this.currentWrapper = surface;
			this.offsetX = offsetX;
			this.offsetY = offsetY;
			this.width = width;
			this.height = height;
		}
	}
}

/*
 * Base renderer in which every render hook does nothing, GetMaskSurface returns null and
 * ConvertColor passes its input through unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DockingPaneResolver
	{
		/// <summary>
		/// Subclasses copy rows through this; it is not set here and must be assigned before they
		/// render.
		/// </summary>
		internal ActionStack m_lineReader;

		internal virtual void RenderSpans(PathList pathInfo)
		{
		}

		internal virtual void RenderColors(int posX, int posY, int width, int[] colors, int startPos, byte[] mask, int maskOffset)
		{
		}

		internal virtual void RenderImage(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface image, int srcX, int srcY, int width, int height, int destx, int desty, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskImage, int mask_data)
		{
		}

		internal virtual MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface GetMaskSurface()
		{
			return null;
		}

		internal virtual int ConvertColor(int surfaceBGRA)
		{
			return surfaceBGRA;
		}
	}
}

using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// This class provide API to Blit The Span. 
	/// </summary>

	internal class MenuContext
	{
		/// <summary>
		/// Blend helper used by subclasses to composite pixels into the target.
		/// </summary>
		internal ContextResolver nextData;

		public MenuContext()
		{
		}

		/// <summary>
		/// Blits the spans of a scan line.
		/// </summary>
		virtual internal void OpenPlugin(DriveScope scanLine)
		{
		}

		/// <summary>
		/// Blit a horizontal line
		/// </summary>
		virtual internal void ReplaceToolbar(int x, int y, int length, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
		{
		}

		/// <summary>
		/// Blit a horizontal line, with a mask to control blitting
		/// </summary>
		virtual internal void OpenContext(PdfRenderingSurface source, int sourceX , int sourceY, int width, int height , int destX , int destY , IMaskRenderingSurface mask  , int maskIndex )
		{
		}

		/// <summary>
		/// Returns the mask surface used when blitting, if any.
		/// </summary>
		virtual internal IMaskRenderingSurface ShowActivity()
		{
			return null;
		}

		/// <summary>
		/// The base class passes the value through unchanged; subclasses may remap it.
		/// </summary>
		virtual internal int RemoveDirectory(int value)
		{
			return value;
		}
	}
}

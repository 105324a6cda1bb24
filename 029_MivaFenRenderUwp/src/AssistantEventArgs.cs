/*
 * Base pixel-writing hooks with empty or pass-through defaults, overridden by surface-specific
 * writers that share the uriList helper; Addin holds three integers per span, the first used by
 * writers as the span's starting x.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Uwp;

namespace MivaFen.Render.Uwp
{
	internal class AssistantEventArgs
	{
		/// <summary>
		/// Draw list.
		/// </summary>
		internal BookmarkDesigner uriList;

		internal virtual void ToggleControl(WindowProvider line)
		{
		}

		internal virtual void ConnectEditor(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
		}

		internal virtual void PublishFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface CleanStub()
		{
			return null;
		}

		/// <summary>
		/// The default returns the packed colour unchanged; grey writers override it to repack
		/// alpha and grey.
		/// </summary>
		internal virtual int ProcessXmlFile(int color)
		{
			return color;
		}
	}

	internal class Addin
	{
		internal int captionPosition;

		internal int syncObject;

		internal int nextTimer;
	}
}

/*
 * Defines virtual rendering hooks whose bodies do nothing, and ProcessMemory returns null, so a
 * caller of the base class gets no mask surface.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DomainSerializer
	{
		internal MenuItemInfo currentSyncObject;

		public DomainSerializer()
		{
		}

		internal virtual void DisconnectForm(FileOptions scanline)
		{
		}

		internal virtual void BuildPlugin(int x, int y, int length, int[] values,
			int count, byte[] covers, int offset)
		{
		}

		internal virtual void OpenVector(PdfRenderingSurface surface, int left, int top,
			int right, int bottom, int offsetX, int offsetY, IMaskRenderingSurface mask,
			int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface ProcessMemory()
		{
			return null;
		}

		/// <summary>
		/// The base mapping is identity: AllocateToolbox(7) returns 7.
		/// </summary>
		internal virtual int AllocateToolbox(int value)
		{
			return value;
		}
	}
}

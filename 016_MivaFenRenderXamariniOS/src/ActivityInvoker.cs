/*
 * Streams the packed bitmap of a black-and-white surface as read-only bytes, copying from the
 * current position and advancing it until the computed length is reached.
 */
using System;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActivityInvoker : ProjectSerializer
	{
		internal ActivityInvoker (PdfBlackWhiteRenderingSurface surface) : base (surface)
		{
			// Rows round up to whole bytes, so width 10 and height 3 give 2 × 3 = 6 bytes.
			m_Length = ((surface.Width + 7) / 8) * surface.Height;
		}

		public override int Read (byte[] buffer, int offset, int count)
		{
			if (m_Length == 0 || m_Position == m_Length) {
				return 0;
			}

			var l_Count = (int)Math.Min (m_Length - m_Position, count);
			Array.Copy (((PdfBlackWhiteRenderingSurface)m_RenderingSurface).Bitmap, (int)m_Position, buffer, offset, l_Count);
			m_Position += l_Count;

			return l_Count;
		}
	}
}

/*
 * Reads a black-and-white surface's Bitmap as a stream: the constructor fixes the total length and
 * each Read copies the next chunk from the current address.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AddinConverter : ConditionProvider
	{
		internal AddinConverter(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Adding 7 before dividing by 8 rounds up, so an addressHandle of 10 gives 2, which is
			// then multiplied by nextSyncObject.
			m_length = ((surface.addressHandle + 7) / 8) * surface.nextSyncObject;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (m_length == 0 || m_currentAddress == m_length)
			{
				return 0;
			}

			int length = (int)Math.Min(m_length - m_currentAddress, count);

			Array.Copy((m_surface as PdfBlackWhiteRenderingSurface).Bitmap, (int)m_currentAddress, buffer, offset, length);

			m_currentAddress += length;

			return length;
		}
	}
}

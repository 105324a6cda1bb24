/*
 * Streams a black-and-white strip surface whose bitmap is split into stripes of Stride bytes,
 * reading across stripe boundaries as if the stripes were one buffer.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConfigSet : ProjectSerializer
	{
		private int m_Stride;

		internal ConfigSet (PdfBlackWhiteStripRenderingSurface surface) : base (surface)
		{
			m_Length = ((surface.Width + 7) / 8) * surface.Height;
		}

		#region internal properties

		internal int Stride {
			get { return m_Stride; }
			set { m_Stride = value; }
		}

		#endregion

		#region read

		public override int Read (byte[] buffer, int offset, int count)
		{
			if (m_Length == 0 || m_Position == m_Length) {
				return 0;
			}

			var l_Count = (int)Math.Min (m_Length - m_Position, count);
			var l_Bitmap = ((PdfBlackWhiteStripRenderingSurface)m_RenderingSurface).Bitmap;
			// Stride must be set to a non-zero value before reading; with Stride 100, position 250
			// maps to stripe 2, offset 50.
			var l_Stripe = (int)(m_Position / m_Stride);
			var l_Offset = (int)(m_Position % m_Stride);

			m_Position += l_Count;

			int l_Remainder = l_Count;
			while (l_Remainder > 0) {
				int l_StripCount = Math.Min (l_Remainder, m_Stride - l_Offset);
				Array.Copy (l_Bitmap[l_Stripe], l_Offset, buffer, offset, l_StripCount);

				// On the last stripe this can go negative, which ends the loop.
				l_Remainder -= m_Stride - l_Offset;
				l_Stripe++;
				l_Offset = 0;
				offset += l_StripCount;
			}

			return l_Count;
		}

		#endregion
	}
}

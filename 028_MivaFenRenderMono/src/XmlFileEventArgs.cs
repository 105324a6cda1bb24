/*
 * Supplies palette indices stored one byte per pixel and passes the image's own palette to the
 * base.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class XmlFileEventArgs : ConditionSerializer
	{
		internal XmlFileEventArgs(PdfVisualImage visualImage, ReferenceScope transform, byte opacity) : base(visualImage, transform, visualImage.Palette, opacity)
		{
			m_sourcePixelShift = 1;
		}
		
		internal override int GetColorIndex(int x, int y)
		{
			byte[] source = (m_imageSource.ImageStream as PdfImageStream).Strips[0];
			
			// The row stride is the image width, and an offset outside the strip gives index 0.
			int i = y * m_imageSource.Width + x;
			return (uint)i < (uint)source.Length ? source[i] : 0;
		}
	}
}

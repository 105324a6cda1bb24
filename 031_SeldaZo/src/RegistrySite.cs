/*
 * Returns the raw byte at (x, y) of the first strip, one byte per pixel and row-major by width,
 * without clamping.
 */
namespace SeldaZo
{
	using Content;
	using Core;

	internal class RegistrySite : MenuManager
	{
		internal RegistrySite(PdfVisualImage q, IconSite cp, byte srcBitsPerPixel) : base(q, cp, q.Palette, srcBitsPerPixel)
		{
			idInitialized = 1;
		}

		internal override int AllocateLine(int x, int y)
		{
			return (containerList.ImageStream as PdfImageStream).Strips[0][y * containerList.Width + x];
		}
	}
}

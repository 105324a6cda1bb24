using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Specifies an 8-bit indexed pixel adapter useful for preparing pixels in Mono format.
	/// </summary>
	internal class DriveLayout : GroupQueue
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DriveLayout"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="walker">The source coordinate walker.</param>
		/// <param name="componentSize">The component size in bytes.</param>
		internal DriveLayout(PdfVisualImage image, ConfigInvoker walker, byte componentSize) : base(image, walker, image.Palette, componentSize)
		{
			// Indexed images use one byte per pixel, and that byte is the palette index.
			idAvailable = 1;
		}

		/// <summary>
		/// Resolves from the specified target.
		/// </summary>
		/// <param name="x">The source x-position.</param>
		/// <param name="y">The source y-position.</param>
		/// <returns>The index of pixel in the palette.</returns>
		internal override int ResolvePlugin(int x, int y)
		{
			// Rows are width bytes long with no padding. The y passed in is already flipped by the
			// caller. An index past the strip throws.
			return (previousUserData.ImageStream as PdfImageStream).Strips[0][y * previousUserData.Width + x];
		}
	}
}

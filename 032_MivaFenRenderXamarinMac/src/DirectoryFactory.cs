/*
 * Reads one-byte-per-pixel image data and passes the image's palette to the FunctionCollection
 * base.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Indexed image.
	/// </summary>
	internal class DirectoryFactory : FunctionCollection
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryFactory"/> class.
		/// </summary>
		/// <param name="visualImage">The visual image.</param>
		/// <param name="socket">The socket.</param>
		/// <param name="offsetY">The offset y.</param>
		internal DirectoryFactory(PdfVisualImage visualImage, FormInvoker socket, byte offsetY)
			: base(visualImage, socket, visualImage.Palette, offsetY)
		{
			this.lastUserData = 1;
		}

		/// <summary>
		/// Attaches the emulator.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>
		/// The index.
		/// </returns>
		internal override int AttachEmulator(int x, int y)
		{
			// Rows are Width bytes long with no padding, so pixel (3, 2) of a 10-wide image is
			// byte 23. Nothing checks x or y against the image size.
			return (this.uriEnabled.ImageStream as PdfImageStream).Strips[0][(y * this.uriEnabled.Width) + x];
		}
	}
}

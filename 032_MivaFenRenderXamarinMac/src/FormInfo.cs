/*
 * Reads pixel values packed several to a byte, with the leftmost pixel in the high bits and each
 * row padded to a whole byte.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Indexed image with several indexes packed in a single byte.
	/// </summary>
	internal class FormInfo : FunctionCollection
	{
		/// <summary>
		/// Index mask.
		/// </summary>
		private int lineInstance;

		/// <summary>
		/// Number of indexes in single byte.
		/// </summary>
		private int sessionMap;

		/// <summary>
		/// Width in bytes.
		/// </summary>
		private int versionInitialized;

		/// <summary>
		/// Bits per component.
		/// </summary>
		private int uriCount;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormInfo"/> class.
		/// </summary>
		/// <param name="visualImage">The visual image.</param>
		/// <param name="socket">The socket.</param>
		/// <param name="value">The value.</param>
		/// <param name="offsetY">The offset y.</param>
		internal FormInfo(PdfVisualImage visualImage, FormInvoker socket, byte[] value, byte offsetY)
			: base(visualImage, socket, value, offsetY)
		{
			this.lastUserData = 1;

			this.uriCount = visualImage.BitsPerComponent;

			// This is the number of pixels per byte; the switch then sets the value mask and the
			// row length in bytes, rounding up. For 2 bits and width 10: 4 per byte, mask 3, and
			// (10 + 3) / 4 = 3 bytes per row.
			this.sessionMap = (8 / this.uriCount);

			switch (this.uriCount)
			{
				case 1:
					this.lineInstance = 1;
					this.versionInitialized = (visualImage.Width + 7) / 8;
					break;

				case 2:
					this.lineInstance = 3;
					this.versionInitialized = (visualImage.Width + 3) / 4;
					break;

				case 4:
					this.lineInstance = 15;
					this.versionInitialized = (visualImage.Width + 1) / 2;
					break;

				// Any other depth, such as 8, is read as one whole byte per pixel.
				default:
					this.lineInstance = 255;
					this.versionInitialized = visualImage.Width;
					break;
			}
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
			byte[] strip = (this.uriEnabled.ImageStream as PdfImageStream).Strips[0];

			// Example with 2 bits, width 10, x = 5, y = 1: byte 3 + 5 / 4 = 4, slot 1, and shift
			// (4 - 1 - 1) * 2 = 4, so the value is (strip[4] >> 4) & 3.
			int position = (y * this.versionInitialized) + (x / this.sessionMap);

			int index = x % this.sessionMap;

			int sh = ((this.sessionMap - 1) - index) * this.uriCount;

			return (strip[position] >> sh) & this.lineInstance;
		}
	}
}

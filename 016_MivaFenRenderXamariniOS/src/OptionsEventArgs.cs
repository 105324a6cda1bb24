/*
 * Samples a palette-indexed image with bilinear filtering into packed ARGB pixels. InsertAssembly
 * asks the workspace for each target pixel's source position in 1/256-pixel units, reads the
 * palette indices of the four surrounding pixels through Detach, and blends their four-byte
 * palette entries. Detach returns 0 here, so every sample uses palette entry 0 unless a subclass
 * overrides it. After each pixel the workspace is advanced with EnableToolbox.
 */
using MivaFen.Content;


namespace MivaFen.Render.Xamarin.iOS {
	internal class OptionsEventArgs : MethodScope {
		/// <summary>
		/// Four bytes per entry: bytes 0, 1 and 2 become bits 16, 8 and 0 of the result, and byte 3
		/// is alpha.
		/// </summary>
		private byte[] palette;

		internal OptionsEventArgs(PdfVisualImage image, EditorSettings drawingWorkspace, byte[] palette,
			byte pixelBitDepth) : base(image, drawingWorkspace, pixelBitDepth) {
			this.syncObjectEnabled = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Gets the palette index of the pixel at the specified position.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>The palette index.</returns>
		internal virtual int Detach(int x, int y) {
			return 0;
		}

		/// <summary>
		/// Calculates the line value. It sets the bilinear interpolated argb pixel values to the target bitmap.
		/// </summary>
		/// <param name="pixels">The target pixels.</param>
		/// <param name="offset">The offset of the first target pixel.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="length">The number of pixels.</param>
		internal override void InsertAssembly(int[] pixels, int offset, int x, int y,
			int length) {
			this.firstMessage.PrintXmlFile(x + this.wrapperInstance, y + this.wrapperLength,
				length);
			var width = this.activeVariable.Width;
			var height = this.activeVariable.Height;
			var color = new int[4];
			do {
				var fractionX = 0;
				var fractionY = 0;
				this.firstMessage.FindFile(ref fractionX, ref fractionY);
				// The base constructor sets both offsets to 128, half a pixel, so a position of
				// 384 gives columnLow 1 and fraction 0.
				fractionX -= this.timerCollection;
				fractionY -= this.filterToken;
				// The shift rounds toward negative infinity, so -64 gives -1, which the clamping
				// below turns into 0.
				var columnLow = fractionX >> 8;
				var rowLow = fractionY >> 8;
				// 32768 is half of the total weight 65536, so the final shift by 16 rounds to
				// nearest.
				color[0] = (color[1] = (color[2] = (color[3] = 32768)));
				fractionX &= 255;
				fractionY &= 255;
				var column = columnLow;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				var row = rowLow;
				if (row < 0) {
					row = 0;
				}

				if (row >= height) {
					row = height - 1;
				}

				// Rows are flipped, so row 0 reads the last stored line.
				var paletteIndex = this.Detach(column, this.activeVariable.Height - row - 1);
				var inverseX = 256 - fractionX;
				var inverseY = 256 - fractionY;
				// The four weights always sum to 65536; for fractionX 64 and fractionY 0 they are
				// 49152, 16384, 0 and 0.
				var weight = inverseX * inverseY;
				color[0] += (int)this.palette[4 * paletteIndex] * weight;
				color[1] += (int)this.palette[4 * paletteIndex + 1] * weight;
				color[2] += (int)this.palette[4 * paletteIndex + 2] * weight;
				color[3] += (int)this.palette[4 * paletteIndex + 3] * weight;
				column = columnLow + 1;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				paletteIndex = this.Detach(column, this.activeVariable.Height - row - 1);
				weight = fractionX * inverseY;
				color[0] += (int)this.palette[4 * paletteIndex] * weight;
				color[1] += (int)this.palette[4 * paletteIndex + 1] * weight;
				color[2] += (int)this.palette[4 * paletteIndex + 2] * weight;
				color[3] += (int)this.palette[4 * paletteIndex + 3] * weight;
				column = columnLow;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				row = rowLow + 1;
				if (row < 0) {
					row = 0;
				}

				if (row >= height) {
					row = height - 1;
				}

				paletteIndex = this.Detach(column, this.activeVariable.Height - row - 1);
				weight = inverseX * fractionY;
				color[0] += (int)this.palette[4 * paletteIndex] * weight;
				color[1] += (int)this.palette[4 * paletteIndex + 1] * weight;
				color[2] += (int)this.palette[4 * paletteIndex + 2] * weight;
				color[3] += (int)this.palette[4 * paletteIndex + 3] * weight;
				column = columnLow + 1;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				paletteIndex = this.Detach(column, this.activeVariable.Height - row - 1);
				weight = fractionX * fractionY;
				color[0] += (int)this.palette[4 * paletteIndex] * weight;
				color[1] += (int)this.palette[4 * paletteIndex + 1] * weight;
				color[2] += (int)this.palette[4 * paletteIndex + 2] * weight;
				color[3] += (int)this.palette[4 * paletteIndex + 3] * weight;
				// Alpha is scaled by the opacity byte: alpha 255 with opacity 255 gives (255 +
				// 65025) >> 8 = 255.
				pixels[offset] =
					((255 + (color[3] >> 16) * (int)this.fontDisposed >> 8) << 24) + (color[0] >> 16 << 16) +
					(color[1] >> 16 << 8) + (color[2] >> 16);
				offset++;
				this.firstMessage = EditorSettings.EnableToolbox(this.firstMessage);
				length--;
			} while (length > 0);
		}
	}
}

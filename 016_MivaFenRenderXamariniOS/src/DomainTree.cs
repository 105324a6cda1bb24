using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Reads palette indices packed at 1, 2, 4 or 8 bits per pixel, leftmost pixel in the highest
	/// bits.
	/// </summary>
	internal class DomainTree : ProcessList {
		private int mask;

		private int pixelsPerByte;

		private int stride;

		private int bitsPerComponent;

		internal DomainTree(PdfVisualImage image, EditorSettings drawingWorkspace,
			PageDictionary filter, byte[] palette, byte pixelBitDepth)
			: base(image, drawingWorkspace, filter, palette, pixelBitDepth) {
			this.syncObjectEnabled = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			// Rows are padded to whole bytes. At 1 bit, a width of 10 gives a stride of 2. At 2
			// bits, 4 pixels share a byte.
			this.pixelsPerByte = 8 / this.bitsPerComponent;
			switch (this.bitsPerComponent) {
				case 1:
					this.mask = 1;
					this.stride = (this.activeContainer + 7) / 8;
					return;
				case 2:
					this.mask = 3;
					this.stride = (this.activeContainer + 3) / 4;
					return;
				case 4:
					this.mask = 15;
					this.stride = (this.activeContainer + 1) / 2;
					return;
				default:
					this.mask = 255;
					this.stride = this.activeContainer;
					return;
			}
		}

		/// <summary>
		/// Gets the palette index of the pixel at the specified position.
		/// </summary>
		/// <param name="x">The x position.</param>
		/// <param name="y">The y position.</param>
		/// <returns>System.Int32.</returns>
		internal override int Detach(int x, int y) {
			// Coordinates are clamped, so reads outside the image repeat the edge pixel.
			if (x < 0) {
				x = 0;
			}

			if (x >= this.activeContainer) {
				x = this.activeContainer - 1;
			}

			if (y < 0) {
				y = 0;
			}

			if (y >= this.idList) {
				y = this.idList - 1;
			}

			var index = y * this.stride + x / this.pixelsPerByte;
			var position = x % this.pixelsPerByte;
			// With 2 bits and x = 5: byte 1, position 1, shift (4 - 1 - 1) * 2 = 4, so the index
			// is bits 5 and 4.
			var shift = (this.pixelsPerByte - 1 - position) * this.bitsPerComponent;
			return (int)this.cancelSet[index] >> shift & this.mask;
		}

		/// <summary>
		/// Copies the palette indices of the specified region into the buffer.
		/// </summary>
		/// <param name="x">The x position.</param>
		/// <param name="y">The y position.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="buffer">The buffer.</param>
		internal override void AllocateStore(int x, int y, int width, int height,
			byte[] buffer) {
			// The buffer is filled row by row, width * height entries, with the same edge clamping
			// as Detach.
			for (var j = 0; j < height; j++) {
				var row = y + j;
				if (row < 0) {
					row = 0;
				}

				if (row >= this.idList) {
					row = this.idList - 1;
				}

				for (var l = 0; l < width; l++) {
					var column = x + l;
					if (column < 0) {
						column = 0;
					}

					if (column >= this.activeContainer) {
						column = this.activeContainer - 1;
					}

					var index = row * this.stride + column / this.pixelsPerByte;
					var position = column % this.pixelsPerByte;
					var shift = (this.pixelsPerByte - 1 - position) * this.bitsPerComponent;
					buffer[j * width + l] = (byte)((int)this.cancelSet[index] >> shift & this.mask);
				}
			}
		}
	}
}

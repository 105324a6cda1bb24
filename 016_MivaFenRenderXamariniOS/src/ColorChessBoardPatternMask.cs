using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Nearest-pixel sampling of an image with 4 bytes per pixel, without filtering.
	/// </summary>
	internal class BitmapCollection : MethodScope {
		internal BitmapCollection(PdfVisualImage image, EditorSettings drawingWorkspace, byte pixelBitDepth) : base(
			image, drawingWorkspace, pixelBitDepth) => this.syncObjectEnabled = 4;

		/// <summary>
		/// Calculates the line value. It sets the single argb pixel value to the target bitmap.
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
			var data = ((object)this.activeVariable.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			var width = this.activeVariable.Width;
			var height = this.activeVariable.Height;
			do {
				var sampleX = 0;
				var sampleY = 0;
				this.firstMessage.FindFile(ref sampleX, ref sampleY);
				// No half pixel is subtracted here; the integer part of the position selects the
				// pixel.
				var column = sampleX >> 8;
				var row = sampleY >> 8;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				if (row < 0) {
					row = 0;
				}

				if (row >= height) {
					row = height - 1;
				}

				// Rows are read in reverse order, and the pixel index is multiplied by the bytes
				// per pixel.
				var index = ((this.activeVariable.Height - row - 1) * width + column) * this.syncObjectEnabled;
				// Bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3, scaled by the opacity, is
				// alpha.
				pixels[offset] = (int)((int)data[index + 3] * this.fontDisposed / 255 << 24) +
				                 ((int)data[index] << 16) + ((int)data[index + 1] << 8) +
				                 (int)data[index + 2];
				offset++;
				this.firstMessage = EditorSettings.EnableToolbox(this.firstMessage);
				length--;
			} while (length > 0);
		}
	}

	/// <summary>
	/// Nearest-pixel sampling of an image with 3 bytes per pixel. Alpha comes from pixelBitDepth,
	/// not from the data.
	/// </summary>
	internal class TreeNodeHelper : MethodScope {
		internal TreeNodeHelper(PdfVisualImage image, EditorSettings drawingWorkspace, byte pixelBitDepth) : base(
			image, drawingWorkspace, pixelBitDepth) => this.syncObjectEnabled = 3;

		/// <summary>
		/// Calculates the line value. It sets the single argb pixel value to the target bitmap.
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
			var data = ((object)this.activeVariable.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			var width = this.activeVariable.Width;
			var height = this.activeVariable.Height;
			do {
				var sampleX = 0;
				var sampleY = 0;
				this.firstMessage.FindFile(ref sampleX, ref sampleY);
				var column = sampleX >> 8;
				var row = sampleY >> 8;
				if (column < 0) {
					column = 0;
				}

				if (column >= width) {
					column = width - 1;
				}

				if (row < 0) {
					row = 0;
				}

				if (row >= height) {
					row = height - 1;
				}

				var index = ((this.activeVariable.Height - row - 1) * width + column) * this.syncObjectEnabled;
				pixels[offset] = (int)((int)this.fontDisposed << 24) + ((int)data[index] << 16) +
				                 ((int)data[index + 1] << 8) + (int)data[index + 2];
				offset++;
				this.firstMessage = EditorSettings.EnableToolbox(this.firstMessage);
				length--;
			} while (length > 0);
		}
	}
}

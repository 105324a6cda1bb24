using MivaFen.Core;
using System.Runtime.CompilerServices;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Smooths a palette image: each output pixel is a weighted sum of palette colours over the
	/// filter window, with weights from the shared table.
	/// </summary>
	internal class ProcessList : BitmapDictionary {
		protected byte[] cancelSet;

		protected int activeContainer;

		protected int idList;

		protected byte[] idSet;

		protected int timerLength;

		internal ProcessList(PdfVisualImage image, EditorSettings drawingWorkspace,
			PageDictionary filter, byte[] palette, byte pixelBitDepth) : base(image, drawingWorkspace,
			filter, pixelBitDepth) {
			this.syncObjectEnabled = 1;
			this.idSet = palette;
			// 14 matches the table's 2.14 scale, so the product of two weights shifted right by 14
			// is again a 2.14 weight.
			this.timerLength = 14;
			this.activeContainer = image.Width;
			this.idList = image.Height;
			// Only the first strip of the image stream is read.
			this.cancelSet = (((object)image.ImageStream as PdfImageStream).Strips[0]);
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
		/// Copies the palette indices of the specified region into the buffer.
		/// </summary>
		/// <param name="x">The x position.</param>
		/// <param name="y">The y position.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="buffer">The buffer.</param>
		internal virtual void AllocateStore(int x, int y, int width, int height,
			byte[] buffer) {
		}

		/// <summary>
		/// Calculates the line value. It sets the filtered argb pixel values to the target bitmap.
		/// </summary>
		/// <param name="pixels">The target pixels.</param>
		/// <param name="offset">The offset of the first target pixel.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="length">The number of pixels.</param>
		internal override void InsertAssembly(int[] pixels, int offset, int x, int y, int length) {
			this.firstMessage.PrintXmlFile(x + this.wrapperInstance,
				y + this.wrapperLength, length);
			var color = new int[4];
			var paletteIndex = 0;
			var diameter = this.variableCount.FindFile;
			// filterScale is the end of the weight table, diameter * 256. The radii are half the
			// window width in the same units.
			var filterScale = (int)diameter << 8;
			var radiusX = (int)diameter * this.previousKeywords >> 1;
			var radiusY = (int)diameter * this.filterSet >> 1;
			var weights = this.variableCount.BatchBuildServer;
			do {
				this.firstMessage.FindFile(ref x, ref y);
				// Moves the sampling position from the pixel centre to the corner of the filter
				// window.
				x += this.timerCollection - radiusX;
				y += this.filterToken - radiusY;
				// Each channel starts at 8192, half of 1.0 in 2.14.
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				var rowLow = y >> 8;
				var weightY = (255 - (y & 255)) * this.lockList >> 8;
				var totalWeight = 0;
				var columnLow = x >> 8;
				var weightX = (255 - (x & 255)) * this.namesEnabled >> 8;
				var weightXStart = weightX;
				// Source rows are read in reverse, so row 0 maps to the last stored row.
				paletteIndex = this.Detach(columnLow, this.idList - rowLow - 1);
				var column = columnLow;
				var row = rowLow;
				while (true) {
					var filterY = (int)weights[weightY];
					weightX = weightXStart;
					while (true) {
						// Multiplies the row and column weights and rounds: adding 8192 before the
						// shift by 14 rounds to nearest.
						var weight = filterY * (int)weights[weightX] + 8192 >> this.timerLength;
						color[0] += (int)this.idSet[paletteIndex * 4] * weight;
						color[1] += (int)this.idSet[paletteIndex * 4 + 1] * weight;
						color[2] += (int)this.idSet[paletteIndex * 4 + 2] * weight;
						color[3] += (int)this.idSet[paletteIndex * 4 + 3] * weight;
						totalWeight += weight;
						weightX += this.namesEnabled;
						// A row ends once the table position reaches diameter * 256, so the number
						// of taps depends on the step.
						if (weightX >= filterScale) {
							break;
						}

						column++;
						paletteIndex = this.Detach(column, this.idList - row - 1);
					}

					weightY += this.lockList;
					if (weightY >= filterScale) {
						break;
					}

					column = columnLow;
					row++;
					paletteIndex = this.Detach(column, this.idList - row - 1);
				}

				// Dividing by the summed weight keeps a flat area at its palette colour even if
				// the taps do not add up to exactly 1.0.
				color[0] /= totalWeight;
				color[1] /= totalWeight;
				color[2] /= totalWeight;
				color[3] /= totalWeight;
				// Negative filter lobes can push channels outside 0..255, so they are clamped.
				if (color[0] < 0) {
					color[0] = 0;
				}

				if (color[1] < 0) {
					color[1] = 0;
				}

				if (color[2] < 0) {
					color[2] = 0;
				}

				if (color[3] < 0) {
					color[3] = 0;
				}

				if (color[3] > 255) {
					color[3] = 255;
				}

				// Alpha is scaled by the pixelBitDepth value. With both at 255: (255 * 255 + 255)
				// >> 8 = 255.
				color[3] = (color[3] * (int)this.fontDisposed + 255 >> 8);
				if (color[0] > 255) {
					color[0] = 255;
				}

				if (color[1] > 255) {
					color[1] = 255;
				}

				if (color[2] > 255) {
					color[2] = 255;
				}

				// Palette bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3 becomes alpha in the
				// top byte.
				pixels[offset] =
					(color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				offset++;
				// The workspace is replaced after every pixel, and the next FindFile reads from
				// the replacement.
				this.firstMessage = EditorSettings.EnableToolbox(this.firstMessage);
				length--;
			} while (length > 0);
		}
	}
}

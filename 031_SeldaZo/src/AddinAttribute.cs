/*
 * Produces runs of resampled colors for an image whose samples index a palette of 4-byte entries.
 * For each pixel, FormatControl gets a position in 1/256 units from manager and centers a
 * separable weight table from categoryInstance on it. It then sums the weighted palette entries,
 * divides by the total weight, clamps each channel, scales alpha and packs one int. AttachStore
 * maps a sample column and row to a palette index; here it returns 0, so a subclass supplies the
 * lookup.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo {
	internal class AddinAttribute : PluginProvider {
		protected byte [] childAddress;
		protected int nodeList;
		protected int lockCollection;
		protected byte [] variableLength;
		protected int versionAvailable = 14;

		internal AddinAttribute (PdfVisualImage image, RegistryScope mapper, MenuStack kernel, byte [] palette, byte alpha) : base (image, mapper, kernel, alpha) {
			rootAddress = 1;
			variableLength = palette;
			nodeList = image.Width;
			lockCollection = image.Height;
			childAddress = (image.ImageStream as PdfImageStream).Strips [0];
		}

		internal virtual int AttachStore (int x, int y) => 0;
		internal virtual void AddTreeNode (int x, int y, int count, int offset, byte [] buffer) { }

		internal override void FormatControl (int [] pixels, int index, int x, int y, int count) {
			manager.DeleteNetwork (x + lineEnabled, y + userDataID, count);

			int [] sums = new int [4];

			int offset = 0;
			uint support = categoryInstance.InsertResource;
			// Weight indexes move in 1/256 steps, so a footprint ends at support << 8. shiftX and
			// shiftY pull the start back by half the support, scaled by handlerAvailable and
			// idHandle.
			int limit = (int) support << 8;
			int shiftX = (int) support * handlerAvailable >> 1;
			int shiftY = (int) support * idHandle >> 1;
			short [] weights = categoryInstance.ToggleDrive;

			do {
				manager.DisableToolbox (ref x, ref y);

				x += outputHandle - shiftX;
				y += messageAvailable - shiftY;

				// 8192 is half of 1 << 14, which is versionAvailable's value. The same rounding
				// term is added to each weight product before the shift.
				sums [0] = sums [1] = sums [2] = sums [3] = 8192;

				int row = y >> 8;
				int weightY = (255 - (y & 255)) * generatorSet >> 8;
				int totalWeight = 0;

				int column = x >> 8;
				int weightX = (255 - (x & 255)) * containerHandle >> 8;
				int startWeightX = weightX;

				// Rows are flipped: with an image height of 100, row 0 reads sample row 99.
				offset = AttachStore (column, this.lockCollection - row - 1);

				int sampleX = column;
				int sampleY = row;

				while (true) {
					int rowWeight = weights [weightY];

					weightX = startWeightX;

					while (true) {
						int weight = rowWeight * weights [weightX] + 8192 >> versionAvailable;

						sums [0] += variableLength [offset * 4] * weight;
						sums [1] += variableLength [offset * 4 + 1] * weight;
						sums [2] += variableLength [offset * 4 + 2] * weight;
						sums [3] += variableLength [offset * 4 + 3] * weight;

						totalWeight += weight;

						weightX += containerHandle;

						if (weightX >= limit)
							break;

						sampleX++;
						offset = AttachStore (sampleX, this.lockCollection - sampleY - 1);
					}

					weightY += generatorSet;

					if (weightY >= limit)
						break;

					sampleX = column;
					sampleY++;

					offset = AttachStore (sampleX, this.lockCollection - sampleY - 1);
				}

				sums [0] /= totalWeight;
				sums [1] /= totalWeight;
				sums [2] /= totalWeight;
				sums [3] /= totalWeight;

				if (sums [0] < 0)
					sums [0] = 0;

				if (sums [1] < 0)
					sums [1] = 0;

				if (sums [2] < 0)
					sums [2] = 0;

				if (sums [3] < 0)
					sums [3] = 0;

				if (sums [3] > 255)
					sums [3] = 255;

				// Alpha is scaled by currentLog after clamping. For example, 255 with currentLog
				// 128 gives (32640 + 255) >> 8 = 128.
				sums [3] = sums [3] * currentLog + 255 >> 8;

				if (sums [0] > 255)
					sums [0] = 255;

				if (sums [1] > 255)
					sums [1] = 255;

				if (sums [2] > 255)
					sums [2] = 255;

				pixels [index] = (sums [3] << 24) + (sums [0] << 16) + (sums [1] << 8) + sums [2];
				index++;

				manager = RegistryScope.ShowPane (manager);
				// Because this is a do-while, at least one pixel is written even when count starts
				// at 0.
				count--;
			} while (count > 0);
		}
	}
}

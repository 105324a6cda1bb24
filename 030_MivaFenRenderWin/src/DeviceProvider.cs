/*
 * Resamples a four-byte-per-pixel image into packed 32-bit pixels with a separable filter. The
 * source is the first strip of the image stream, stored bottom row first. For each output pixel,
 * lineList supplies a position in 1/256 units, and the weighted sum covers the footprint with
 * coordinates clamped to the image edges. The result's alpha is scaled by userDataAvailable. When
 * a FunctionScope is given, it runs over the same span first, and its values replace the alpha
 * byte after resampling.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class DeviceProvider : FunctionDictionary
	{
		private FunctionScope childGenerator;
		protected byte[] variableCount;
		protected int captionCache;
		protected int firstFont;
		protected int logCollection = 14;

		internal DeviceProvider(PdfVisualImage nodeDisposed, Builder rootVariable, DatabaseFactory lockEnabled, byte nextLog, FunctionScope childGenerator)
			: base(nodeDisposed, rootVariable, lockEnabled, nextLog)
		{
			propStoreDisposed = 4;

			captionCache = nodeDisposed.Width;
			firstFont = nodeDisposed.Height;
			this.childGenerator = childGenerator;

			variableCount = (nodeDisposed.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ViewDeployment(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
		{
			lineList.HideTreeNode(lockEnabled + filterPosition, nextLog + colorInitialized, childGenerator);


			int[] rgba = new int[4];
			int inputoffset = 0;
			// Saved because rootVariable advances with each written pixel, and the alpha pass
			// needs the span start.
			int offsetx = rootVariable;

			uint matrixDisposed = generator.ConnectComponent;
			int shift = (int)matrixDisposed << 8;
			int shiftx = ((int)matrixDisposed * rootContainer) >> 1;
			int shifty = ((int)matrixDisposed * messageLength) >> 1;
			short[] weights = generator.ReplaceStub;

			int[] alpha = new int[childGenerator];
			// This must run before the loop, which changes lockEnabled and nextLog in place for
			// every pixel.
			if (this.childGenerator != null)
				this.childGenerator.ViewDeployment(alpha, 0, lockEnabled, nextLog, childGenerator);

			do
			{
				lineList.HideGroup(ref lockEnabled, ref nextLog);
				lockEnabled += colorID - shiftx;
				nextLog += previousGenerator - shifty;

				const int highresshift = 14;
				rgba[0] = rgba[1] = rgba[2] = rgba[3] = 1 << (highresshift - 1);

				int jstartsample, istartsample;

				istartsample = nextLog >> 8;
				jstartsample = ((255 - (nextLog & 255)) * syncObjectEnabled) >> 8;


				int sy, sx;
				int npoints = 0;
				int pointx = lockEnabled >> 8;
				int sxc = ((255 - (lockEnabled & 255)) * cancelCollection) >> 8;
				int sxstart = sxc;
				int startx = pointx;
				int starty = istartsample;
				int column = startx;
				int row = starty;

				do
				{
					sx = row;
					// Clamping repeats the border pixels, so a footprint that hangs over the image
					// still reads real samples.
					if (sx < 0)
						sx = 0;
					else if (sx >= firstFont)
						sx = firstFont - 1;

					int yweight = weights[jstartsample];
					sxc = sxstart;
					do
					{
						sy = column;
						if (sy < 0)
							sy = 0;
						else if (sy >= captionCache)
							sy = captionCache - 1;

						// Rows are stored bottom first: with a height of 100, row 0 reads stored
						// row 99, and the whole offset is then multiplied by four bytes per pixel.
						inputoffset = ((captionCache * (firstFont - sx - 1)) + sy) * propStoreDisposed;
						// 8192 is half of 1 << 14, so with the default shift of 14 the product of
						// the two weights is rounded to nearest.
						int weight = yweight * weights[sxc] + 8192 >> logCollection;
						rgba[0] += variableCount[inputoffset + 0] * weight;
						rgba[1] += variableCount[inputoffset + 1] * weight;
						rgba[2] += variableCount[inputoffset + 2] * weight;
						rgba[3] += variableCount[inputoffset + 3] * weight;
						npoints += weight;
						sxc += cancelCollection;
						if (sxc >= shift)
						{
							break;
						}
						column++;

					} while (true);
					jstartsample += syncObjectEnabled;

					if (jstartsample >= shift)
					{
						break;
					}
					column = startx;
					row++;
				} while (true);

				rgba[0] /= npoints;
				rgba[1] /= npoints;
				rgba[2] /= npoints;
				rgba[3] /= npoints;


				if (rgba[0] < 0)
					rgba[0] = 0;
				if (rgba[1] < 0)
					rgba[1] = 0;
				if (rgba[2] < 0)
					rgba[2] = 0;
				if (rgba[3] < 0)
					rgba[3] = 0;

				if (rgba[3] > 255)
					rgba[3] = 255;
				if (rgba[0] > 255)
					rgba[0] = 255;
				if (rgba[1] > 255)
					rgba[1] = 255;
				if (rgba[2] > 255)
					rgba[2] = 255;

				// Bytes 0, 1 and 2 go to bits 16, 8 and 0, and alpha is scaled with rounding:
				// alpha 255 with userDataAvailable 128 gives (32640 + 255) >> 8 = 128.
				nodeDisposed[rootVariable] = ((((rgba[3] * userDataAvailable + 255) >> 8) << 24)) | (rgba[0] << 16) | (rgba[1] << 8) | rgba[2];

				rootVariable++;
				lineList = Builder.EnableNetwork(lineList);
				childGenerator--;

			} while (childGenerator > 0);

			if (this.childGenerator != null)
			{
				for (int i = 0; i < alpha.Length; i++)
				{
					// Only the top byte is replaced; the low byte of each scope value is scaled
					// the same way as the resampled alpha.
					nodeDisposed[offsetx + i] = (nodeDisposed[offsetx + i] & 0x00ffffff) + ((((alpha[i] & 255) * userDataAvailable + 255) >> 8) << 24);
				}
			}
		}
	}
}

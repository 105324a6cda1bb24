/*
 * Resamples a three-byte-per-pixel image, stored bottom row first in the first strip of the image
 * stream, into packed 32-bit pixels. For each output pixel, lineList supplies a position in 1/256
 * units. The weights from generator.ReplaceStub are summed over the footprint, with rows and
 * columns clamped to the image. The three channel averages are then packed with a constant alpha.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class PackageContext : FunctionDictionary
	{
		protected byte[] variableCount;
		protected int captionCache;
		protected int firstFont;
		protected int logCollection = 14;

		internal PackageContext(PdfVisualImage nodeDisposed, Builder rootVariable, DatabaseFactory lockEnabled, byte nextLog)
			: base(nodeDisposed, rootVariable, lockEnabled, nextLog)
		{
			// Three bytes per pixel; this value scales every input offset.
			propStoreDisposed = 3;

			captionCache = nodeDisposed.Width;
			firstFont = nodeDisposed.Height;

			variableCount = (nodeDisposed.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ViewDeployment(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
		{
			lineList.HideTreeNode(lockEnabled + filterPosition, nextLog + colorInitialized, childGenerator);


			int[] rgb = new int[3];
			int inputoffset = 0;

			uint matrixDisposed = generator.ConnectComponent;
			int shift = (int)matrixDisposed << 8;
			int shiftx = ((int)matrixDisposed * rootContainer) >> 1;
			int shifty = ((int)matrixDisposed * messageLength) >> 1;
			short[] weights = generator.ReplaceStub;

			do
			{
				lineList.HideGroup(ref lockEnabled, ref nextLog);
				lockEnabled += colorID - shiftx;
				nextLog += previousGenerator - shifty;

				const int highresshift = 14;
				// Each channel starts at 1 << 13 before the weighted bytes are added.
				rgb[0] = rgb[1] = rgb[2] = 1 << (highresshift - 1);

				int jstartsample, istartsample;

				istartsample = nextLog >> 8;
				// The fraction of nextLog picks the first vertical weight: fraction 128 with
				// syncObjectEnabled 256 gives index 127.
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

						inputoffset = ((captionCache * (firstFont - sx - 1)) + sy) * propStoreDisposed;
						// The shift by logCollection, 14 unless changed, brings the product of two
						// weights back to weight scale, and adding 8192 rounds it to nearest.
						int weight = yweight * weights[sxc] + 8192 >> logCollection;
						rgb[0] += variableCount[inputoffset + 0] * weight;
						rgb[1] += variableCount[inputoffset + 1] * weight;
						rgb[2] += variableCount[inputoffset + 2] * weight;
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

				rgb[0] /= npoints;
				rgb[1] /= npoints;
				rgb[2] /= npoints;


				if (rgb[0] < 0)
					rgb[0] = 0;
				if (rgb[1] < 0)
					rgb[1] = 0;
				if (rgb[2] < 0)
					rgb[2] = 0;

				if (rgb[0] > 255)
					rgb[0] = 255;
				if (rgb[1] > 255)
					rgb[1] = 255;
				if (rgb[2] > 255)
					rgb[2] = 255;

				// Alpha is 255 scaled by userDataAvailable: a value of 255 gives (65025 + 255) >>
				// 8 = 255, and 128 gives 128.
				nodeDisposed[rootVariable] = ((((255 * userDataAvailable + 255) >> 8) << 24)) | (rgb[0] << 16) | (rgb[1] << 8) | rgb[2];

				rootVariable++;
				// The object returned by Builder.EnableNetwork replaces lineList for the next
				// output pixel.
				lineList = Builder.EnableNetwork(lineList);
				childGenerator--;

			} while (childGenerator > 0);
		}
	}
}

/*
 * Resamples a one-bit-per-pixel image into opaque gray 32-bit pixels. ViewDeployment walks the
 * output span and asks lineList for each pixel's source position in 1/256 units. It unpacks the
 * covered block of bits into the 65536-byte scratch buffer with UpdateVector, then sums the 0 or
 * 255 samples under the weights from generator.ReplaceStub. The constructor fixes the bit layout:
 * eight samples per byte, a one-bit mask and rows padded to whole bytes.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class AspectService : BuilderStream
	{
		private int nodeDisposed;
		private int rootVariable;

		private int lockEnabled;
		private byte[] nextLog;

		internal AspectService(PdfVisualImage nodeDisposed, Builder rootVariable, DatabaseFactory lockEnabled,
			byte[] nextLog, byte childGenerator)
			: base(nodeDisposed, rootVariable, lockEnabled, nextLog, childGenerator)
		{
			propStoreDisposed = 1;

			this.rootVariable = 8;
			this.nodeDisposed = 1;
			// Bytes per packed row, rounded up: a width of 10 gives (10 + 7) / 8 = 2.
			this.lockEnabled = (captionCache + 7) / 8;
			this.nextLog = new byte[65536];
		}
		internal override int SplitPartition(int nodeDisposed, int rootVariable)
		{
			return 0;
		}
		/// <summary>
		/// Unpacks a block of nextLog rows and lockEnabled columns, starting at column nodeDisposed
		/// and row rootVariable, into childGenerator with one byte per sample and lockEnabled bytes
		/// per row. Rows outside the image clamp to the first or last row. Columns left of zero
		/// repeat the first sample, and columns past the end repeat the last value read.
		/// </summary>
		internal override void UpdateVector(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator)
		{
			int sampleRow;
			int sampleCol;
			int bitIndex;
			int maskIndex;
			byte alpha = 0;

			for (int i = 0; i < nextLog; i++)
			{
				sampleRow = rootVariable + i;

				if (sampleRow < 0)
					sampleRow = 0;
				else if (sampleRow >= firstFont)
					sampleRow = firstFont - 1;

				var rowIndex = sampleRow * this.lockEnabled;

				int j = 0;
				sampleCol = nodeDisposed + j;
				if (sampleCol < 0)
				{
					sampleCol = 0;
					maskIndex = rowIndex;
					bitIndex = 7;
					alpha = (byte)(variableCount[maskIndex] >> bitIndex);
					childGenerator[i * lockEnabled + j] = alpha;
					j++;

					for (; (nodeDisposed + j) < 0; j++)
					{
						childGenerator[i * lockEnabled + j] = alpha;
					}
				}

				int end = Math.Min(lockEnabled, captionCache - nodeDisposed - j);

				for (; j < end; j++)
				{
					sampleCol = nodeDisposed + j;
					// Bits are read most significant first: column 10 is in byte 1 of the row, at
					// bit 7 - 2 = 5.
					maskIndex = sampleRow * this.lockEnabled + sampleCol / this.rootVariable;
					bitIndex = sampleCol % this.rootVariable;
					bitIndex = 7 - bitIndex;
					alpha = (byte)((variableCount[maskIndex] >> bitIndex) & this.nodeDisposed);
					childGenerator[i * lockEnabled + j] = alpha;
				}

				for (; j < lockEnabled; j++)
				{
					childGenerator[i * lockEnabled + j] = alpha;
				}

			}
		}
		internal override void ViewDeployment(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
		{
			lineList.HideTreeNode(lockEnabled + filterPosition, nextLog + colorInitialized, childGenerator);


			int gray = 0, sample = 0;
			uint matrixDisposed = generator.ConnectComponent;
			// shift is the filter footprint in the same 1/256 units as the sample steps, and the
			// loops stop once a step position reaches it.
			int shift = (int)matrixDisposed << 8;
			int shiftx = ((int)matrixDisposed * rootContainer) >> 1;
			int shifty = ((int)matrixDisposed * messageLength) >> 1;
			short[] weights = generator.ReplaceStub;

			do
			{
				lineList.HideGroup(ref lockEnabled, ref nextLog);
				// Both coordinates are in 1/256 pixel; the start moves back by half of
				// matrixDisposed times rootContainer or messageLength before it is split into
				// whole pixel and fraction.
				lockEnabled += colorID - shiftx;
				nextLog += previousGenerator - shifty;

				const int highresshift = 14;
				gray = 1 << (highresshift - 1);

				int jstartsample, istartsample;

				istartsample = nextLog >> 8;
				// Example: nextLog = 896 gives row 3 and fraction 128; with syncObjectEnabled =
				// 256 the first weight index is (127 * 256) >> 8 = 127.
				jstartsample = ((255 - (nextLog & 255)) * syncObjectEnabled) >> 8;


				int npoints = 0;
				int pointx = lockEnabled >> 8;
				int sxc = ((255 - (lockEnabled & 255)) * cancelCollection) >> 8;
				int sxstart = sxc;
				int startx = pointx;
				int starty = istartsample;

				int asampleheight, asamplewidth;
				// Rounded-up count of steps inside the footprint: with shift 512, sxstart 127 and
				// cancelCollection 256 this is (512 - 127 + 255) / 256 = 2, which matches the two
				// passes the inner loop makes.
				asamplewidth = ((shift - sxstart + cancelCollection) - 1) / cancelCollection;
				asampleheight = ((shift - jstartsample + syncObjectEnabled) - 1) / syncObjectEnabled;


				// Image rows are flipped here, so the block is unpacked starting at firstFont -
				// starty - asampleheight.
				this.UpdateVector(startx, firstFont - starty - asampleheight, asamplewidth, asampleheight, this.nextLog);

				int masky = 0;
				do
				{
					int yweight = weights[jstartsample];
					sxc = sxstart;

					int maskx = 0;
					do
					{
						sample = 255 * this.nextLog[asamplewidth * masky + maskx];
						// 8192 is half of 1 << 14, so with a shift of 14 the weight product is
						// rounded to nearest.
						int weight = yweight * weights[sxc] + 8192 >> logCollection;
						gray += sample * weight;
						npoints += weight;
						sxc += cancelCollection;
						if (sxc >= shift)
						{
							break;
						}
						maskx++;

					} while (true);
					jstartsample += syncObjectEnabled;

					if (jstartsample >= shift)
					{
						break;
					}
					masky++;
				} while (true);

				// The clamped average is written with alpha 0xff and the same value in red, green
				// and blue.
				gray /= npoints;

				if (gray < 0)
					gray = 0;
				else if (gray > 255)
					gray = 255;

				nodeDisposed[rootVariable] = unchecked((int)0xff000000) | (gray << 16) | (gray << 8) | gray;

				rootVariable++;
				lineList = Builder.EnableNetwork(lineList);
				childGenerator--;

			} while (childGenerator > 0);
		}
	}
}

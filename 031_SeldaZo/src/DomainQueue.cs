/*
 * Resamples palette-indexed images with a separable filter kernel when the source is shrunk.
 * ProjectDesigner.OpenMenu must set the scale steps first. For each pixel the loops visit every
 * source cell under the kernel, get its palette index from the overridable RebuildPartition,
 * weight the palette's four bytes by kernel values from wrapperSet, and divide by the total
 * weight.
 */
using System;
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class DomainQueue : ProjectDesigner
	{
		protected byte[] userDataInitialized;
		protected int valuesAvailable;
		protected int colorHandle;

		protected byte[] outputToken;

		/// <summary>
		/// The product of two kernel values is shifted right by this; the 8192 added first is half
		/// of 1 &lt;&lt; 14.
		/// </summary>
		protected int timerDisposed = 14;

		internal DomainQueue(PdfVisualImage image, ActivatorList interpolator, TemplateDesigner filter, byte[] palette, byte alpha) : base(image, interpolator, filter, alpha)
		{
			this.lineSet = 1;
			this.outputToken = palette;
			this.valuesAvailable = image.Width;
			this.colorHandle = image.Height;
			// Indices come from the first strip only, one byte per pixel in this layout.
			this.userDataInitialized = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int RebuildPartition(int x, int y)
		{
			return 0;
		}

		internal virtual void UncheckAddin(int x, int y, int width, int height, byte[] data)
		{
		}

		internal override void DeployTreeNode(int[] pixels, int offset, int x, int y, int length)
		{
			this.windowHeader.TestAssembly(x + nodePosition, y + nodeList, length);

			int[] rgba = new int[4];
			int counter = 0;

			UInt32 ord = wrapperSet.JoinReference;
			// r0x is the end of the kernel in 1/256 steps. r0y and r0t move the start back by half
			// the number of taps, which is ord times the scale, so the kernel is centred on the
			// sample.
			int r0x = (int)ord << 8;
			int r0y = ((int)(ord * this.variableInstance) >> 1);
			int r0t = ((int)(ord * this.queryInstance) >> 1);
			short[] repulsion = wrapperSet.OpenAddin;

			do
			{
				int px = 0;
				int py = 0;
				this.windowHeader.ProcessBuilder(ref px, ref py);
				px += (this.lockCount - r0y);
				py += (this.previousWrapper - r0t);
				rgba[0] = rgba[1] = rgba[2] = rgba[3] = 8192;

				int subY = py >> 8;
				// First kernel index for the partly covered first row; each later source row adds
				// optionsCount until it passes r0x. With yScale 2 and a zero fraction, 255 * 128
				// >> 8 gives 127.
				int sumY = (((255 - (py & 255)) * this.optionsCount) >> 8);
				int sum = 0;

				int subX = px >> 8;
				int sumX = (((255 - (px & 255)) * namesCache) >> 8);
				int sumXst = sumX;

				counter = RebuildPartition(subX, this.colorHandle - subY - 1);
				int cellX = subX;
				int cellY = subY;
				do
				{
					int sumYs = repulsion[sumY];
					sumX = sumXst;
					do
					{
						int alp = (sumYs * repulsion[sumX] + 8192) >> this.timerDisposed;
						rgba[0] += this.outputToken[counter * 4] * alp;
						rgba[1] += this.outputToken[counter * 4 + 1] * alp;
						rgba[2] += this.outputToken[counter * 4 + 2] * alp;
						rgba[3] += this.outputToken[counter * 4 + 3] * alp;
						sum += alp;

						sumX += namesCache;
						if (sumX >= r0x)
							break;

						cellX++;
						counter = RebuildPartition(cellX, this.colorHandle - cellY - 1);
					} while (true);

					sumY += optionsCount;
					if (sumY >= r0x)
						break;

					cellX = subX;
					cellY++;
					counter = RebuildPartition(cellX, this.colorHandle - cellY - 1);
				} while (true);
				// Dividing by the summed weights keeps a flat colour unchanged however many taps
				// fall under the kernel.
				rgba[0] /= sum;
				rgba[1] /= sum;
				rgba[2] /= sum;
				rgba[3] /= sum;

				if (rgba[0] < 0)
					rgba[0] = 0;

				if (rgba[1] < 0)
					rgba[1] = 0;

				if (rgba[2] < 0)
					rgba[2] = 0;

				if (rgba[3] < 0)
				{
					rgba[3] = 0;
				}
				else
				{
					if (rgba[3] > 255)
						rgba[3] = 255;
					// Alpha is clamped to 255, then scaled by syncObjectCount with the same +255,
					// >> 8 rounding as the soft-mask path.
					rgba[3] = (rgba[3] * syncObjectCount + 255) >> 8;
				}

				if (rgba[0] > 255)
					rgba[0] = 255;

				if (rgba[1] > 255)
					rgba[1] = 255;

				if (rgba[2] > 255)
					rgba[2] = 255;

				pixels[offset] = ((rgba[3] << 24) | (rgba[0] << 16) | (rgba[1] << 8) | rgba[2]);
				offset++;

				this.windowHeader = ActivatorList.RegisterQueue(this.windowHeader);
			} while (--length > 0);
		}
	}
}

/*
 * Samples a palette-indexed image into packed ARGB pixels, weighting nearby source pixels with the
 * distance table of containerID. The constructor caches the width, the height, the first data
 * strip and the palette. Subclasses override IncreaseOutline to turn source coordinates into a
 * palette index; the base version returns 0. DisconnectStore walks nodePosition across count
 * output pixels, summing the weighted palette colors over a footprint sized by the steps
 * PrintPlugin computed. It then normalizes the sums, clamps them and packs each pixel.
 */
#region GroupTable

using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 1, 2, and 4 bits per component.
	/// </summary>
	internal class GroupTable : CommandOptions
	{
		protected byte[] syncObjectHeader;
		/// <summary>
		/// Shift applied after multiplying two distance-table entries; the 8192 added before the
		/// shift is half of 1 &lt;&lt; 14, so the result is rounded.
		/// </summary>
		protected int lockEnabled = 14;
		protected int versionMap;
		protected int nextNames;
		protected byte[] lockAvailable;

		#region GroupTable(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte[] palette, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 1, 2, or 4 bits per component.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="container">Container</param>
		/// <param name="palette">Palette</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal GroupTable(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte[] palette, byte interpolationMode)
			: base(bitmap, matrix, container, interpolationMode)
		{
			this.messageLength = 1;
			this.lockAvailable = palette;
			this.versionMap = bitmap.Width;
			this.nextNames = bitmap.Height;
			this.syncObjectHeader = (bitmap.ImageStream as PdfImageStream).Strips[0];
		}

		#endregion

		#region IncreaseOutline(int x, int y)

		internal virtual int IncreaseOutline(int x, int y)
		{
			return 0;
		}

		#endregion

		#region PublishBitmap(int startX, int startY, int width, int height, byte[] colorMap)

		internal virtual void PublishBitmap(int startX, int startY, int width, int height, byte[] colorMap)
		{
		}

		#endregion

		#region DisconnectStore(int[] buffer, int offset, int x, int y, int count)

		internal override void DisconnectStore(int[] buffer, int offset, int x, int y, int count)
		{
			this.nodePosition.TestVector(x + this.cancelDisposed, y + this.valuesPosition, count);
			int[] rgba = new int[4];
			uint shift = this.containerID.RebuildForm;
			// nr is the footprint limit in 1/256 units. f2x and f2y are half the footprint scaled
			// by the x and y steps, and subtracting them centers the footprint on the sample
			// point.
			int nr = (int)shift << 8;
			int f2x = ((int)shift * this.syncObjectAvailable) >> 1;
			int f2y = ((int)shift * this.outputToken) >> 1;
			short[] distanceMap = this.containerID.DisposePage;

			do
			{
				this.nodePosition.TestOutline(ref x, ref y);
				x += this.activePropStore - f2x;
				y += this.valuesInstance - f2y;

				rgba[0] = rgba[1] = rgba[2] = rgba[3] = 8192;

				int gY = y >> 8;
				// distY starts at the complement of the fractional y, scaled by the 1/y step. For
				// example, y & 255 = 64 with captionSet 256 gives (191 * 256) >> 8 = 191.
				int distY = (255 - (y & 255)) * this.captionSet >> 8;
				int distXStart = (255 - (x & 255)) * this.firstLine >> 8;
				int totalSum = 0;
				int oldgX = x >> 8;
				int gX = oldgX;
				int index;
				int currgY = gY;
				// Row numbers are flipped with nextNames - gY - 1, so data row 0 is the bottom of
				// the image.
				index = this.IncreaseOutline(gX, this.nextNames - gY - 1);
				int distX;
				while (true)
				{
					int precal = distanceMap[distY];
					distX = distXStart;
					while (true)
					{
						int distsum = (precal * distanceMap[distX] + 8192) >> this.lockEnabled;

						// An index outside the palette still adds its weight to totalSum but no
						// color, which pulls the pixel toward zero.
						if (index >= 0 && index * 4 + 3 < this.lockAvailable.Length)
						{
							rgba[0] += this.lockAvailable[index * 4] * distsum;
							rgba[1] += this.lockAvailable[index * 4 + 1] * distsum;
							rgba[2] += this.lockAvailable[index * 4 + 2] * distsum;
							rgba[3] += this.lockAvailable[index * 4 + 3] * distsum;
						}

						totalSum += distsum;
						// Columns advance by firstLine until nr is reached. For example, with nr =
						// 512, a start of 191 and a step of 256, the columns are taken at 191 and
						// 447, and 703 ends the row.
						distX += this.firstLine;
						if (distX >= nr)
							break;

						++gX;
						index = this.IncreaseOutline(gX, this.nextNames - currgY - 1);
					}

					distY += this.captionSet;
					if (distY >= nr)
						break;

					gX = oldgX;
					++currgY;
					index = this.IncreaseOutline(gX, this.nextNames - currgY - 1);
				}

				rgba[0] /= totalSum;
				rgba[1] /= totalSum;
				rgba[2] /= totalSum;
				rgba[3] /= totalSum;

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

				// Alpha is scaled by handlerEnabled out of 256. For example, 255 with
				// handlerEnabled 128 gives (32640 + 255) >> 8 = 128.
				rgba[3] = ((rgba[3] * this.handlerEnabled) + 255) >> 8;

				if (rgba[0] > 255)
					rgba[0] = 255;
				if (rgba[1] > 255)
					rgba[1] = 255;
				if (rgba[2] > 255)
					rgba[2] = 255;

				// Palette entries are stored as R, G, B, A, and are packed here with alpha in the
				// top byte.
				buffer[offset] = (rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				offset++;
				this.nodePosition = DomainTree.SelectAspect(this.nodePosition);
			}
			while (--count > 0);
		}

		#endregion
	}
}
#endregion

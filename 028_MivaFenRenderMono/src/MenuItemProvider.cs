/*
 * Produces gray pixels from a 1-bit-per-pixel image by filtering. ToggleCommand unpacks a block of
 * bits into one byte per pixel, clamping rows and repeating edge values. For each output pixel,
 * EnableToolbox asks it for the block that the weight table covers and sums weighted samples into
 * one opaque gray value.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class MenuItemProvider : TreeNodeList
	{
		private int bitMask;
		private int bitsPerByte;
		private int bytesPerLine;
		/// <summary>
		/// Scratch block for ToggleCommand; countX * countY must not exceed 65536.
		/// </summary>
		private byte[] srcLines;

		internal MenuItemProvider(PdfVisualImage item, ConfigInvoker lineData, ServerFactory coverData, byte[] bgColor, byte axisCount) :
			base(item, lineData, coverData, bgColor, axisCount)
		{
			idAvailable = 1;
			this.bitsPerByte = 8;
			this.bitMask = 1;
			// Rows are packed 8 pixels per byte, rounded up, so 10 pixels take 2 bytes.
			this.bytesPerLine = (this.lineCache + 7) / 8;
			this.srcLines = new byte[256 * 256];
		}

		internal override int ResolvePlugin(int y, int x)
		{
			return 0;
		}

		/// <summary>
		/// Bits are read most significant first. Rows outside the image use the nearest row;
		/// columns left of 0 repeat pixel 0, and columns past the image repeat the last value read.
		/// With sx = -2, width 5 and 2 pixels per row, columns 0–1 get pixel 0, columns 2–3 get
		/// pixels 0 and 1, and column 4 repeats pixel 1.
		/// </summary>
		internal override void ToggleCommand(int sx, int sy, int width, int height, byte[] destination)
		{
			int x;
			int y;
			int byteIndex;
			int bitIndex;
			int shift;

			byte value = 0;

			for (int row = 0; row < height; row++)
			{
				y = sy + row;
				if (y < 0)
				{
					y = 0;
				}
				else if (y >= this.queryEnabled)
				{
					y = this.queryEnabled - 1;
				}

				int lineOffset = y * this.bytesPerLine;

				int col = 0;
				x = sx + col;
				if (x < 0)
				{
					value = (byte)(this.querySet[lineOffset] >> 7);
					destination[(row * width) + col] = value;
					col++;
					while (sx + col < 0)
					{
						destination[(row * width) + col] = value;
						col++;
					}
				}

				for (int end = Math.Min(width, this.lineCache - sx); col < end; col++)
				{
					x = sx + col;
					byteIndex = lineOffset + (x / this.bitsPerByte);
					bitIndex = x % this.bitsPerByte;
					shift = 7 - bitIndex;
					value = (byte)((this.querySet[byteIndex] >> shift) & this.bitMask);
					destination[(row * width) + col] = value;
				}

				while (col < width)
				{
					destination[(row * width) + col] = value;
					col++;
				}
			}
		}

		internal override void EnableToolbox(int[] sourceBuffer, int index, int x, int y, int count)
		{

			this.keywordsHandle.SplitOutline(x + this.reasonHandle, y + this.dataSet, count);

			int alpha = 0;
			int sample = 0;

			// Filter diameter in pixels; filterScale is its end in weight-table units.
			uint diameter = this.fontHeader.NavigatePlugin;
			int filterScale = (int)diameter << 8;
			int radiusX = ((int)diameter * this.rootReason) >> 1;
			int radiusY = ((int)diameter * this.pathCount) >> 1;

			short[] weights = this.fontHeader.RebuildView;

			do
			{
				this.keywordsHandle.NavigatePlugin(ref x, ref y);


				// Offsets the position by containerAvailable and back by the filter radius, to the
				// filter's top-left corner.
				x += containerAvailable - radiusX;
				y += session - radiusY;

				alpha = 8192;
				int lineY = y >> 8;
				// Start index in the weight table comes from the fraction; it then advances by
				// activeCategory per row until it reaches filterScale.
				int weightIndexY = ((255 - (y & 255)) * this.activeCategory) >> 8;
				int totalWeight = 0;
				int lineX = x >> 8;
				int weightIndexX = ((255 - (x & 255)) * this.reasonEnabled) >> 8;
				int weightIndexXStart = weightIndexX;

				// Tap count is the ceiling of the remaining table length over the stride, which
				// matches where the loops below stop.
				int countX = (filterScale - weightIndexX + this.reasonEnabled - 1) / this.reasonEnabled;
				int countY = (filterScale - weightIndexY + this.activeCategory - 1) / this.activeCategory;

				// Rows are counted from the bottom, so the block starts at queryEnabled - lineY -
				// countY.
				ToggleCommand(lineX, this.queryEnabled - lineY - countY, countX, countY, this.srcLines);

				int row = 0;
				while (true)
				{
					int weightY = weights[weightIndexY];
					weightIndexX = weightIndexXStart;
					int col = 0;
					while (true)
					{
						// Each bit becomes a sample of 0 or 255.
						sample = 255 * this.srcLines[(row * countX) + col];
						int weight = (weightY * weights[weightIndexX] + 8192) >> this.versionPosition;
						alpha += sample * weight;
						totalWeight += weight;
						weightIndexX += this.reasonEnabled;
						if (weightIndexX >= filterScale)
						{
							break;
						}
						col++;
					}

					weightIndexY += this.activeCategory;
					if (weightIndexY >= filterScale)
					{
						break;
					}
					row++;
				}

				// Dividing by the weight total normalises the sum, which is then clamped to
				// 0..255.
				alpha /= totalWeight;


				if (alpha < 0)
				{
					alpha = 0;
				}
				else if (alpha > 255)
				{
					alpha = 255;
				}

				// Opaque pixel with the gray value in the three low bytes, so 128 gives
				// 0xFF808080.
				sourceBuffer[index] = ((unchecked((int)0xFF000000)) +
					((alpha) << 16) + ((alpha) << 8) + (alpha));



				index++;

				this.keywordsHandle = ConfigInvoker.TestServer(this.keywordsHandle);

				count--;
			} while (count > 0);
		}
	}
}

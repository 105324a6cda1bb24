/*
 * Resamples palette images with a separable filter kernel taken from a SelectionType, so one
 * output pixel can cover several source pixels. Each mapped position is moved back by half the
 * kernel footprint. The loops then walk source pixels right and down, pairing each one with a row
 * weight and a column weight from the shared table. Palette entries are accumulated, divided by
 * the total weight and clamped. Index lookup and edge clamping are left to ResolveAspect in
 * subclasses.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ContextManager : TreeNodeProvider
	{
		protected byte[] variableCollection;
		protected int childWrapper;
		protected int urlInstance;
		protected byte[] activeColor;
		/// <summary>
		/// Shift applied to the product of two table weights; 0x2000 is half of 1 &lt;&lt; 14 and
		/// rounds the result.
		/// </summary>
		protected int firstLine = 14;

		internal ContextManager(PdfVisualImage image, MenuTree mapper, SelectionType filter, byte[] palette, byte opacity)
			: base(image, mapper, filter, opacity)
		{
			this.sessionMap = 1;

			this.activeColor = palette;

			this.childWrapper = image.Width;
			this.urlInstance = image.Height;
			this.variableCollection = (image.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// resolves the color table index from the image.
		/// </summary>
		/// <param name="x">logical x</param>
		/// <param name="y">logical y</param>
		/// <returns>color table index</returns>
		internal virtual int ResolveAspect(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// The base version fills nothing; a subclass copies a block of indexes into buffer.
		/// </summary>
		internal virtual void CloseDockingPane(int x, int y, int width, int height, byte[] buffer)
		{
		}

		internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			// AllocateMethod must have run first, because nodePosition and nodeAvailable, the
			// table steps used below, are zero until it sets them.
			this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

			int[] color = new int[4];
			int index = 0;

			// support is the kernel reach in source pixels, and limit is the same value in 1/256
			// units. Each offset is half the footprint: with support 2 and optionsLength 512,
			// xOffset is 512, which is two source pixels.
			uint support = this.lastCaption.UncheckNode;
			int limit = (int)(support << 8);
			int xOffset = (int)((support * this.optionsLength) / 2U);
			int yOffset = (int)((support * this.outputList) / 2U);
			short[] weights = this.lastCaption.DeleteNode;

			do
			{
				// x and y are overwritten here with the mapped source position.
				this.containerLength.UncheckNode(ref x, ref y);

				x += this.lineCache - xOffset;
				y += this.idCollection - yOffset;
				color[0] = color[1] = color[2] = color[3] = 0x2000;
				int sourceY = y >> 8;
				int weightY = ((0xff - (y & 0xff)) * this.nodeAvailable) >> 8;
				int weightSum = 0;
				int sourceX = x >> 8;
				// The start index into the weight table comes from the fractional part and
				// advances by nodePosition per source column until it reaches limit. With support
				// 2, nodePosition 128 and fraction 0, the indexes are 127, 255, 383 and 511, so
				// four columns are used.
				int weightX = ((0xff - (x & 0xff)) * this.nodePosition) >> 8;
				int startWeightX = weightX;
				index = this.ResolveAspect(sourceX, this.urlInstance - sourceY - 1);
				int currentX = sourceX;
				int currentY = sourceY;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						int weight = (rowWeight * weights[weightX] + 0x2000) >> this.firstLine;
						color[0] += this.activeColor[index * 4 + 0] * weight;
						color[1] += this.activeColor[index * 4 + 1] * weight;
						color[2] += this.activeColor[index * 4 + 2] * weight;
						color[3] += this.activeColor[index * 4 + 3] * weight;
						weightSum += weight;
						weightX += this.nodePosition;
						if (weightX >= limit)
							break;
						currentX++;
						index = this.ResolveAspect(currentX, this.urlInstance - currentY - 1);
					}
					weightY += this.nodeAvailable;
					if (weightY >= limit)
						break;
					currentX = sourceX;
					currentY++;
					index = this.ResolveAspect(currentX, this.urlInstance - currentY - 1);
				}
				// Weights are signed shorts, so sums can fall outside 0..255. The channels are
				// clamped below, and alpha is scaled by opacity with +255 rounding.
				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;

				if (color[0] < 0)
					color[0] = 0;

				if (color[1] < 0)
					color[1] = 0;

				if (color[2] < 0)
					color[2] = 0;

				if (color[3] < 0)
					color[3] = 0;

				if (color[3] > 0xff)
					color[3] = 0xff;

				color[3] = ((color[3] * this.parentFilter) + 0xff) >> 8;

				if (color[0] > 0xff)
					color[0] = 0xff;

				if (color[1] > 0xff)
					color[1] = 0xff;

				if (color[2] > 0xff)
					color[2] = 0xff;

				pixels[offset] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

				offset++;
				this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
				count--;
			} while (count > 0);
		}
	}
}

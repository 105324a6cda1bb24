/*
 * Bilinear resampling for palette images. The four neighbours of each mapped source position are
 * turned into palette indexes by ResolveAspect, and their four-byte palette entries are blended by
 * fractional weights. Subclasses supply ResolveAspect for their own index packing. The base
 * version returns 0, so every neighbour reads palette entry 0. Alpha from the palette is scaled by
 * opacity on output.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// This is the actual resampling operation.
	/// </summary>
	internal class ContextContext : LineTree
	{
		/// <summary>
		/// Four bytes per entry, indexed as 4 * index + channel. It must be long enough for every
		/// index the image can hold.
		/// </summary>
		private byte[] palette;

		internal ContextContext(PdfVisualImage image, MenuTree mapper, byte[] palette, byte opacity)
			: base(image, mapper, opacity)
		{
			this.sessionMap = 1;

			this.palette = palette;
		}

		/// <summary>
		/// Receives a clamped column and an already flipped row, and returns a palette index.
		/// </summary>
		internal virtual int ResolveAspect(int x, int y)
		{
			return 0;
		}

		internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			// Half a pixel is added before the mapper is given the span start. count must be at
			// least one for the do-while.
			this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

			int width = this.nextGenerator.Width;
			int height = this.nextGenerator.Height;
			int[] color = new int[4];
			do
			{
				int index;
				int posX = 0, posY = 0;
				this.containerLength.UncheckNode(ref posX, ref posY);

				// We take work in fractional parts of a pixel here...
				posX -= this.lineCache;
				posY -= this.idCollection;
				int baseX = (posX >> 8); // devide by 256 pixels...
				int baseY = (posY >> 8); // devide by 256 pixels...

				color[0] = color[1] = color[2] = color[3] = 0x8000; // rounding is the half...
				posX &= 0xff; // fractional part...
				posY &= 0xff; // fractional part...
				int iX, iY, currentFactor;

				// First pixel...
				iX = baseX;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				// Invert image rows because the internal image is stored inverted ...
				iY = baseY;
				if (iY < 0)
					iY = 0;

				if (iY >= height)
					iY = height - 1;

				// The row is flipped here, so ResolveAspect implementations read rows in storage
				// order.
				index = this.ResolveAspect(iX, (this.nextGenerator.Height - iY - 1));
				// The four factors sum to 0x10000, which the >> 16 on output removes.
				currentFactor = (0x100 - posX) * (0x100 - posY);
				color[0] += currentFactor * this.palette[4 * index + 0];
				color[1] += currentFactor * this.palette[4 * index + 1];
				color[2] += currentFactor * this.palette[4 * index + 2];
				color[3] += currentFactor * this.palette[4 * index + 3];

				// Second pixel...
				iX = baseX + 1;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				index = this.ResolveAspect(iX, (this.nextGenerator.Height - iY - 1));
				currentFactor = posX * (0x100 - posY);
				color[0] += currentFactor * this.palette[4 * index + 0];
				color[1] += currentFactor * this.palette[4 * index + 1];
				color[2] += currentFactor * this.palette[4 * index + 2];
				color[3] += currentFactor * this.palette[4 * index + 3];

				// Third pixel...
				iX = baseX;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				// Invert image rows because the internal image is stored inverted ...
				iY = baseY + 1;
				if (iY < 0)
					iY = 0;

				if (iY >= height)
					iY = height - 1;

				if (iY >= height)
					iY = height - 1;

				index = this.ResolveAspect(iX, (this.nextGenerator.Height - iY - 1));
				currentFactor = (0x100 - posX) * posY;
				color[0] += currentFactor * this.palette[4 * index + 0];
				color[1] += currentFactor * this.palette[4 * index + 1];
				color[2] += currentFactor * this.palette[4 * index + 2];
				color[3] += currentFactor * this.palette[4 * index + 3];

				// Fourth pixel...
				iX = baseX + 1;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				index = this.ResolveAspect(iX, (this.nextGenerator.Height - iY - 1));
				currentFactor = posX * posY;
				color[0] += currentFactor * this.palette[4 * index + 0];
				color[1] += currentFactor * this.palette[4 * index + 1];
				color[2] += currentFactor * this.palette[4 * index + 2];
				color[3] += currentFactor * this.palette[4 * index + 3];

				// Alpha is (255 + a * opacity) >> 8: a = 255 gives 255 at opacity 255 and 0 at
				// opacity 0.
				pixels[offset] = (((0xff + (color[3] >> 16) * this.parentFilter) >> 8) << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);

				offset++;
				this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
				count--;
			} while (count > 0);
		}
	}
}

/*
 * Holds the pixels rendered for one tile and turns them, on first request, into a WPF
 * WriteableBitmap shown through an Image. A renderer fills Pixels with one int per pixel over the
 * tile's pixel rectangle. Bitmap then copies them into a Bgra32 bitmap, dropping a one-pixel frame
 * unless the tile is marked withoutBorder, and lets go of the raw array. Release detaches the
 * bitmap and image and clears the tile's layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
	internal class TileBitmap
	{
		private WriteableBitmap bitmap;

		private Image image;

		internal TileInfo tile;

		private int[] pixels;

		internal double zoom;

		internal TileBitmap(TileInfo tile)
		{
			this.tile = tile;
		}

		internal WriteableBitmap Bitmap
		{
			get
			{
				if (this.bitmap == null)
				{
					int fullWidth = this.tile.pixelRight - this.tile.pixelLeft;
					int width = fullWidth;
					int height = this.tile.pixelBottom - this.tile.pixelTop;
					if (!this.tile.withoutBorder)
					{
						width -= 2;
						height -= 2;
					}
					int[] pixelData = this.pixels;
					if (!this.tile.withoutBorder)
					{
						pixelData = new int[width * height];
						// Copies each inner row and skips the first row and column: output row i
						// starts at source byte ((i + 1) * fullWidth + 1) * 4. A 514 by 514 tile
						// yields 512 by 512.
						for (int i = 0; i < height; i++)
						{
							Buffer.BlockCopy(this.pixels, ((i + 1) * fullWidth + 1) * 4, pixelData, i * width * 4, width * 4);
						}
					}
					this.bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
					this.bitmap.WritePixels(new Int32Rect(0, 0, width, height), pixelData, width * 4, 0);
					// Pixels reads null after this, so Bitmap must first be read only once
					// rendering has filled the pixels.
					this.pixels = null;
				}
				return this.bitmap;
			}
		}

		internal Image TileImage
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		internal void Refresh(object[] args)
		{
		}

		internal void Release()
		{
			if (this.bitmap != null)
			{
				this.bitmap = null;
			}
			if (this.image != null)
			{
				this.image.Source = null;
				this.image = null;
				this.tile.Layout = null;
			}
		}

		internal int[] Pixels
		{
			get
			{
				return this.pixels;
			}
			set
			{
				this.pixels = value;
			}
		}
	}
}

/*
 * Holds one tile's rendered pixels as an int array and turns them into a CoreGraphics image on
 * first request. The renderer writes into OpenVector, and DisconnectForm picks the byte layout.
 * The UpdateSymbol getter then builds and caches the CGImage, after which the int array is
 * dropped. BuildPlugin disposes the image when a cache evicts or replaces the tile.
 */
using CoreGraphics;
using CoreImage;
using ObjCRuntime;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Contains bitmap data.
	/// </summary>
	internal class SolutionSettings
	{
		bool _isTransparent;
		CGImage _tileImage;

		internal DomainResolver tileRenderArea;
		private int[] _bitmapData;

		/// <summary>
		/// Display scale the tile was rendered for; the caches compare it with the current scale to
		/// decide between reuse and eviction.
		/// </summary>
		internal double LastAccessTime;

		/// <summary>
		/// Creates new instance of RasterTile*.
		/// </summary>
		internal SolutionSettings(DomainResolver tileRenderArea)
		{
			this.tileRenderArea = tileRenderArea;
		}

		/// <summary>
		/// Returns image instance.
		/// </summary>
		internal CGImage UpdateSymbol 
		{
			get
			{
				if (this._tileImage == null)
				{
					var renderedWidth = this.tileRenderArea.renderWidth - this.tileRenderArea.renderLeft;
					var renderedHeight = this.tileRenderArea.renderHeight - this.tileRenderArea.renderTop;
					var width = renderedWidth;
					var height = renderedHeight;
					if (!this.tileRenderArea.transparentTile)
					{
						// rendered bitmap has one pixel border
						width = renderedWidth - 2;
						height = renderedHeight - 2;
					}

					var bitsPerComponent = 8;
					var bitsPerPixel = bitsPerComponent * 4; // RGB + Alpha
					var bytesPerRow = width * 4;
					var capacity = height * bytesPerRow;
					var rawData = new byte[capacity];

					// Both layouts put the pixel's high byte in the alpha slot: Last expects alpha
					// in byte 3, where StorePixel writes it in transparent mode, and First expects
					// it in byte 0, where it goes otherwise.
					var alphaInfo = this._isTransparent ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (this.tileRenderArea.transparentTile)
					{
						for (var row = 0; row < height; row++)
						{
							for (var column = 0; column < width; column++)
							{
								// Rows are written bottom-up, so source row 0 becomes the last
								// image row.
								var pixelIndex = (height - 1 - row) * width + column;
								this.StorePixel(rawData, pixelIndex * 4, this._bitmapData[row * renderedWidth + column]);
							}
						}
					}
					else
					{
						for (var row = 1; row <= height; row++)
						{
							for (var column = 1; column <= width; column++)
							{
								// Example: a 514 x 514 render gives a 512 x 512 image; source row
								// 1, column 1 (index 515) lands at pixel (512 - 1) * 512 + 0, the
								// first pixel of the last image row.
								var pixelIndex = (height - row) * width + column - 1;
								this.StorePixel(rawData, pixelIndex * 4, this._bitmapData[row * renderedWidth + column]);
							}
						}
					}
				
					var dataProvider = new CGDataProvider(rawData, 0, rawData.Length);
					this._tileImage = new CGImage(width, height, bitsPerComponent,
						bitsPerPixel, bytesPerRow, CGColorSpace.CreateDeviceRGB(), alphaInfo,
												 dataProvider, null, false, CGColorRenderingIntent.Default);
					// The array is released once the image exists, so later reads of OpenVector
					// return null and the image cannot be rebuilt.
					this._bitmapData = null;
				}

				return this._tileImage;
			}
		}

		/// <summary>
		/// Writes one pixel into the image data.
		/// </summary>
		void StorePixel(byte[] rawData, int offset, int pixel)
		{
			if (this._isTransparent)
			{
				rawData[offset + 3] = (byte)(pixel >> 24 & 0xFF);
				rawData[offset + 2] = (byte)(pixel >> 16 & 0xFF);
				rawData[offset + 1] = (byte)(pixel >> 8 & 0xFF);
				rawData[offset] = (byte)(pixel & 0xFF);
			}
			else
			{
				rawData[offset] = (byte)(pixel >> 24 & 0xFF);
				rawData[offset + 1] = (byte)(pixel >> 16 & 0xFF);
				rawData[offset + 2] = (byte)(pixel >> 8 & 0xFF);
				rawData[offset + 3] = (byte)(pixel & 0xFF);
			}
		}

		/// <summary>
		/// Assigns image transparency flag.
		/// </summary>
		internal void DisconnectForm(object[] state)
		{
			// The caller passes the renderer factory here, so tiles drawn through a custom graphic
			// renderer use the transparent byte order.
			this._isTransparent = state[0] != null;
		}

		/// <summary>
		/// Releases image resources.
		/// </summary>
		internal void BuildPlugin()
		{
			// Tiles whose image was never requested have nothing to dispose here.
			if (this._tileImage != null) this._tileImage.Dispose();
		}

		/// <summary>
		/// Returns and sets image data.
		/// </summary>
		internal int[] OpenVector
		{
			get { return this._bitmapData; }
			set { this._bitmapData = value; }
		}
	}
}

/*
 * Holds the pixel buffer that a tile render fills for one block and turns it, on the first read of
 * Image, into a 32-bit device-RGB CGImage, after which the buffer is released. PaneSite creates it
 * with Pixels sized to the block and the render identifier set, and QueueContext renders into
 * Pixels before Image is read.
 */
using System;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class FileManager
	{
		/// <summary>
		/// Set by HandleParameters. It chooses the byte order and the alpha placement written into
		/// the image.
		/// </summary>
		private bool _opaqueImage;
		private CGImage _image;
		internal ViewType blockInfo;
		private Int32[] _pixels;
		internal double renderIdentifier;
		internal FileManager(ViewType info)
		{
			blockInfo = info;
		}

		internal CGImage Image
		{
			get
			{
				if (_image == null)
				{
					
					// blockLineSize is the pixel width and the row stride of _pixels, and
					// blockColumnSize is the row count. Non-thumbnail blocks drop a one-pixel
					// border on every side, so a 514 by 514 buffer yields a 512 by 512 image read
					// from rows and columns 1 to 512.
					int blockLineSize = blockInfo.blockLineSizeLastPixel - blockInfo.blockLineSizeFirstPixel;
					int blockColumnSize = blockInfo.blockColumnSizeLastPixel - blockInfo.blockColumnSizeFirstPixel;
					int blockLineSize2 = blockLineSize;
					int blockColumnSize2 = blockColumnSize;
					if (!blockInfo.isThumbnail)
					{
						blockLineSize2 = blockLineSize - 2;
						blockColumnSize2 = blockColumnSize - 2;
					}
					int value = 0;
					int index2 = 0;
					byte[] imageData = new byte[blockLineSize2 * blockColumnSize2 * 4];
					// Opaque images store each value low byte first with alpha last. Others store
					// it high byte first with alpha first.
					CGImageAlphaInfo bitmapInfo = _opaqueImage ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (blockInfo.isThumbnail)
					{
						for (int line = 0; line < blockColumnSize2; line++)
						{
							for (int column = 0; column < blockLineSize2; column++)
							{
								// Rows are flipped: buffer row 0 lands in the last image row.
								index2 = (blockColumnSize2 - 1 - line) * blockLineSize2 + column;
								value = _pixels[line * blockLineSize + column];
								if (_opaqueImage)
								{
									imageData[index2 * 4 + 3] = (byte) ((value >> 24) & 0xff);
									imageData[index2 * 4 + 2] = (byte) ((value >> 16) & 0xff);
									imageData[index2 * 4 + 1] = (byte) ((value >> 8) & 0xff);
									imageData[index2 * 4] = (byte) (value & 0xff);
								}
								else
								{
									imageData[index2 * 4] = (byte) ((value >> 24) & 0xff);
									imageData[index2 * 4 + 1] = (byte) ((value >> 16) & 0xff);
									imageData[index2 * 4 + 2] = (byte) ((value >> 8) & 0xff);
									imageData[index2 * 4 + 3] = (byte) (value & 0xff);
								}
							}
						}
					}
					else
					{
						for (int line = 1; line <= blockColumnSize2; line++)
						{
							for (int column = 1; column <= blockLineSize2; column++)
							{
								index2 = (blockColumnSize2 - line) * blockLineSize2 + column - 1;
								value = _pixels[line * blockLineSize + column];
								if (_opaqueImage)
								{
									imageData[index2 * 4 + 3] = (byte) ((value >> 24) & 0xff);
									imageData[index2 * 4 + 2] = (byte) ((value >> 16) & 0xff);
									imageData[index2 * 4 + 1] = (byte) ((value >> 8) & 0xff);
									imageData[index2 * 4] = (byte) (value & 0xff);
								}
								else
								{
									imageData[index2 * 4] = (byte) ((value >> 24) & 0xff);
									imageData[index2 * 4 + 1] = (byte) ((value >> 16) & 0xff);
									imageData[index2 * 4 + 2] = (byte) ((value >> 8) & 0xff);
									imageData[index2 * 4 + 3] = (byte) (value & 0xff);
								}
							}
						}
					}

					CGDataProvider dataProvider = new CGDataProvider(imageData, 0, imageData.Length);
					_image = new CGImage(blockLineSize2, blockColumnSize2, 8, 32, blockLineSize2*4, CGColorSpace.CreateDeviceRGB(), bitmapInfo, dataProvider, null, false, CGColorRenderingIntent.Default);
					// The buffer is dropped once the image exists, so Pixels reads null afterwards
					// and the image is built at most once.
					_pixels = null;
				}

				return _image;
			}
		}

		internal void HandleParameters(object[] parameters)
		{
			// Any non-null first element marks the image opaque. PaneSite passes the renderer
			// factory there.
			_opaqueImage = parameters[0] != null;
		}
		internal void DisposeImage()
		{
			if (_image != null)
			{
				_image.Dispose();
			}
		}
		internal Int32[] Pixels
		{
			get { return _pixels; }
			set { _pixels = value; }
		}
	}
}

/*
 * Holds one rendered page: the AssemblyFactory giving its pixel bounds, the index it was rendered
 * at, and the integer bitmap filled by the tile renderer. DisposeMenuItem turns the bitmap into a
 * CGImage on first access, keeps that image, and releases the array. EnablePage disposes the
 * image. ConnectFunction must be called before the first image access, because it picks the byte
 * order.
 */
using AppKit;
using MivaFen;
using MivaFen.Effects;
using MivaFen.Graphics;
using MivaFen.Operators;
using MivaFen.Forms;
using MivaFen.Functions;
using MivaFen.Advanced;
using MivaFen.Advanced.WebCapture;
using MivaFen.Advanced.DigitalSignatures;
using MivaFen.Advanced.OptionalContents;
using MivaFen.Advanced.MarkedContent;
using MivaFen.Advanced.RichMedia;
using MivaFen.Advanced.ActionInitiation;
using MivaFen.Objects;
using MivaFen.Actions;
using MivaFen.Advanced.Navigation;
using MivaFen.Advanced.ViewerPreferences;
using MivaFen.Attachments;
using MivaFen.Contents;
using MivaFen.Contents.PostScript;
using MivaFen.Contents.ColorSpaces;
using MivaFen.Popups;
using MivaFen.Annotations;
using MivaFen.IO;
using MivaFen.Security;
using MivaFen.Fonts;
using MivaFen.Barcodes;
using MivaFen.Barcodes.QR;
using MivaFen.Parsing;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.PageLabels;
using MivaFen.Structure.Tagging;
using ObjCRuntime;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	class TeltanexSerializer
	{
		private bool preMultiplied;
		private CGImage cgImage;
		/// <summary>
		/// The ViewBookmark of this object is the key used by ToolboxInvoker and AddinSettings.
		/// </summary>
		internal AssemblyFactory FindNetwork;
		private int[] pdfBitmap;
		/// <summary>
		/// Index the bitmap was rendered for; both caches compare it to decide whether the image
		/// can be reused.
		/// </summary>
		internal double FindProduct;

		internal TeltanexSerializer(AssemblyFactory phase)
		{
			FindNetwork = phase;
		}

		/// <summary>
		/// Builds the image once. After that pdfBitmap is null, and EnablePage does not clear
		/// cgImage, so later calls return the same object.
		/// </summary>
		internal CGImage DisposeMenuItem
		{
			get
			{
				if (cgImage == null)
				{
					int w = FindNetwork.urlHeader - FindNetwork.cancelLength;
					int h = FindNetwork.wrapperCount - FindNetwork.currentLine;
					int width = w;
					int height = h;
					// When nextSyncObject is false, the bitmap has a one-pixel border on every
					// side, which is why the image is two pixels smaller per axis: a 100 by 80
					// bitmap gives 98 by 78.
					if (FindNetwork.nextSyncObject == false)
					{
						width = w - 2;
						height = h - 2;
					}
					int pixelData = 0;
					int index = 0;
					byte[] pixelByteData = new byte[width * height * 4];

					CGImageAlphaInfo alphaInfo;
					// Both orders put the top byte of each integer in the alpha position: Last
					// writes the bytes low to high, First writes them high to low.
					if (preMultiplied)
					{
						alphaInfo = CGImageAlphaInfo.Last;
					}
					else
					{
						alphaInfo = CGImageAlphaInfo.First;
					}
					if (FindNetwork.nextSyncObject)
					{
						// Rows are reversed: with height 80, source row 0 is written to
						// destination row 79.
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x++)
							{
								index = (height - 1 - y) * width + x; //Image is by default vertically flipped, so we have to flip it
								pixelData = pdfBitmap[y * w + x];
								if (preMultiplied)
								{
									pixelByteData[index * 4 + 3] = (byte)((pixelData >> 24) & 0xFF);
									pixelByteData[index * 4 + 2] = (byte)((pixelData >> 16) & 0xFF);
									pixelByteData[index * 4 + 1] = (byte)((pixelData >> 8) & 0xFF);
									pixelByteData[index * 4 + 0] = (byte)(pixelData & 0xFF);
								}
								else
								{
									pixelByteData[index * 4 + 0] = (byte)((pixelData >> 24) & 0xFF);
									pixelByteData[index * 4 + 1] = (byte)((pixelData >> 16) & 0xFF);
									pixelByteData[index * 4 + 2] = (byte)((pixelData >> 8) & 0xFF);
									pixelByteData[index * 4 + 3] = (byte)(pixelData & 0xFF);
								}
							}
						}
					}
					else
					{
						for (int y = 1; y <= height; y++)
						{
							for (int x = 1; x <= width; x++)
							{
								index = (height - y) * width + x - 1; //Image is by default vertically flipped, so we have to flip it
								// The row stride stays w, the full bitmap width, so with w 100,
								// image pixel (0,0) comes from pdfBitmap[101].
								pixelData = pdfBitmap[y * w + x];
								if (preMultiplied)
								{
									pixelByteData[index * 4 + 3] = (byte)((pixelData >> 24) & 0xFF);
									pixelByteData[index * 4 + 2] = (byte)((pixelData >> 16) & 0xFF);
									pixelByteData[index * 4 + 1] = (byte)((pixelData >> 8) & 0xFF);
									pixelByteData[index * 4 + 0] = (byte)(pixelData & 0xFF);
								}
								else
								{
									pixelByteData[index * 4 + 0] = (byte)((pixelData >> 24) & 0xFF);
									pixelByteData[index * 4 + 1] = (byte)((pixelData >> 16) & 0xFF);
									pixelByteData[index * 4 + 2] = (byte)((pixelData >> 8) & 0xFF);
									pixelByteData[index * 4 + 3] = (byte)(pixelData & 0xFF);
								}
							}
						}
					}

					// 8 bits per component, 32 bits per pixel, width * 4 bytes per row, device
					// RGB.
					var provider = new CGDataProvider(pixelByteData, 0, pixelByteData.Length);
					cgImage = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(),
						alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
					// After this, ToggleFile returns null.
					pdfBitmap = null; //we don't need this anymore.
				}
				return cgImage;
			}
		}

		/// <summary>
		/// True exactly when the first element is non-null; AddinSettings passes the renderer
		/// factory there.
		/// </summary>
		internal void ConnectFunction(object[] addinSettings)
		{
			preMultiplied = (addinSettings[0] != null);
		}

		/// <summary>
		/// Does nothing if no image has been built.
		/// </summary>
		internal void EnablePage()
		{
			if (cgImage != null)
			{
				cgImage.Dispose();
			}
		}

		internal int[] ToggleFile
		{
			get
			{
				return pdfBitmap;
			}
			set
			{
				pdfBitmap = value;
			}
		}
	}
}

/*
 * Decodes JPEG 2000 images with the BitMiracle.Jpeg2k library, either reading only size and
 * component count or unpacking all pixels into a PdfImageStream as interleaved 8-bit samples. Each
 * entry point registers the library license before opening the image.
 */
using System;
using System.IO;
using MivaFen.Core;

using BitMiracle.Jpeg2k;

namespace MivaFen.Wpf
{
    internal class PageInvoker
	{
		/// <summary>
		/// Reports width, height and component count without decoding pixels.
		/// </summary>
		internal void QuoteAction(Stream logPosition, out int managerInitialized, out int pathHeader, out int firstWindow)
		{
			LicenseManager.SetLicense(FunctionContext.SearchEditor(507547), FunctionContext.SearchEditor(507606));
			using (J2kImage img = new J2kImage(logPosition))
			{
                J2kDecodingOptions opts = new J2kDecodingOptions();

				opts.UpsampleComponents = true;
				managerInitialized = img.Width;
				pathHeader = img.Height;
				firstWindow = img.ComponentsInfo.Count;
			}
		}

		/// <summary>
		/// Starts from a 1 by 1 stream, which the overload below resizes whenever the image size
		/// differs from the ref width and height.
		/// </summary>
		internal PdfImageStream SearchEditor(Stream logPosition, bool managerInitialized, int pathHeader, ref int firstWindow, ref int lockMap)
		{
			PdfImageStream stream = new PdfImageStream(1, 1);
			SearchEditor(logPosition, stream, managerInitialized, pathHeader, ref firstWindow, ref lockMap);
			return stream;
		}

		/// <summary>
		/// pathHeader drops one trailing component: sRGB 4 to 3, CMYK 5 to 4, gray 2 to 1, and for
		/// other color spaces one less when firstWindow is nonzero and differs from the count.
		/// </summary>
		internal void SearchEditor(Stream logPosition, PdfImageStream managerInitialized, bool pathHeader, int firstWindow, ref int lockMap, ref int generatorDisposed)
		{
			LicenseManager.SetLicense(FunctionContext.SearchEditor(507649), FunctionContext.SearchEditor(507606));
            J2kOpenOptions openOptions = new J2kOpenOptions();
			openOptions.IgnoreColorInformation = true;
			using (J2kImage img = new J2kImage(logPosition, openOptions))
			{
                J2kDecodingOptions opts = new J2kDecodingOptions();
				opts.UpsampleComponents = true;

				int componentsCount = img.ComponentsInfo.Count;

                J2kColorSpace colorSpace = img.ColorSpace;
				switch (colorSpace)
				{
					case J2kColorSpace.Srgb:
						if (componentsCount == 4 && pathHeader)
						{
							componentsCount = 3;
						}

						break;

					case J2kColorSpace.Cmyk:
						if (componentsCount == 5 && pathHeader)
						{
							componentsCount = 4;
						}

						break;

					case J2kColorSpace.Gray:
						if (componentsCount == 2 && pathHeader)
						{
							componentsCount = 1;
						}

						break;

					default:
						if (firstWindow != 0 && !(componentsCount == firstWindow) && pathHeader)
						{
							componentsCount--;
						}

						break;
				}

				// A temporary stream supplies strips of width times kept components by height; the
				// ref values are updated for the next call.
				if (lockMap != img.Width || generatorDisposed != img.Height || managerInitialized.Length == 0)
				{
					lockMap = img.Width;
					generatorDisposed = img.Height;
					PdfImageStream stream = new PdfImageStream(lockMap * componentsCount, generatorDisposed);
					managerInitialized.SetStrips(lockMap * componentsCount, generatorDisposed, stream.Strips);
				}

				try
				{
					J2kImageData imageData = img.Decode(opts);

					J2kPixels[] componentPixels = new J2kPixels[componentsCount];
					int i;
					for (i = 0; i < componentPixels.Length; i++)
					{
						componentPixels[i] = imageData.Components[i].GetPixels();
					}

					int count = componentPixels[0].Count;
					int j = 0;
					byte[] data = managerInitialized.Strips[0];
					int offset = 0;
					// Samples are interleaved per pixel: component j of pixel n lands at n *
					// components + j, cast to a byte.
					for (int n = 0; n < count; n++)
					{
						for (j = 0; j < componentPixels.Length; j++)
						{
							data[offset++] = (byte)componentPixels[j][n];
						}
					}
				}
				catch
				{
				}

				// Length is padded to width * height * all components, a dropped one included,
				// whether or not decoding threw.
				if (managerInitialized.Length < lockMap * generatorDisposed * img.ComponentsInfo.Count)
				{
					managerInitialized.SetLength(lockMap * generatorDisposed * img.ComponentsInfo.Count);
				}

				managerInitialized.Position = 0;
			}
		}
	}
}

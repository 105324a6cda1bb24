/*
 * Translates the library's drawing data into SkiaSharp objects and rendering surfaces. Graphic
 * paths become SKPath objects, PDF matrices become affine SKMatrix values, and double arrays
 * become float arrays. RegisterResource takes the raw bytes behind an image surface, reads them
 * according to the image's color space and bit depth, and swaps in a new RGBA or single-channel
 * surface. Every image converter writes source row y to destination row height - y - 1, so each
 * output surface is stored bottom row first. Each converter first passes the stream bytes through
 * RequireImageData, so reads past the end of short streams see zero bytes.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using SkiaSharp;
using System.Collections.Generic;
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	///
	/// helper methods
	///
	internal class GroupSerializer
	{
		///
		/// converts a graphic path into a skia path
		///
		internal static SKPath ResolveClient(GraphicPath path)
		{
			// Walks the linked items from path.Start to the end, adding one Skia segment per
			// recognised command; commands outside 1 to 6 add nothing.
			var result = new SKPath();

			// Tracks the current point because command 4 needs it as its first control point;
			// before any move it is (0,0).
			float lastX = 0,lastY = 0;

			for (var pathItem = path.Start; pathItem != null; pathItem = pathItem.Next)
			{
				switch (pathItem.ItemCommand)
				{
					case 1: // move to
						{
							lastX = (float)pathItem.Points[0];
							lastY = (float)pathItem.Points[1];
							result.MoveTo(lastX, lastY);
							break;
						}

					case 2: // line to
						{
							lastX = (float)pathItem.Points[0];
							lastY = (float)pathItem.Points[1];
							result.LineTo(lastX, lastY);
							break;
						}

					// Points holds two control points and the end point as six values; the end
					// point becomes the new current point.
					case 3: // curve
						{
							lastX = (float)pathItem.Points[4];
							lastY = (float)pathItem.Points[5];

							result.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[4], (float)pathItem.Points[5]);
							break;
						}

					// Points holds four values, the second control point and the end point, and
					// the current point is used as the first control point. The current point is
					// updated only after CubicTo has used the old one.
					case 4: // curve, first control point is the current point
						{
							result.CubicTo(lastX, lastY, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3]);

							lastX = (float)pathItem.Points[2];
							lastY = (float)pathItem.Points[3];

							break;
						}

					// Points holds four values; Points[2..3] serve as both the second control
					// point and the end point, so the end point is stored first and passed twice.
					case 5: // curve, second control point is the end point
						{
							lastX = (float)pathItem.Points[2];
							lastY = (float)pathItem.Points[3];

							result.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], lastX, lastY);

							break;
						}

					case 6: // close
						{
							result.Close();
							break;
						}
				}
			}

			return result;
		}

		///
		/// converts a pdf matrix into a skia matrix
		///
		internal static SKMatrix  QuoteStub(PdfMatrix matrix)
		{
			// Persp0 and Persp1 stay zero and Persp2 is 1, so the result is a plain affine
			// transform built from the six PDF coefficients.
			return new SKMatrix() { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}

		internal static SKMatrix AllocateToolbox(SKMatrix matrix)
		{
			// Copies only the six affine terms and resets the perspective row to (0, 0, 1), which
			// drops any perspective in the source matrix.
			return new SKMatrix() { Persp2 = 1, ScaleX = matrix.ScaleX, SkewX = matrix.SkewX, SkewY = matrix.SkewY, ScaleY = matrix.ScaleY, TransX = matrix.TransX, TransY = matrix.TransY };
		}

		///
		/// checks that the path consists of a start point and three horizontal or vertical lines that return to the start point horizontally or vertically.
		///
		internal static bool QuoteTreeNode(GraphicPath path)
		{
			// path.Start is dereferenced directly, so the path must have at least one item.
			var pathItem = path.Start;

			if (pathItem.ItemCommand != 0)
				return false;

			double startPoint_x = pathItem.Points[0];
			double startPoint_y = pathItem.Points[1];

			double lastPoint_x = startPoint_x;
			double lastPoint_y = startPoint_y;

			double current_point_x = 0;
			double current_point_y = 0;

			int count = 0;

			// The loop accepts only command 1 items and stops after the third accepted segment, so
			// a fourth line item is never consumed here.
			for (pathItem = pathItem.Next; pathItem != null; )
			{
				if (pathItem.ItemCommand != 1)
					return false;

				current_point_x = pathItem.Points[0];
				current_point_y = pathItem.Points[1];

				// Each step must change exactly one coordinate. A diagonal step, or a repeated
				// point where neither coordinate changes, rejects the path.
				if ((lastPoint_x == current_point_x && lastPoint_y != current_point_y) ||
					(lastPoint_x != current_point_x && lastPoint_y == current_point_y))
				{
					lastPoint_x = current_point_x;
					lastPoint_y = current_point_y;
					count++;
				}
				else
				{
					return false;
				}

				pathItem = pathItem.Next;

				//we cannot have more than 4 points
				if (count == 3)
					break;
			}

			//there can be only 3 line segments
			if (count != 3)
				return false;

			// After three segments the path must end or continue with command 5. The closing edge
			// from the last point back to the start must then also be axis-aligned. Example: (0,0)
			// to (10,0) to (10,5) to (0,5); the last point (0,5) shares x with the start and
			// differs in y, so the result is true.
			if (pathItem == null
				|| pathItem.ItemCommand == 5)
			{
				if ((lastPoint_x == startPoint_x && lastPoint_y != startPoint_y) ||
					(lastPoint_x != startPoint_x && lastPoint_y == startPoint_y))
					return true;

				return false;
			}
			else
			{
				return false;
			}
		}

		///
		/// pads last byte over 32 bytes and then doubles the data in the array.
		///
		internal static void PublishDeployment(byte[] buffer, byte lastHandler)
		{
			// Fills the whole buffer with lastHandler. The first min(32, length) bytes are set one
			// at a time, and the rest is copied from that filled prefix.
			int batch = 32;
			int index = 0;
			int min = (batch < buffer.Length ? batch : buffer.Length);

			while (index < min)
			{
				buffer[index++] = lastHandler;
			}

			// After the first step batch equals index and stays equal to it (32, 64, 128 and so
			// on). Each copy therefore reads only bytes that are already filled and doubles the
			// filled prefix. Example with length 100: 32 bytes are set, a copy fills 32..63, then
			// min(64, 36) bytes fill 64..99.
			min = buffer.Length;

			while (index < min)
			{
				// The final copy is clipped to the bytes that remain, so it never writes past the
				// end. An empty buffer does nothing in either loop.
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(batch, min - index));

				index += batch;
				batch *= 2;
			}
		}

		///
		/// converts double arrary into floats.
		///
		internal static float[] DeployMenuItem(double[] values)
		{
			// Each value is narrowed to float: precision is lost, and magnitudes beyond float
			// range become infinity. An empty input gives an empty array.
			float[] result = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (float)values[i];
			}

			return result;
		}

		///
		/// replaces an image surface with a surface converted from the image data according to the image color space.
		///
		internal static void RegisterResource(GraphicImage graphicImage)
		{
			// Only ImageRenderingSurface images are replaced; any other surface type leaves
			// graphicImage untouched.
			var imageSurface = graphicImage.Image as ImageRenderingSurface;

			if (imageSurface != null)
			{
				var image = imageSurface.PixelProvider.Image;

				if (image.ColorSpace != null)
				{
					// Color space types without a case here leave the original surface in place.
					// For ICC, ConvertIccImage can return null, and that null is assigned to
					// graphicImage.Image.
					switch (image.ColorSpace.Type)
					{
						case PdfColorSpaceType.DeviceRgb:
						case PdfColorSpaceType.CalRgb:
							{
								graphicImage.Image = ConvertRgbImage(image);
								break;
							}

						case PdfColorSpaceType.DeviceCmyk:
							{
								graphicImage.Image = ConvertCmykImage(image);
								break;
							}

						case PdfColorSpaceType.DeviceGray:
						case PdfColorSpaceType.CalGray:
							{
								graphicImage.Image = ConvertGrayImage(image);
								break;
							}

						case PdfColorSpaceType.Separation:
							{
								graphicImage.Image = ConvertSeparationImage(image);
								break;
							}

						case PdfColorSpaceType.Indexed:
							{
								graphicImage.Image = ConvertIndexedImage(image);
								break;
							}

						case PdfColorSpaceType.DeviceN:
							{
								graphicImage.Image = ConvertDeviceNImage(image);
								break;
							}

						case PdfColorSpaceType.ICC:
							{
								graphicImage.Image = ConvertIccImage(image);
								break;
							}
					}
				}
				else
				{
					// An image without a color space is treated as gray with one component per
					// pixel.
					graphicImage.Image = ConvertGrayImage(image);
				}
			}
		}

		///
		/// returns the image data, padded with zero bytes when it is shorter than the image dimensions require.
		///
		private static byte[] RequireImageData(byte[] data, int width, int height, int components, int bitsPerComponent)
		{
			// Rows are rounded up to whole bytes. Example: width 5, 3 components, 4 bits gives 60
			// bits per row, so (60 + 7) / 8 = 8 bytes; with height 2 that is 16 bytes.
			long stride = ((long)width * components * bitsPerComponent + 7) / 8;
			long length = stride * height;

			// When the data is long enough, the same array is returned without copying. Otherwise
			// a zero-filled array of the required length receives the data at its start.
			if (data.Length >= length)
				return data;

			var padded = new byte[length];
			Buffer.BlockCopy(data, 0, padded, 0, data.Length);
			return padded;
		}

		///
		/// converts rgb (device or equivalent) image stream to 32bit rgba surface
		///
		private static PdfRenderingSurface ConvertRgbImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int index;
			int y;
			int x;
			int subpixel;
			int nibble1, nibble2, nibble3;

			var rgbaRenderingSurface = new PdfRgbaByteRenderingSurface(width, height);

			var renderingBitmap = rgbaRenderingSurface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;

			// Three components per pixel. The zero padding keeps the index arithmetic below inside
			// the array for truncated streams.
			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, 3, image.BitsPerComponent);

			byte alpha = 0xFF;

			var chromaKeyMask = image.ChromaKeyMask;

			if (chromaKeyMask != null)
			{
				// The chroma key mask needs a minimum and maximum for each of the three
				// components; a shorter mask is dropped and no pixel becomes transparent.
				if (chromaKeyMask.Length < 6) chromaKeyMask = null; //validator
			}

			// Only 4 and 8 bits per component are handled; for any other depth the method writes
			// no pixels and returns the surface as allocated.
			switch (image.BitsPerComponent)
			{
				case 4: // 4 bits per component
					{
						// Each pixel takes 12 bits, or 1.5 bytes, and every row starts on a byte
						// boundary.
						int strideBytes = ((width * 3) * 4 + 7) / 8;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								// Even pixels start on a byte boundary and odd pixels start in a
								// low nibble. Example: x = 1 gives index 1 and reads the low
								// nibble of byte 1 and both nibbles of byte 2.
								index = y * strideBytes + (x * 3) / 2;

								if (x % 2 == 0)
								{
									nibble1 = ((imageBitmap[index] & 0xF0) >> 4);
									nibble2 = ((imageBitmap[index] & 0x0F));
									nibble3 = ((imageBitmap[index + 1] & 0xF0) >> 4);
								}
								else
								{
									nibble1 = ((imageBitmap[index] & 0x0F));
									nibble2 = ((imageBitmap[index + 1] & 0xF0) >> 4);
									nibble3 = ((imageBitmap[index + 1] & 0x0F));
								}

								alpha = 255;
								// Mask bounds are compared in raw nibble units (0 to 15), and the
								// pixel becomes fully transparent only when all three components
								// fall inside their ranges.
								if (chromaKeyMask != null && nibble1 >= chromaKeyMask[0] && nibble1 <= chromaKeyMask[1] && nibble2 >= chromaKeyMask[2] && nibble2 <= chromaKeyMask[3] && nibble3 >= chromaKeyMask[4] && nibble3 <= chromaKeyMask[5]) alpha = 0;

								subpixel = 4 * ((height - y - 1) * width + x);

								// Multiplying by 0x11 spreads 0..15 evenly over 0..255; for
								// example 15 * 17 = 255 and 8 * 17 = 136.
								renderingBitmap[subpixel] = (byte)(nibble1 * 0x11);
								renderingBitmap[subpixel + 1] = (byte)(nibble2 * 0x11);
								renderingBitmap[subpixel + 2] = (byte)(nibble3 * 0x11);
								renderingBitmap[subpixel + 3] = alpha;
							}
						}

						break;
					}

				case 8://8 bits per component (rgb image)
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								// At 8 bits a row holds exactly width * 3 bytes, so the offset
								// needs no separate stride.
								index = 3 * (y * width + x);

								alpha = 255;

								// Here the mask bounds are compared against raw byte values from 0
								// to 255.
								if (chromaKeyMask != null && imageBitmap[index] >= chromaKeyMask[0] && imageBitmap[index] <= chromaKeyMask[1] && imageBitmap[index + 1] >= chromaKeyMask[2] && imageBitmap[index + 1] <= chromaKeyMask[3] && imageBitmap[index + 2] >= chromaKeyMask[4] && imageBitmap[index + 2] <= chromaKeyMask[5]) alpha = 0;

								subpixel = 4 * ((height - y - 1) * width + x);

								renderingBitmap[subpixel] = imageBitmap[index];
								renderingBitmap[subpixel + 1] = imageBitmap[index + 1];
								renderingBitmap[subpixel + 2] = imageBitmap[index + 2];
								renderingBitmap[subpixel + 3] = alpha;
							}
						}

						break;
					}
			}

			return rgbaRenderingSurface;
		}

		///
		/// converts cmyk (device or equivalent) image stream to 32bit rgba surface
		///
		private static PdfRenderingSurface ConvertCmykImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int index;
			int bitmapIndex;
			int y;
			int x;

			double r_ = 0, g_ = 0, b_ = 0;

			double[] cmyk = new double[4];

			byte currentR = 0;
			byte currentG = 0;
			byte currentB = 0;

			var rgbaRenderingSurface = new PdfRgbaByteRenderingSurface(width, height);

			var renderingBitmap = rgbaRenderingSurface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;

			// Four components per pixel. Only 8 bits per component is converted; other depths
			// leave the surface unwritten.
			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, 4, image.BitsPerComponent);

			byte currentAlpha = 0xFF;

			var chromaKeyMask = image.ChromaKeyMask;

			if (chromaKeyMask != null)
			{
				// The mask needs a minimum and maximum for each of the four components, so fewer
				// than eight entries disables the chroma key.
				if (chromaKeyMask.Length < 8) chromaKeyMask = null; //validator
			}

			switch (image.BitsPerComponent)
			{
				case 8://8 bits per component (cmyk image)
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								index = 4 * (y * width + x);

								currentAlpha = 255;

								if (chromaKeyMask != null && imageBitmap[index] >= chromaKeyMask[0] && imageBitmap[index] <= chromaKeyMask[1] && imageBitmap[index + 1] >= chromaKeyMask[2] && imageBitmap[index + 1] <= chromaKeyMask[3] && imageBitmap[index + 2] >= chromaKeyMask[4] && imageBitmap[index + 2] <= chromaKeyMask[5] && imageBitmap[index + 3] >= chromaKeyMask[6] && imageBitmap[index + 3] <= chromaKeyMask[7]) currentAlpha = 0;

								// Components are scaled to 0..1 before being passed to
								// PdfColorUtility.ConvertCmykToRgb.
								cmyk[0] = imageBitmap[index] / 255.0;
								cmyk[1] = imageBitmap[index + 1] / 255.0;
								cmyk[2] = imageBitmap[index + 2] / 255.0;
								cmyk[3] = imageBitmap[index + 3] / 255.0;

								PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r_, ref g_, ref b_);

								// Adding 0.5 before the cast rounds to the nearest byte instead of
								// truncating.
								currentR = (byte)(r_ * 255.0 + 0.5);
								currentG = (byte)(g_ * 255.0 + 0.5);
								currentB = (byte)(b_ * 255.0 + 0.5);

								bitmapIndex = 4 * ((height - y - 1) * width + x);

								renderingBitmap[bitmapIndex] = currentR;
								renderingBitmap[bitmapIndex + 1] = currentG;
								renderingBitmap[bitmapIndex + 2] = currentB;
								renderingBitmap[bitmapIndex + 3] = currentAlpha;
							}
						}

						break;
					}
			}

			return rgbaRenderingSurface;
		}

		///
		/// converts gray (device or equivalent) 1-8 bit image stream to 8 bit single channel surface
		///
		private static PdfRenderingSurface ConvertGrayImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int x, y, index, pixelIndex, count;
			int stride;
			byte[] pixelValues;

			var surface = new SingleChannelRenderingSurface(width, height);

			var pixelBitmap = surface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;

			// The gray output has one byte per pixel. Depths other than 1, 2, 4 and 8 leave the
			// bitmap unwritten.
			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, 1, image.BitsPerComponent);

			switch (image.BitsPerComponent)
			{
				case 8://1 byte per component (gray)
					{
						for (y = 0; y < height; y++)
						{
							// At 8 bits each source row is exactly width bytes, so rows are copied
							// whole into their flipped position.
							Buffer.BlockCopy(imageBitmap, y * width, pixelBitmap, (height - y - 1) * width, width);
						}

						break;
					}

				case 4://1 nibble per component (gray)
					{
						// Two pixels per byte with each row rounded up. Example: width 5 needs 3
						// bytes per row.
						stride = (width + 1) / 2;

						count = 8;

						pixelValues = new byte[] { 0, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88, 0x99, 0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF };

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 2)
							{
								index = y * stride + x / 2;

								// The last byte of a row may hold fewer pixels than it has room
								// for. Example: width 5, x = 4 gives count 1.
								count = Math.Min(width - x, 2);

								for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
								{
									// The high nibble comes first: pixelIndex 0 shifts by 4 and
									// pixelIndex 1 shifts by 0. The table maps level n to n *
									// 0x11.
									pixelBitmap[(height - y - 1) * width + x + pixelIndex] = pixelValues[((imageBitmap[index] >> (4 * (1 - pixelIndex))) & 0xF)];
								}
							}
						}

						break;
					}

				case 2://2 bits per component (gray)
					{
						stride = (width + 3) / 4;

						count = 4;

						pixelValues = new byte[] { 0, 0x55, 0xAA, 0xFF };

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 4)
							{
								index = y * stride + x / 4;

								count = Math.Min(width - x, 4);

								for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
								{
									// Four pixels per byte, with the most significant pair first;
									// pixelIndex 0 shifts by 6. The table spreads the four levels
									// evenly over 0..255.
									pixelBitmap[(height - y - 1) * width + x + pixelIndex] = pixelValues[((imageBitmap[index] >> (2 * (3 - pixelIndex))) & 3)];
								}
							}
						}

						break;
					}

				case 1://1 bit per component (gray)
					{
						stride = (width + 7) / 8;

						count = 8;

						pixelValues = new byte[] { 0, 0xFF };

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 8)
							{
								index = y * stride + x / 8;

								count = Math.Min(width - x, 8);

								for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
								{
									// Eight pixels per byte, most significant bit first; a set bit
									// becomes 0xFF and a clear bit becomes 0.
									pixelBitmap[(height - y - 1) * width + x + pixelIndex] = pixelValues[((imageBitmap[index] >> (7 - pixelIndex)) & 1)];
								}
							}
						}

						break;
					}
			}

			return surface;
		}

		///
		/// copies separation image component values to a single channel surface that keeps the image color space
		///
		private static SingleChannelRenderingSurface ConvertSeparationImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int x, y, index, count;
			int stride;

			var surface = new SingleChannelRenderingSurface(width, height);

			// The separation color space is kept on the surface because the stored bytes are raw
			// component values, not gray levels.
			surface.ColorSpace = image.ColorSpace;

			var pixelBitmap = surface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;
			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, 1, image.BitsPerComponent);

			switch (image.BitsPerComponent)
			{
				case 8://1 byte per component
					{
						for (y = 0; y < height; y++)
						{
							Buffer.BlockCopy(imageBitmap, y * width, pixelBitmap, (height - y - 1) * width, width);
						}

						break;
					}

				case 4://1 nibble per component
					{
						stride = (width + 1) / 2;

						count = 8;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 2)
							{
								index = y * stride + x / 2;

								count = Math.Min(width - x, 2);

								for (int i = 0; i < count; i++)
								{
									// Unlike the gray converter, nibbles are stored unscaled, so
									// 0xA is stored as 10.
									pixelBitmap[(height - y - 1) * width + x + i] = (byte)((imageBitmap[index] >> (4 * (1 - i))) & 0xF);
								}
							}
						}

						break;
					}

				case 2://2 bits per component
					{
						stride = (width + 3) / 4;

						count = 4;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 4)
							{
								index = y * stride + x / 4;

								count = Math.Min(width - x, 4);

								for (int i = 0; i < count; i++)
								{
									// Two-bit values are stored as 0..3 without scaling.
									pixelBitmap[(height - y - 1) * width + x + i] = (byte)((imageBitmap[index] >> (2 * (3 - i))) & 3);
								}
							}
						}

						break;
					}

				case 1://1 bit per component
					{
						stride = (width + 7) / 8;

						count = 8;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 8)
							{
								index = y * stride + x / 8;

								count = Math.Min(width - x, 8);

								for (int i = 0; i < count; i++)
								{
									// Single bits are stored as 0 or 1 without scaling.
									pixelBitmap[(height - y - 1) * width + x + i] = (byte)((imageBitmap[index] >> (7 - i)) & 1);
								}
							}
						}

						break;
					}
			}

			return surface;
		}

		///
		/// converts indexed image to single channel surface with an rgb color table
		///
		private static PdfRenderingSurface ConvertIndexedImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int x, y;

			double[] colorComponents = new double[1];
			byte[] rgbColor = new byte[3];

			var surface = new SingleChannelRenderingSurface(width, height);
			var pixelBitmap = surface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;

			// Only 8-bit index values are converted; other depths leave both the bitmap and the
			// color table at zero.
			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, 1, image.BitsPerComponent);

			//create new color table rgb 24bit
			var colrTable = new byte[768];

			// The table has 768 bytes, that is 256 entries of three RGB bytes. The dictionary
			// records which index values already have an entry so each is converted only once;
			// unused entries stay black.
			var usedColors = new Dictionary<byte, byte>();

			switch (image.BitsPerComponent)
			{
				case 8://8 bits per index value
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								if (!usedColors.ContainsKey(imageBitmap[y * width + x]))
								{
									// The index byte is passed to the image color space as index /
									// 255.0.
									colorComponents[0] = imageBitmap[y * width + x] / 255.0;
									image.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0);

									// Entry i occupies bytes 3i to 3i + 2; for example, index 7
									// fills bytes 21 to 23.
									Buffer.BlockCopy(rgbColor, 0, colrTable, 3 * imageBitmap[y * width + x], 3);

									usedColors[imageBitmap[y * width + x]] = 1;
								}

								// The pixel keeps its index value, flipped vertically, and is
								// resolved later through the new table.
								pixelBitmap[(height - y - 1) * width + x] = imageBitmap[y * width + x];
							}
						}

						break;
					}
			}

			// The replacement color space always declares 256 colors over an RGB base, whatever
			// the source palette size.
			var colorSpace = new PdfIndexedColorSpace();

			colorSpace.ColorCount = 256;
			colorSpace.ColorTable = colrTable;
			colorSpace.BaseColorSpace = new PdfRgbColorSpace();

			surface.ColorSpace = colorSpace;

			return surface;
		}

		///
		/// converts DeviceN image stream to 32bit rgba surface
		///
		private static PdfRenderingSurface ConvertDeviceNImage(Pdf.Content.PdfVisualImage image)
		{
			int width = image.Width;
			int height = image.Height;

			int x, y, index;
			int bitmapindex;
			int k;
			// The pixel stride comes from the color space's component count, and that count also
			// sizes the scratch buffers.
			int components = image.ColorSpace.ColorComponentCount;

			byte[] colorComponentValues = new byte[components];
			double[] colorComponents = new double[components];
			byte[] rgbValue = new byte[3];

			var rgbaRenderingSurface = new PdfRgbaByteRenderingSurface(width, height);

			var renderingBitmap = rgbaRenderingSurface.Bitmap;

			var imageStream = image.ImageStream as Pdf.Core.PdfMemoryStream;

			var imageBitmap = RequireImageData(imageStream.Buffer, width, height, components, image.BitsPerComponent);

			switch (image.BitsPerComponent)
			{
				case 8://8 bits per component (colored image and Separation DeviceN color space)
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								// Example: 4 components, width 10, x = 2, y = 1 gives index 4 * 12
								// = 48.
								index = components * (y * width + x);

								Buffer.BlockCopy(imageBitmap, index, colorComponentValues, 0, components);

								for (k = 0; k < components; k++)
								{
									colorComponents[k] = colorComponentValues[k] / 255.0;
								}

								// The color space converts the normalized components straight into
								// bytes in rgbValue.
								image.ColorSpace.ConvertToRgb(colorComponents, 0, rgbValue, 0);

								bitmapindex = 4 * ((height - y - 1) * width + x);

								renderingBitmap[bitmapindex] = rgbValue[0];
								renderingBitmap[bitmapindex + 1] = rgbValue[1];
								renderingBitmap[bitmapindex + 2] = rgbValue[2];
								// DeviceN pixels are always fully opaque; no chroma key is applied
								// here.
								renderingBitmap[bitmapindex + 3] = 255;
							}
						}

						break;
					}
			}

			return rgbaRenderingSurface;
		}

		///
		/// converts ICC based image stream according to its alternate color space
		///
		private static PdfRenderingSurface ConvertIccImage(Pdf.Content.PdfVisualImage image)
		{
			// Conversion is chosen by the ICC space's alternate color space, and the image's own
			// bytes are read as that alternate's components.
			var colorSpace = image.ColorSpace as PdfIccColorSpace;

			switch (colorSpace.AlternateColorSpace.Type)
			{
				case PdfColorSpaceType.DeviceRgb:
					{
						return ConvertRgbImage(image);
					}

				case PdfColorSpaceType.DeviceCmyk:
					{
						return ConvertCmykImage(image);
					}

				case PdfColorSpaceType.DeviceGray:
					{
						return ConvertGrayImage(image);
					}
			}

			// Alternate spaces other than RGB, CMYK and gray give null.
			return null;
		}
	}

	/// <summary>
	/// These delegate types are declared here but never created or invoked by any method in this
	/// class.
	/// </summary>
	internal delegate double QueueSet(double d);

	internal delegate void MenuContext(PdfRenderingSurface dst, int dstX, int dstY, PdfRenderingSurface src, int u, int v, int fa, int fb, int w, int alpha, byte[] color, int colorOffset, bool isHorizontal);

	internal delegate void ReferenceScope(int[] dst, int dstIndex, PdfRenderingSurface src, int srcIndex, StubCollection weights);
}

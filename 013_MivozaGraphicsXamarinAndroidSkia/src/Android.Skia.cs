/*
 * Converts the library's path, matrix and indexed or mask image data into SkiaSharp objects and
 * packed ARGB pixel surfaces, and reads vertex positions and colors of mesh shadings from a bit
 * stream. MeshShadingReader keeps the decoding parameters in fields set by Init, so Init must
 * return true before any read. StringTable loads its byte table once, in its static constructor,
 * through ResourceDecoder, and GetString then reads length-prefixed UTF-16 strings from it by byte
 * offset.
 */
using System;
using System.Text;
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class VersionInfo
	{
		private const string ProductVersion = "15.0.0";
		internal const string AssemblyVersion = "15.0.0.0";
		internal const string FileVersion = "15.0.0";
	}

	internal class SkiaConverter
	{
		/// <summary>
		/// Walks OperatorsCount operator codes from OperatorsStart, taking coordinates from Points
		/// starting at PointsStart: codes 0 and 1 take two values, 2 takes six, 3 and 4 take four,
		/// 5 takes none, and any other code takes none and adds nothing.
		/// </summary>
		internal static SKPath ToSKPath(GraphicPath path)
		{
			SKPath skPath = new SKPath();

			// The current point is kept because code 3 uses it as its first control point, so
			// every case that draws must update it.
			float currentX = 0;
			float currentY = 0;

			int pointIndex = path.PointsStart;
			int operatorIndex;

			for (operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; ++operatorIndex)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
					{
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];

						skPath.MoveTo(currentX, currentY);

						break;
					}
					case 1:
					{
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];

						skPath.LineTo(currentX, currentY);

						break;
					}
					case 2:
					{
						var control1X = (float)path.Points[pointIndex++];
						var control1Y = (float)path.Points[pointIndex++];

						var control2X = (float)path.Points[pointIndex++];
						var control2Y = (float)path.Points[pointIndex++];

						var bezierEndX = (float)path.Points[pointIndex++];
						var bezierEndY = (float)path.Points[pointIndex++];

						skPath.CubicTo(control1X, control1Y, control2X, control2Y, bezierEndX, bezierEndY);

						currentX = bezierEndX;
						currentY = bezierEndY;

						break;
					}
					// The first control point is the current point.
					case 3:
					{
						var control2X = (float)path.Points[pointIndex++];
						var control2Y = (float)path.Points[pointIndex++];

						var bezierEndX = (float)path.Points[pointIndex++];
						var bezierEndY = (float)path.Points[pointIndex++];

						skPath.CubicTo(currentX, currentY, control2X, control2Y, bezierEndX, bezierEndY);

						currentX = bezierEndX;
						currentY = bezierEndY;

						break;
					}
					// The second control point is the end point itself.
					case 4:
					{
						var control1X = (float)path.Points[pointIndex++];
						var control1Y = (float)path.Points[pointIndex++];

						var bezierEndX = (float)path.Points[pointIndex++];
						var bezierEndY = (float)path.Points[pointIndex++];

						skPath.CubicTo(control1X, control1Y, bezierEndX, bezierEndY, bezierEndX, bezierEndY);

						currentX = bezierEndX;
						currentY = bezierEndY;

						break;
					}
					// The current point is not reset here, so a following code 3 starts its curve
					// from the last drawn end point.
					case 5:
					{
						skPath.Close();
						break;
					}
				}
			}

			return skPath;
		}

		/// <summary>
		/// Under SkiaSharp's mapping this gives x' = M11·x + M21·y + TX and y' = M12·x + M22·y +
		/// TY; both perspective entries stay 0 and Persp2 is 1, so the matrix is affine.
		/// </summary>
		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			var skMatrix = new SKMatrix
			{
				Persp2 = 1f,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};

			return skMatrix;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			var result = new float[values.Length];

			for (var index = 0; index < values.Length; index++)
			{
				result[index] = (float)values[index];
			}

			return result;
		}

		/// <summary>
		/// Expands the first strip as a 1-bit mask into ARGB ints, with color read as R, G, B, A.
		/// Rows are padded to whole bytes. Once the data runs out, that row and all later rows keep
		/// the surface's initial values.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color)
		{
			var imageSurface = image.Image as ImageRenderingSurface;

			var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageSurface.Width;
			int height = imageSurface.Height;

			var maskData = imageStream.Strips[0];

			// Width 10 gives 2 bytes per row, the last 6 bits of the second byte being padding.
			var stride = (width + 7) / 8;

			var result = new PdfArgbRenderingSurface<int>(width, height);
			var pixels = result.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int byteIndex = y * stride + x / 8;

					if (byteIndex >= maskData.Length)
					{
						break;
					}

					int bitCount = Math.Min(width - x, 8);

					for (int bit = 0; bit < bitCount; bit++)
					{
						// Bits are read high bit first: byte 0xA0 gives 1 for bit 0 and 0 for bit
						// 1.
						int bitValue = maskData[byteIndex] >> (7 - bit) & 1;

						// A clear bit zeroes only the alpha byte; the RGB bytes are written for
						// every pixel.
						pixels[y * width + x + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) +
						                              color[2];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Maps palette indices of 8, 4, 2 or 1 bits into ARGB ints, with the palette stored as 4
		/// bytes per entry in R, G, B, A order. Any other bit depth leaves the surface as created,
		/// and indices past the palette's end leave their pixel unwritten.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
		{
			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageSurface.Width;
			int height = imageSurface.Height;

			var palette = imageSurface.VisualImage.Palette;

			var result = new PdfArgbIntRenderingSurface(width, height);
			var pixels = result.Bitmap;

			int paletteIndex;
			int x, y, pixel;

			var indexData = imageStream.Strips[0];

			switch (imageSurface.VisualImage.BitsPerComponent)
			{
				case 8:
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x++)
							{
								// At 8 bits rows have no padding, so the index is simply y * width
								// + x.
								int dataIndex = y * width + x;
								if (dataIndex >= indexData.Length)
								{
									break;
								}

								int colorIndex = indexData[dataIndex];
								if (4 * colorIndex + 3 >= palette.Length)
								{
									continue;
								}

								// Packs the entry as A << 24 | R << 16 | G << 8 | B.
								pixels[y * width + x] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
							}
						}

						break;
					}

				case 4:
					{
						paletteIndex = 0;

						// Two indices per byte, so width 5 gives 3 bytes per row.
						var stride = (width + 1) / 2;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 2)
							{
								int byteIndex = y * stride + x / 2;
								if (byteIndex >= indexData.Length)
								{
									break;
								}

								int pixelCount = Math.Min(width - x, 2);

								for (pixel = 0; pixel < pixelCount; pixel++)
								{
									// Pixel 0 takes the high nibble: byte 0x3C gives indices 3 and
									// 12.
									paletteIndex = indexData[byteIndex] >> 4 * (1 - pixel) & 0xf;
									if (4 * paletteIndex + 3 >= palette.Length)
									{
										continue;
									}

									pixels[y * width + x + pixel] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
								}
							}
						}
					}
					break;
				case 2:
					{
						paletteIndex = 0;

						var stride = (width + 3) / 4;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 4)
							{
								int byteIndex = y * stride + x / 4;
								if (byteIndex >= indexData.Length)
								{
									break;
								}

								int pixelCount = Math.Min(width - x, 4);

								for (pixel = 0; pixel < pixelCount; pixel++)
								{
									// Pixel 0 takes the top two bits: byte 0xE4 gives indices 3,
									// 2, 1, 0.
									paletteIndex = indexData[byteIndex] >> 2 * (3 - pixel) & 0x03;
									if (4 * paletteIndex + 3 >= palette.Length)
									{
										continue;
									}

									pixels[y * width + x + pixel] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
								}
							}
						}
					}
					break;
				case 1:
					{
						var stride = (width + 7) / 8;

						int pixelCount = 8;
						paletteIndex = 0;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 8)
							{
								int byteIndex = y * stride + x / 8;
								if (byteIndex >= indexData.Length)
								{
									break;
								}

								pixelCount = Math.Min(width - x, 8);

								for (pixel = 0; pixel < pixelCount; pixel++)
								{
									// The shift is by 7 - pixel, so pixel 0 is the high bit.
									paletteIndex = indexData[byteIndex] >> 7 - pixel & 1;
									if (4 * paletteIndex + 3 >= palette.Length)
									{
										continue;
									}
									pixels[y * width + x + pixel] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
								}
							}
						}
					}
					break;
			}

			return result;
		}
	}

	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				// The resource name is stored Base64-encoded and turned into text as UTF-8 here.
				const string encodedResourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				var baseBytes = Convert.FromBase64String(encodedResourceName);
				var resourceName = Encoding.UTF8.GetString(baseBytes, 0, baseBytes.Length);

				// If no resource has this name the stream is null, Decode throws, and StringTable
				// fails to initialize on first use.
				var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				
				data = ResourceDecoder.Decode(0x61, resourceStream);
			}
		}

		/// <summary>
		/// The length prefix counts bytes, not characters: high bit clear means one byte (0 to
		/// 127), bits 10 mean two bytes with 14 length bits, bits 11 mean four bytes with 30 length
		/// bits. For example 0x81 0x04 gives 260 bytes, which is 130 UTF-16 characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];
				offset += 1;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				length = (data[offset] & ~0x80) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~0xC0) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			var text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
	}

	/// <summary>
	/// One mesh vertex: position after the pattern matrix, and color channels scaled to 0 to 1.
	/// </summary>
	internal class MeshVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}

	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// For 32 bits this is -1, which the uint casts in ReadCoordinates turn into 4294967295.
		/// </summary>
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false when the shading is not a stream, BitsPerCoordinate is missing or zero,
		/// BitsPerComponent is zero, the color space has more than 8 components, or Decode has the
		/// wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			var shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber( PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber( PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber( PdfNames.BitsPerFlag, 1.0);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex stores one parametric value, so an RGB shading needs 4 +
			// 1 * 2 = 6 Decode entries instead of 4 + 3 * 2 = 10.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// In C# 1 << 32 on an int shifts by 0 and yields 1, so 32 bits is handled separately.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var decode = shadingStream[PdfNames.Decode] as PdfCosArray;

			if (decode == null || decode.Length != (4 + componentCount * 2))
			{
				return false;
			}

			xMin = decode.GetElementAsNumber( 0);
			xMax = decode.GetElementAsNumber( 1);
			yMin = decode.GetElementAsNumber( 2);
			yMax = decode.GetElementAsNumber( 3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int component = 0; component < componentCount; component++)
			{
				componentMin[component] = decode.GetElementAsNumber( component * 2 + 4);
				componentMax[component] = decode.GetElementAsNumber( component * 2 + 5);
			}

			reader = new MivaFen.Core.BitStreamReader(shadingStream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, giving flag values 0 to 3.
			return (((reader.ReadBits(this.bitsPerFlag))) & 0x3);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly into the Decode range: with 8 bits and range 0 to 100,
			// raw 255 gives 100 and raw 0 gives 0.
			x = (xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
			y = (yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			// Eight entries match the component limit Init enforces.
			double[] numbers = new double[8];
			int i;

			for (i = 0; i < this.componentCount; i++)
			{
				numbers[i] = (componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
			}

			var colorBytes = new byte[3];

			// One function replaces the decoded values with its whole output; several functions
			// each contribute the first output of their result as one component, all computed from
			// the same inputs.
			if (functions.Length == 1)
			{
				numbers = functions[0].Calculate(numbers);
			}
			else if (functions.Length > 1)
			{
				var results = new double[8];
				for (i = 0; i < functions.Length; i++)
				{
					results[i] = functions[i].Calculate(numbers)[0];
				}
				numbers = results;
			}

			colorSpace.ConvertToRgb(numbers, 0, colorBytes, 0, colorCount);

			red = colorBytes[0] / 255.0;
			green = colorBytes[1] / 255.0;
			blue = colorBytes[2] / 255.0;
		}

		/// <summary>
		/// Reads flag, position and color, then drops the padding bits so the next vertex starts on
		/// a byte boundary; the flag is returned for the caller to act on.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
		{
			int num = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

			reader.ByteAlign();

			return num;
		}

		/// <summary>
		/// Reads count flagless vertices into slots that must already hold MeshVertex objects,
		/// returning false as soon as the data ends before all are read.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			int i;
			for (i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);

				reader.ByteAlign();
			}
			return true;
		}
	}

	internal class ResourceDecoder
	{
		/// <summary>
		/// Skips three header bytes and reads the fourth as flags. If bit 0x20 of the inverted
		/// flags is set, every remaining byte is bit-inverted. The stream must support Length and
		/// Position, and the rest is read with one Read call.
		/// </summary>
		internal static byte[] Decode(long key, System.IO.Stream stream)
		{
			for (var i = 1; i < 4; i++)
			{
				var skipped = stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			var data = new byte[stream.Length - stream.Position];

			var bytesRead = stream.Read(data, 0, data.Length);

			if ((flags & 0x20) != 0)
			{
				for (var i = 0; i < data.Length; i++)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}
	}
}

/*
 * Turns PDF rendering data into SkiaSharp paths and matrices and into raw ARGB pixel buffers,
 * decoding 1-bit stencil masks and palette-indexed images from the first strip of an image stream.
 * MeshShadingReader pulls vertices out of a bit-packed mesh shading stream. It scales coordinates
 * and colour components through the Decode array, optionally runs them through shading functions,
 * and converts the result to RGB. Initialize must return true before any read, since it creates
 * the bit reader and the decode ranges. ResourceStrings loads its byte table once, in a static
 * constructor, from an embedded resource passed through ResourceDecoder, then serves
 * length-prefixed UTF-16 strings by offset.
 */
using System;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class VersionInfo
	{
		private const string ProductVersion = "15.3.1";
		internal const string AssemblyVersion = "15.3.1.0";
		internal const string FileVersion = "15.3.1";
	}

	/// <summary>
	/// Stateless helpers; every method builds a new result from its input.
	/// </summary>
	class SkiaConverter
	{
		/// <summary>
		/// Operator codes stored in GraphicPath.Operators; they are read in the order of PDF's m,
		/// l, c, v, y and h path operators.
		/// </summary>
		private const int MoveToOperator = 0;
		private const int LineToOperator = 1;
		private const int CurveToOperator = 2;
		private const int CurveToVOperator = 3;
		private const int CurveToYOperator = 4;
		private const int ClosePathOperator = 5;

		/// <summary>
		/// The path is a window over shared arrays: operators from OperatorsStart for
		/// OperatorsCount entries, coordinates from PointsStart. Each operator consumes two doubles
		/// per point and close consumes none. For example, operators [0,1,5] with points [0,0,10,0]
		/// give MoveTo(0,0), LineTo(10,0), Close, and pointsPos ends 4 past PointsStart.
		/// </summary>
		internal static SkiaSharp.SKPath ToSkiaPath (GraphicPath graphicPath) {
			var path = new SkiaSharp.SKPath();

			// The current point is tracked because the CurveToV case uses it as its first control
			// point.
			var cx = 0f;
			var cy = 0f;

			var pointsPos = graphicPath.PointsStart;

			for (int opPos = graphicPath.OperatorsStart; opPos < graphicPath.OperatorsStart + graphicPath.OperatorsCount; opPos++)
				{
				switch (graphicPath.Operators[opPos])
					{
					case MoveToOperator:
						{
						cx = (float) graphicPath.Points[pointsPos++];
						cy = (float) graphicPath.Points[pointsPos++];

						path.MoveTo (cx, cy);

						break;
						}
					case LineToOperator:
						{
						cx = (float) graphicPath.Points[pointsPos++];
						cy = (float) graphicPath.Points[pointsPos++];

						path.LineTo (cx, cy);

						break;
						}
					case CurveToOperator:
						{
						var x2 = (float) graphicPath.Points[pointsPos++];
						var y2 = (float) graphicPath.Points[pointsPos++];
						var x3 = (float) graphicPath.Points[pointsPos++];
						var y3 = (float) graphicPath.Points[pointsPos++];
						var x4 = (float) graphicPath.Points[pointsPos++];
						var y4 = (float) graphicPath.Points[pointsPos++];

						path.CubicTo (x2, y2, x3, y3, x4, y4);

						cx = x4;
						cy = y4;

						break;
						}
					case CurveToVOperator:
						{
						var x3 = (float) graphicPath.Points[pointsPos++];
						var y3 = (float) graphicPath.Points[pointsPos++];
						var x4 = (float) graphicPath.Points[pointsPos++];
						var y4 = (float) graphicPath.Points[pointsPos++];

						// The first control point is the current point, matching PDF's v operator.
						path.CubicTo (cx, cy, x3, y3, x4, y4);

						cx = x4;
						cy = y4;

						break;
						}
					case CurveToYOperator:
						{
						var x2 = (float) graphicPath.Points[pointsPos++];
						var y2 = (float) graphicPath.Points[pointsPos++];
						var x4 = (float) graphicPath.Points[pointsPos++];
						var y4 = (float) graphicPath.Points[pointsPos++];

						// The second control point repeats the end point, matching PDF's y
						// operator.
						path.CubicTo (x2, y2, x4, y4, x4, y4);

						cx = x4;
						cy = y4;

						break;
						}
					case ClosePathOperator:
						{
						path.Close();

						break;
						}
					}
				}

			return path;
		}

		/// <summary>
		/// PDF maps x' = a·x + c·y + e, so M21 (c) feeds SkewX and M12 (b) feeds SkewY. Persp2 must
		/// be 1 to give the affine bottom row [0 0 1]; the struct default of zero would not.
		/// </summary>
		internal static SkiaSharp.SKMatrix ToSkiaMatrix(PdfMatrix matrix)
			{
			return new SkiaSharp.SKMatrix()
				{
				Persp2 = 1,
				ScaleX = (float) matrix.M11,
				SkewX = (float) matrix.M21,

				SkewY = (float) matrix.M12,
				ScaleY = (float) matrix.M22,

				TransX = (float) matrix.TX,
				TransY = (float) matrix.TY
				};
			}

		/// <summary>
		/// Narrows each double to float in order; an empty input gives an empty array.
		/// </summary>
		internal static float[] ToFloatArray(double[] values)
		{
			var result = new float[values.Length];

			for (var i = 0; i < values.Length; i++)
				result[i] = (float) values[i];

			return result;
		}

		/// <summary>
		/// Reads one bit per pixel, most significant bit first, with each row padded to whole
		/// bytes. Every pixel takes its RGB from maskColor[0..2]. Alpha is maskColor[3] where the
		/// bit is 1 and 0 where it is 0. For width 10, rowStride is 2; pixel 9 of row 1 is at i=8,
		/// byte offset 3, shift 6.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> DecodeStencilMask (GraphicImage image, byte[] maskColor) {
			var visualImage = image.Image as ImageRenderingSurface;
			var sourceImage = visualImage.VisualImage.ImageStream as PdfImageStream;

			var width = visualImage.Width;
			var height = visualImage.Height;
			int bit;
			int i, j;
			byte color;

			var imageStrip = sourceImage.Strips[0];

			var rowStride = (width + 7) / 8;

			var renderingSurface = new PdfArgbRenderingSurface<int> (width, height);
			var decodedStrip = renderingSurface.Bitmap;

			for (j = 0; j < height; j++)
				{
				for (i = 0; i < width; i += 8)
					{
					var srcOffset = j * rowStride + i / 8;

					// The last byte of a row can hold fewer than eight pixels, so its padding bits
					// are never read.
					var c = Math.Min (width - i, 8);

					for (bit = 0; bit < c; bit++)
						{
						color = (byte) ((imageStrip[srcOffset] >> (7 - bit)) & 0x01);

						// Multiplication binds tighter than the shift, so alpha is
						// (maskColor[3]·bit) << 24; an alpha of 128 or more yields a negative int
						// with the intended bit pattern.
						decodedStrip[j * width + i + bit] =
							(maskColor[3] * color << 24) + (maskColor[0] << 16) + (maskColor[1] << 8) + maskColor[2];
						}
					}
				}

			return renderingSurface;
		}

		/// <summary>
		/// The palette holds four bytes per entry, read as red, green, blue and alpha, and each is
		/// packed into one ARGB int. Only depths 8, 4, 2 and 1 write pixels; any other depth
		/// returns the surface unwritten.
		/// </summary>
		internal static PdfArgbIntRenderingSurface DecodeIndexedImage (GraphicImage image) {
			var visualImage = image.Image as ImageRenderingSurface;
			var sourceImage = visualImage.VisualImage.ImageStream as PdfImageStream;

			var width = visualImage.Width;
			var height = visualImage.Height;
			int bit;
			int i, j;

			var palette = visualImage.VisualImage.Palette;

			var renderingSurface = new PdfArgbIntRenderingSurface (width, height);
			var decodedStrip = renderingSurface.Bitmap;

			var imageStrip = sourceImage.Strips[0];

			switch (visualImage.VisualImage.BitsPerComponent)
				{
				case 8:
					{
					for (j = 0; j < height; j++)
						{
						for (i = 0; i < width; i++)
							{
							// At 8 bits each pixel is one byte with no row padding, so the source
							// index equals the destination index.
							var value = imageStrip[j * width + i];

							decodedStrip[j * width + i] = (palette[4 * value + 3] << 24) + (palette[4 * value] << 16) + (palette[4 * value + 1] << 8) + palette[4 * value + 2];
							}
						}

					break;
					}
				case 1:
					{
					// At 1 bit, rows are padded to bytes; width 5 gives rowStride 1 and three
					// unused low bits.
					var rowStride = (width + 7) / 8;

					var endBit = 8;

					var value = 0;

					for (j = 0; j < height; j++)
						{
						for (i = 0; i < width; i += 8)
							{
							var srcOffset = j * rowStride + i / 8;

							endBit = Math.Min (width - i, 8);

							for (bit = 0; bit < endBit; bit++)
								{
								value = (imageStrip[srcOffset] >> (7 - bit)) & 0x01;

								decodedStrip[j * width + i + bit] = (palette[4 * value + 3] << 24) + (palette[4 * value] << 16) + (palette[4 * value + 1] << 8) + palette[4 * value + 2];
								}
							}
						}

					break;
					}
				case 2:
					{
					// Four pixels per byte, the first in the top two bits. For width 6, rowStride
					// is 2; pixel 5 of row j is at i=4, byte j·2+1, shift 4.
					var rowStride = (width + 3) / 4;

					var value = 0;

					for (j = 0; j < height; j++)
						{
						for (i = 0; i < width; i += 4)
							{
							var srcOffset = j * rowStride + i / 4;

							var endBit = Math.Min (width - i, 4);

							for (bit = 0; bit < endBit; bit++)
								{
								value = (imageStrip[srcOffset] >> (2 * (3 - bit))) & 0x03;

								decodedStrip[j * width + i + bit] = (palette[4 * value + 3] << 24) + (palette[4 * value] << 16) + (palette[4 * value + 1] << 8) + palette[4 * value + 2];
								}
							}
						}

					break;
					}
				case 4:
					{
					// Two pixels per byte, high nibble first; width 3 gives rowStride 2, leaving
					// the low nibble of each row's second byte unused.
					var rowStride = (width + 1) / 2;

					var value = 0;

					for (j = 0; j < height; j++)
						{
						for (i = 0; i < width; i += 2)
							{
							var srcOffset = j * rowStride + i / 2;

							var endBit = Math.Min (width - i, 2);

							for (bit = 0; bit < endBit; bit++)
								{
								value = (imageStrip[srcOffset] >> (4 * (1 - bit))) & 0x0F;

								decodedStrip[j * width + i + bit] = (palette[4 * value + 3] << 24) + (palette[4 * value] << 16) + (palette[4 * value + 1] << 8) + palette[4 * value + 2];
								}
							}
						}

					break;
					}
				}

			return renderingSurface;
		}
	}

	class ResourceStrings
	{
		/// <summary>
		/// Filled once by the static constructor; GetString indexes into it.
		/// </summary>
		internal static byte[] data;

		static ResourceStrings ()
			{
			if (data == null)
				{
				// The manifest resource name is stored as Base64 and turned back into UTF-8 text
				// before the lookup.
				string name = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				byte[] bnameArray = Convert.FromBase64String (name);
				name = Encoding.UTF8.GetString (bnameArray, 0, bnameArray.Length);
				Stream file = Assembly.GetExecutingAssembly ().GetManifestResourceStream (name);
				data = ResourceDecoder.Decode (97, file);
				}
			}

		/// <summary>
		/// The first byte's top bits choose the prefix size. 0xxxxxxx is a one-byte length (0–127),
		/// 10xxxxxx a two-byte 14-bit length, and 11xxxxxx a four-byte 30-bit length. The length
		/// counts bytes of UTF-16 text. For example, prefix 0x81 0x04 gives (0x01 &lt;&lt; 8) |
		/// 0x04 = 260 bytes, which is 130 characters starting two bytes after the prefix.
		/// </summary>
		internal static string GetString (int offset) {
			int length = 0;
			if ((data[offset] & 0x80) == 0)
				{
				length = data[offset];
				offset++;
				}
			else if ((data[offset] & 0x40) == 0)
				{
				length = (data[offset] & (~0xC0)) << 8;
				length |= data[offset + 1];
				offset += 2;
				}
			else
				{
				length = (data[offset] & (~0xC0)) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
				}

			// A zero length returns an empty string without reading any text bytes.
			if (length < 1)
				return string.Empty;

			string dst = Encoding.Unicode.GetString (data, offset, length);
			return dst;
			}
	}

	/// <summary>
	/// One mesh point, already transformed by the caller's matrix, with colour channels scaled to
	/// 0–1.
	/// </summary>
	class MeshVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}

	class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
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
		private BitStreamReader reader;

		internal bool NoMoreData
			{
			get { return reader.NoMoreData; }
			}

		/// <summary>
		/// Fails for a non-stream shading, zero bit widths, more than eight colour components (the
		/// size of ReadColor's buffer) or a Decode array of the wrong length. With shading
		/// functions, each vertex carries a single value, so the count drops to 1. For example,
		/// DeviceRGB without functions needs 4 + 3·2 = 10 Decode numbers, and with functions it
		/// needs 6.
		/// </summary>
		internal bool Initialize (GraphicShading shading)
			{
			var cosShading = shading.CosShading as PdfCosStream;
			if (cosShading == null)
				return false;

			bitsPerCoordinate = (int) cosShading.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) cosShading.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) cosShading.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
				return false;

			if (shading.Functions.Length != 0)
				componentCount = 1;

			// In C#, 1 << 32 equals 1, so 32 bits is special-cased to -1, which ReadCoordinates
			// casts to uint 0xFFFFFFFF.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = cosShading[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;

			xMin = decode.GetElementAsNumber (0);
			xMax = decode.GetElementAsNumber (1);
			yMin = decode.GetElementAsNumber (2);
			yMax = decode.GetElementAsNumber (3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (var i = 0; i < componentCount; i++)
				{
				componentMin[i] = decode.GetElementAsNumber (i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber (i * 2 + 5);
				}

			reader = new BitStreamReader (cosShading.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
			}

		/// <summary>
		/// Only the low two bits are kept, so flags are always 0–3.
		/// </summary>
		private int ReadFlag ()
			{
			return reader.ReadBits (bitsPerFlag) & 0x3;
			}

		private void ReadCoordinates (ref double x, ref double y)
			{
			// Maps the raw value linearly onto the Decode range; with 8 bits and range [0,100],
			// raw 51 gives 20. The uint casts keep raw values with the top bit set positive.
			x = xMin + (uint) reader.ReadBits (bitsPerCoordinate) * (xMax - xMin) / (uint) maxCoordinateValue;
			y = yMin + (uint) reader.ReadBits (bitsPerCoordinate) * (yMax - yMin) / (uint) maxCoordinateValue;
			}

		private void ReadColor (ref double red, ref double green, ref double blue, int colorCount)
			{
			var i = 0;

			var colors = new double[8];

			for (i = 0; i < componentCount; i++)
				colors[i] = componentMin[i] + reader.ReadBits (bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;

			var rgb = new byte[3];

			// One function maps the value to every component; several functions each yield one
			// component from the same input.
			if (functions.Length == 1)
				colors = functions[0].Calculate (colors);
			else if (functions.Length > 1)
				{
				var input = colors;
				colors = new double[8];
				for (i = 0; i < functions.Length; i++)
					colors[i] = functions[i].Calculate (input)[0];
				}

			colorSpace.ConvertToRgb (colors, 0, rgb, 0, colorCount);

			// ConvertToRgb fills bytes, which are scaled here to 0–1.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
			}

		/// <summary>
		/// Reads the flag, coordinates and colour in that order, then skips to the next byte
		/// boundary so the next vertex starts on a whole byte. The flag is returned, not acted on.
		/// </summary>
		internal int ReadVertex (MeshVertex vertex, PdfMatrix matrix, int colorCount) {
			var flags = ReadFlag ();

			ReadCoordinates (ref vertex.X, ref vertex.Y);
			matrix.TransformPoint (ref vertex.X, ref vertex.Y);

			ReadColor (ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

			// Drops any leftover bits of the current byte.
			reader.ByteAlign();

			return flags;
			}

		/// <summary>
		/// Reads vertices with no flag field into vertices[start..start+count); the entries must
		/// already exist. On running out of data it returns false, keeping the vertices already
		/// read.
		/// </summary>
		internal bool ReadVertices (MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount) {
			for (var i = start; i < start + count; i++)
				{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates (ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint (ref vertices[i].X, ref vertices[i].Y);

				ReadColor (ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);

				reader.ByteAlign();
				}

			return true;
			}
	}

	/// <summary>
	/// Skips three bytes, then complements the next byte as a 16-bit value. If bit 0x20 of that
	/// result is set, every remaining byte is inverted. For example, header 0xDF becomes 0xFF20, so
	/// inversion applies, while 0xFF becomes 0xFF00, so it does not.
	/// </summary>
	class ResourceDecoder
	{
		internal static byte[] Decode (long key, Stream stream) {
			for (var i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			var hdr = (ushort) stream.ReadByte();
			hdr = (ushort) ~hdr;

			// The buffer is sized from Length and Position, so the stream must support seeking.
			var data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);

			if ((hdr & 0x20) != 0)
				{
				for (int i = 0; i < data.Length; i++)
					data[i] = (byte) ~data[i];
				}

			return data;
			}
	}
}

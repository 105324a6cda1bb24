/*
 * Converts the library's path, matrix and blend-mode data into Core Graphics types, fills and
 * tiles RGBA byte buffers, loads a string table from an embedded resource, and reads mesh-shading
 * vertices from a bit stream. StringResources builds its table once, in its static constructor, by
 * passing the manifest resource stream to ResourceDecoder.Decode; GetString then reads
 * length-prefixed UTF-16 strings out of that buffer. MeshShadingReader keeps the Decode ranges,
 * bit widths, color space and functions from a successful Init. ReadFlaggedVertex and ReadVertices
 * depend on that state: they read coordinates, map them into those ranges, transform them by the
 * matrix, and convert their color to RGB in MeshVertex.
 */
using CoreGraphics;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class GraphicsConverter
	{
		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart and takes point pairs from Points,
		/// starting at PointsStart. For example, MoveTo followed by CurveTo consumes 2 and then 6
		/// doubles.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath path)
		{
			var retval = new CGPath();

			// x and y track the current point, which CurveToV needs as its first control point.
			float x = 0;
			float y = 0;
			float control1X;
			float control1Y;
			float control2X;
			float control2Y;
			float endX;
			float endY;
			int pointIndex = path.PointsStart;
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; ++operatorIndex)
			{
				switch (path.Operators[operatorIndex])
				{
					case GraphicPathOperator.MoveTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						retval.MoveToPoint(x, y);
						break;
					case GraphicPathOperator.LineTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						retval.AddLineToPoint(x, y);
						break;
					case GraphicPathOperator.CurveTo:
						control1X = (float)path.Points[pointIndex++];
						control1Y = (float)path.Points[pointIndex++];
						control2X = (float)path.Points[pointIndex++];
						control2Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						retval.AddCurveToPoint(control1X, control1Y, control2X, control2Y, endX, endY);
						x = endX;
						y = endY;
						break;
					case GraphicPathOperator.CurveToV:
						control2X = (float)path.Points[pointIndex++];
						control2Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						// In the V form, the first control point is the current point.
						retval.AddCurveToPoint(x, y, control2X, control2Y, endX, endY);
						x = endX;
						y = endY;
						break;
					case GraphicPathOperator.CurveToY:
						control1X = (float)path.Points[pointIndex++];
						control1Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						// In the Y form, the second control point equals the end point.
						retval.AddCurveToPoint(control1X, control1Y, endX, endY, endX, endY);
						x = endX;
						y = endY;
						break;
					// Consumes no points and leaves x and y unchanged.
					case GraphicPathOperator.ClosePath:
						retval.CloseSubpath();
						break;
				}
			}
			return retval;
		}

		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			// Maps M11, M12, M21 and M22 to A–D and TX/TY to the translation, narrowing each
			// double to float.
			return new CGAffineTransform() { A = (float)matrix.M11, B = (float)matrix.M12, C = (float)matrix.M21, D = (float)matrix.M22, Tx = (float)matrix.TX, Ty = (float)matrix.TY };
		}

		/// <summary>
		/// Sets the first min(32, length) bytes one at a time, then copies the filled prefix
		/// forward in doubling blocks. For length 100, it sets 32 bytes, copies 32 bytes to index
		/// 32, then copies min(64, 36) bytes to index 64. An empty buffer is left untouched.
		/// </summary>
		internal static void FillBytes(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int count = (blockSize < buffer.Length ? blockSize : buffer.Length);

			// Set initial values. 
			while (index < count)
			{
				buffer[index++] = value;
			}

			count = buffer.Length;

			// Loop copy segments. 
			while (index < count)
			{
				// The source range 0..blockSize is already filled, because index equals blockSize
				// on every pass.
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, count - index));

				index += blockSize;

				blockSize *= 2;// data size copy improvement. 
			}
		}

		/// <summary>
		/// Casts element by element; an empty input gives an empty array.
		/// </summary>
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			var retval = new nfloat[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				retval[i] = (nfloat)values[i];
			}

			return retval;
		}

		/// <summary>
		/// Fills target row i with tile row (i mod tile height), repeated across the width at 4
		/// bytes per pixel. Both bitmaps are addressed as width*4 bytes per row. For a target width
		/// of 10 and a tile width of 4, it copies 4, 4 and 2 pixels at j = 0, 4 and 8.
		/// </summary>
		internal static void TileBitmap(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
		{
			Byte[] sourceBitmap = target.Bitmap;
			int sourceBitmapWidth = target.Width;
			int sourceBitmapHeight = target.Height;

			Byte[] tileBitmap = tile.Bitmap;
			int tileBitmapWidth = tile.Width;
			int tileBitmapHeight = tile.Height;

			for (int i = 0; i < sourceBitmapHeight; i++)
			{
				var j = 0;
				while (j < sourceBitmapWidth)
				{
					Buffer.BlockCopy(tileBitmap, (i % tileBitmapHeight) * tileBitmapWidth * 4, sourceBitmap, (i * sourceBitmapWidth + j) * 4, Math.Min(tileBitmapWidth, sourceBitmapWidth - j) * 4);

					j += tileBitmapWidth;
				}
			}
		}

		/// <summary>
		/// Any blend mode not listed, Normal included, yields CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
		{
			CGBlendMode retval = CGBlendMode.Normal;

			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					retval = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					retval = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					retval = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					retval = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					retval = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					retval = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					retval = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					retval = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					retval = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					retval = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					retval = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					retval = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					retval = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					retval = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					retval = CGBlendMode.Luminosity;
					break;
			}

			return retval;
		}
	}

	internal class StringResources
	{
		/// <summary>
		/// Decoded resource bytes, set once by the static constructor and read by GetString.
		/// </summary>
		static internal byte[] data;

		static StringResources()
		{
			if (data is null)
			{
				// The resource name is stored Base64-encoded and is turned into a UTF-8 string
				// before lookup.
				var resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				var resourceNameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
				var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97L, resourceStream);
			}
		}

		/// <summary>
		/// The length prefix depends on the top bits of the first byte. If bit 7 is clear, that
		/// byte is the length (0–127). A 10 prefix gives a 14-bit length over two bytes, and a 11
		/// prefix gives a 30-bit length over four bytes. The length counts bytes of UTF-16
		/// little-endian text. For example, 0x81 0x04 gives a length of 260, so the text is 130
		/// characters and starts at offset+2.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;

			if ((StringResources.data[offset] & 0x80) == 0)
			{
				length = StringResources.data[offset];

				offset += 1;
			}
			else if ((StringResources.data[offset] & 0x40) == 0)
			{
				length = (StringResources.data[offset] & ~0x80) << 8;

				length |= StringResources.data[offset + 1];

				offset += 2;
			}
			else
			{
				length = (StringResources.data[offset] & ~0xC0) << 24;

				length |= StringResources.data[offset + 1] << 16;
				length |= StringResources.data[offset + 2] << 8;
				length |= StringResources.data[offset + 3];

				offset += 4;
			}

			// A zero length returns the empty string without decoding.
			if (length < 1)
			{
				return String.Empty;
			}

			string retval = Encoding.Unicode.GetString(StringResources.data, offset, length);

			return retval;
		}
	}

	/// <summary>
	/// Position after the matrix transform, and RGB channels scaled to 0..1.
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
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		/// <summary>
		/// Equals 2^bits − 1. For 32 bits it is stored as all-ones and read back through uint in
		/// ReadCoordinates.
		/// </summary>
		int maxCoordinateValue;
		int maxComponentValue;
		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMin;
		double[] componentMax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader bitReader;

		internal bool NoMoreData
		{
			get
			{
				return bitReader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false if the shading is not a stream, if either bit width is zero, if there are
		/// more than 8 color components, or if Decode has the wrong length. When functions are
		/// present, one input component is read instead of the color space's count. For example,
		/// RGB without functions needs 4+3*2 = 10 Decode entries; with functions it needs 6.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream is null)
			{
				return false;
			}

			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
			{
				return false;
			}

			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// In C# the shift count is masked to 5 bits, so 1 << 32 would be 1; a width of 32 is
			// therefore handled separately.
			maxCoordinateValue = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : unchecked((int)0xFFFFFFFF));
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray shadingDecode = shadingStream[PdfNames.Decode] as PdfCosArray;

			if (shadingDecode is null || shadingDecode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = shadingDecode.GetElementAsNumber(0);
			xMax = shadingDecode.GetElementAsNumber(1);
			yMin = shadingDecode.GetElementAsNumber(2);
			yMax = shadingDecode.GetElementAsNumber(3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = shadingDecode.GetElementAsNumber(i * 2 + 4);

				componentMax[i] = shadingDecode.GetElementAsNumber(i * 2 + 5);
			}

			// All reads go through this reader, so no read method may run before Init has
			// succeeded.
			bitReader = new BitStreamReader(shadingStream.DecodedStream);

			bitReader.Init();

			colorSpace = shading.ColorSpace;

			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0–3.
			return bitReader.ReadBits(bitsPerFlag) & 0x03;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly into [xMin, xMax]. With 8 bits and a range of 0–100, raw
			// 51 gives 20 and raw 255 gives 100. The uint casts keep 32-bit raw values and the
			// all-ones maximum positive.
			x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;

			y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;

			// Eight slots match the component limit enforced in Init.
			var colorComponents = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				colorComponents[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			var colorRgbComponents = new byte[3];

			if (functions.Length == 1)
			{
				colorComponents = functions[0].Calculate(colorComponents);
			}
			else if (functions.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one.
				double[] input = colorComponents;
				colorComponents = new double[8];
				for (i = 0; i < functions.Length; i++)
					colorComponents[i] = functions[i].Calculate(input)[0];
			}

			// Produces three 0–255 bytes, which are then scaled to 0..1.
			colorSpace.ConvertToRgb(colorComponents, 0, colorRgbComponents, 0, count);

			red = colorRgbComponents[0] / 255.0;
			green = colorRgbComponents[1] / 255.0;
			blue = colorRgbComponents[2] / 255.0;
		}

		/// <summary>
		/// Reads in stream order: flag, then x and y, then color components, then byte alignment.
		/// The flag is returned to the caller.
		/// </summary>
		internal int ReadFlaggedVertex(MeshVertex vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

			// Skips the remaining bits so the next vertex starts on a byte boundary.
			bitReader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start..start+length) without reading flags. Every entry in that range
		/// must already be a MeshVertex. It returns false if data runs out before a vertex, and
		/// vertices read before that point stay filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (bitReader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);

				bitReader.ByteAlign();
			}

			return true;
		}
	}

	/// <summary>
	/// Skips three bytes, reads the fourth as a flag, and returns the rest of the stream. Length
	/// and Position must be available, so the stream has to support seeking.
	/// </summary>
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
			{
				int dummyVariable = stream.ReadByte();
			}

			ushort xorByte = (ushort)stream.ReadByte();
			// After the inversion, bit 0x20 is set exactly when it was clear in the stored byte;
			// in that case every remaining byte is bitwise inverted.
			xorByte = (ushort)~xorByte;

			var retval = new byte[stream.Length - stream.Position];

			int bytesRead = stream.Read(retval, 0, retval.Length);

			if ((xorByte & 0x0020) != 0)
			{
				for (int j = 0; j < retval.Length; j++)
				{
					retval[j] = (byte)~retval[j];
				}
			}
			return retval;
		}
	}
}

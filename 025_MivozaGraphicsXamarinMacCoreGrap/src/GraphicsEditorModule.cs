/*
 * Bridges the rendering library's path, matrix and blend-mode types to Core Graphics, and supplies
 * byte-level helpers for filling and tiling RGBA bitmaps. ToCGPath walks a GraphicPath's operator
 * codes in order and takes a fixed number of coordinates from the shared points array for each
 * code. StringTable holds a byte table filled once in its static constructor and reads
 * length-prefixed UTF-16 strings from it by offset. ShadingVertexReader needs a successful Init
 * before any read. It then decodes packed mesh-shading vertices, each made of an optional flag,
 * two scaled coordinates and a color converted to RGB, and byte-aligns after each vertex.
 */
using CoreGraphics;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class VersionInfo
	{
		private const string ProductVersion = "15.0.0";

		internal const string AssemblyVersion = "15.0.0.0";

		internal const string FileVersion = "15.0.0";
	}
	internal class CoreGraphicsHelper
	{

		/// <summary>
		/// Reads Operators from OperatorsStart for OperatorsCount entries while pointIndex advances
		/// through Points from PointsStart. Codes 0 and 1 take two numbers, 2 takes six, 3 and 4
		/// take four, and 5 takes none, so the two arrays must agree or every later segment reads
		/// the wrong coordinates.
		/// </summary>
		internal static global::CoreGraphics.CGPath ToCGPath(GraphicPath graphicPath)
		{
			global::CoreGraphics.CGPath path = new global::CoreGraphics.CGPath();
			// Tracks the last end point because code 3 uses it as its first control point; a path
			// that opens with such a curve starts from the origin.
			float currentX = 0f;
			float currentY = 0f;
			float x1;
			float y1;
			float x2;
			float y2;
			float x3;
			float y3;
			int pointIndex = graphicPath.PointsStart;
			int operatorIndex = graphicPath.OperatorsStart;
			while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				switch (graphicPath.Operators[operatorIndex])
				{
					case 0:
						currentX = (float)graphicPath.Points[pointIndex++];
						currentY = (float)graphicPath.Points[pointIndex++];
						path.MoveToPoint(currentX, currentY);
						break;
					case 1:
						currentX = (float)graphicPath.Points[pointIndex++];
						currentY = (float)graphicPath.Points[pointIndex++];
						path.AddLineToPoint(currentX, currentY);
						break;
					case 2:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					// In this curve the first control point is the current point: with current
					// (0,0) and points 10,0,10,10, the control points are (0,0) and (10,0) and the
					// curve ends at (10,10).
					case 3:
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					// In this curve the second control point is the same as the end point.
					case 4:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 5:
						path.CloseSubpath();
						break;
				}
				operatorIndex++;
			}
			return path;
		}

		/// <summary>
		/// Copies the six matrix entries one to one, M11 to M22 into A to D and TX, TY into the
		/// translation, narrowing each to float.
		/// </summary>
		internal static global::CoreGraphics.CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			return new global::CoreGraphics.CGAffineTransform
			{
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY
			};
		}

		/// <summary>
		/// Sets the first 32 bytes, or fewer if the buffer is shorter, directly, then doubles the
		/// filled prefix by copying it forward. For a 100-byte buffer, 32 bytes are set, those 32
		/// are copied to offset 32, then the first 36 bytes are copied to offset 64.
		/// </summary>
		internal static void FillBytes(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int limit = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (index < limit)
			{
				buffer[index++] = value;
			}
			// On each pass index equals blockSize, so the source range starting at 0 is already
			// filled and never overlaps its target.
			limit = buffer.Length;
			while (index < limit)
			{
				System.Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, limit - index));
				index += blockSize;
				blockSize *= 2;
			}
		}
		/// <summary>
		/// Narrows each double to nfloat in order; an empty input gives an empty array.
		/// </summary>
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)values[i];
			}
			return result;
		}
		/// <summary>
		/// Treats both bitmaps as 4 bytes per pixel with no row padding. Each target row takes tile
		/// row row % tileHeight and repeats it across, with a shorter last piece: target width 10
		/// and tile width 4 copy 4, 4 and 2 pixels at columns 0, 4 and 8.
		/// </summary>
		internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
		{
			byte[] targetBitmap = ((PdfByteRenderingSurface)target).Bitmap;
			int targetWidth = ((PdfRenderingSurface)target).Width;
			int targetHeight = ((PdfRenderingSurface)target).Height;
			byte[] tileBitmap = ((PdfByteRenderingSurface)tile).Bitmap;
			int tileWidth = ((PdfRenderingSurface)tile).Width;
			int tileHeight = ((PdfRenderingSurface)tile).Height;
			for (int row = 0; row < targetHeight; row++)
			{
				int column = 0;
				while (column < targetWidth)
				{
					System.Buffer.BlockCopy(tileBitmap, row % tileHeight * tileWidth * 4, targetBitmap, (row * targetWidth + column) * 4, Math.Min(tileWidth, targetWidth - column) * 4);
					column += tileWidth;
				}
			}
		}
		/// <summary>
		/// Maps each listed PDF blend mode to the Core Graphics mode of the same name; any other
		/// value, Normal included, yields Normal.
		/// </summary>
		internal static global::CoreGraphics.CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
		{
			global::CoreGraphics.CGBlendMode result = global::CoreGraphics.CGBlendMode.Normal;
			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					result = global::CoreGraphics.CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					result = global::CoreGraphics.CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					result = global::CoreGraphics.CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					result = global::CoreGraphics.CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					result = global::CoreGraphics.CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					result = global::CoreGraphics.CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					result = global::CoreGraphics.CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					result = global::CoreGraphics.CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					result = global::CoreGraphics.CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					result = global::CoreGraphics.CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					result = global::CoreGraphics.CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					result = global::CoreGraphics.CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					result = global::CoreGraphics.CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					result = global::CoreGraphics.CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					result = global::CoreGraphics.CGBlendMode.Luminosity;
					break;
			}
			return result;
		}
	}
	/// <summary>
	/// Holds a byte table that the static constructor fills once, from an embedded resource stream
	/// passed through MemoryManager.InsertComponent; GetString reads from it.
	/// </summary>
	internal class StringTable
	{
		internal static byte[] data;


		static StringTable()
		{
			if (data == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				byte[] bytes = System.Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				data = MemoryManager.InsertComponent(97L, manifestResourceStream);
			}
		}
		/// <summary>
		/// Reads a byte-length prefix, then decodes that many bytes as UTF-16 little-endian. A
		/// first byte below 128 is the length itself. A first byte with top bits 10 starts a
		/// two-byte big-endian length with bit 7 cleared, and 11 starts a four-byte length with the
		/// top two bits cleared: 0x81 0x04 gives 260 bytes, or 130 characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else
			{
				if ((data[offset] & 64) == 0)
				{
					length = (data[offset] & -129) << 8;
					length |= data[offset + 1];
					offset += 2;
				}
				else
				{
					length = (data[offset] & -193) << 24;
					length |= data[offset + 1] << 16;
					length |= data[offset + 2] << 8;
					length |= data[offset + 3];
					offset += 4;
				}
			}
			// A zero length returns an empty string without decoding.
			if (length < 1)
			{
				return string.Empty;
			}
			string @string = System.Text.Encoding.Unicode.GetString(data, offset, length);
			return @string;
		}

	}
	/// <summary>
	/// After ReadColor each channel lies between 0 and 1, and X and Y have already been passed
	/// through the caller's matrix.
	/// </summary>
	internal class ShadingVertex
	{
		internal double X;

		internal double Y;

		internal double Red;

		internal double Green;

		internal double Blue;
	}
	internal class ShadingVertexReader
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		/// <summary>
		/// All ones at the coordinate width. The 32-bit case stores -1 because 1 &lt;&lt; 32 on an
		/// int wraps to 1; the uint cast in ReadCoordinates turns -1 into 4294967295.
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

		private BitStreamReader reader;

		internal bool NoMoreData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}
		/// <summary>
		/// Returns false and leaves the reader unset when the shading is not a stream,
		/// BitsPerCoordinate is missing or zero, there are more than eight color components, or the
		/// Decode array length is not 4 plus two per component.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor uses fixed eight-slot arrays, so more components would not fit.
			if (this.componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries one parametric value instead of full
			// color components.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			this.maxCoordinateValue = ((this.bitsPerCoordinate != 32) ? ((1 << this.bitsPerCoordinate) - 1) : -1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// For example, three RGB components need 4 + 6 = 10 entries: the x range, the y range,
			// then a min and max for each component.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xMin = pdfCosArray.GetElementAsNumber(0);
			this.xMax = pdfCosArray.GetElementAsNumber(1);
			this.yMin = pdfCosArray.GetElementAsNumber(2);
			this.yMax = pdfCosArray.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(pdfCosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}
		/// <summary>
		/// Masks to the low two bits, so a wider flag field still gives a value from 0 to 3.
		/// </summary>
		private int ReadFlag()
		{
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw integer range linearly onto the Decode range: with 8 bits, raw 0 gives
			// xMin and raw 255 gives xMax.
			x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)(uint)this.maxCoordinateValue;
			y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)(uint)this.maxCoordinateValue;
		}
		/// <summary>
		/// Decodes each component into its Decode range, runs the functions if there are any,
		/// converts through the color space to three RGB bytes and scales them to between 0 and 1.
		/// convertCount goes to ConvertToRgb unchanged.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int convertCount)
		{
			int i;
			double[] array = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				array[i] = this.componentMin[i] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponentValue;
			}
			byte[] array2 = new byte[3];
			if (this.functions.Length == 1)
			{
				array = this.functions[0].Calculate(array);
			}
			else if (this.functions.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one.
				double[] input = array;
				array = new double[8];
				for (i = 0; i < this.functions.Length; i++)
					array[i] = this.functions[i].Calculate(input)[0];
			}
			this.colorSpace.ConvertToRgb(array, 0, array2, 0, convertCount);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}
		/// <summary>
		/// Returns the flag that precedes the vertex; the byte align after the color makes the next
		/// vertex start on a byte boundary.
		/// </summary>
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int convertCount)
		{
			int result = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, convertCount);
			this.reader.ByteAlign();
			return result;
		}
		/// <summary>
		/// Reads count vertices with no flags into slots from start onward, and those slots must
		/// already hold ShadingVertex objects. It returns false as soon as the stream runs out,
		/// leaving earlier slots filled and later ones untouched.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int convertCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, convertCount);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

/*
 * Reads the vertex data of a PDF mesh shading bit by bit from the shading's decoded stream. Init
 * must run first: it takes the bit widths and the Decode ranges from the stream dictionary, sets
 * up the bit reader and keeps the colour space and functions. ReadVertex then reads a flag and one
 * vertex, and ReadVertices reads a run of vertices without flags. For each vertex the raw
 * coordinates are scaled into the Decode range and passed through the matrix. The colour is
 * scaled, run through the shading functions if there are any, and converted to RGB fractions, and
 * the reader then skips to the next byte boundary.
 */
using Android.Graphics;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// Largest raw value that fits in bitsPerCoordinate bits; the divisor that maps raw
		/// coordinates onto the Decode range.
		/// </summary>
		private int maxCoordinate;
		private int maxComponent;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		/// <summary>
		/// Per-component Decode ranges, filled from Decode pairs after the four coordinate entries.
		/// </summary>
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal bool NoMoreData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, and leaves the reader unusable, when the shading is not a stream, a
		/// coordinate or component bit width is zero, the colour space has more than 8 components,
		/// or Decode has the wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			// Eight is the size of the fixed buffer that ReadColor decodes into.
			if (componentCount > 8)
				return false;

			// With functions, each vertex carries a single parametric value instead of colour
			// components, so only one Decode pair is expected.
			if (shading.Functions.Length > 0)
				componentCount = 1;

			// For 8 bits this is 255. A C# int shift masks its count to 5 bits, so 1 << 32 would
			// give 1; -1 is used instead, and the uint cast in ReadCoordinates turns it into
			// 4294967295.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

			// Four coordinate bounds plus a min/max pair per component: 3 components need 10
			// entries, and 1 parametric value needs 6.
			if (decode == null || decode.Length != (4 + componentCount * 2))
				return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the two low bits are kept, so flags range from 0 to 3 whatever BitsPerFlag is.
			return (reader.ReadBits(bitsPerFlag) & 0x03);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// With 8 bits, raw 128 and an x range of 0 to 100: 0 + 128 * 100 / 255 ≈ 50.2.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
		}

		/// <summary>
		/// The count argument is passed straight to ConvertToRgb, and only the first three output
		/// bytes are read back.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			var decoded = new double[8];

			for (i = 0; i < this.componentCount; i++)
			{
				// With 8 bits, raw 255 and a range of 0 to 1: 0 + 255 * 1 / 255 = 1.0.
				decoded[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent);
			}

			var buffer = new byte[3];
			// A single function yields all components; an array holds one function per component.
			if (functions.Length == 1)
				decoded = functions[0].Calculate(decoded);
			else if (functions.Length > 1)
			{
				// The inputs are kept aside so that every function sees the same values, and only
				// the first output of function i goes into slot i.
				var input = decoded;
				decoded = new double[8];
				for (i = 0; i < functions.Length; i++)
					decoded[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(decoded, 0, buffer, 0, count);

			// Bytes are scaled into 0..1, so 255 becomes 1.0 and 51 becomes 0.2.
			red = buffer[0] / 255.0;
			green = buffer[1] / 255.0;
			blue = buffer[2] / 255.0;
		}

		/// <summary>
		/// Fills the given point in place and returns its 0–3 flag; the point receives transformed
		/// coordinates and an RGB colour.
		/// </summary>
		internal int ReadVertex(MeshVertex point, PdfMatrix matrix, int verticesCount)
		{
			int flags = ReadFlag();

			ReadCoordinates(ref point.X, ref point.Y);
			matrix.TransformPoint(ref point.X, ref point.Y);
			ReadColor(ref point.Red, ref point.Green, ref point.Blue, verticesCount);

			// Every vertex record starts on a byte boundary, so leftover padding bits are dropped
			// before the next read.
			reader.ByteAlign();

			return flags;
		}

		/// <summary>
		/// Reads verticesCount vertices without flags into vertices[offset] onward. The elements
		/// must already exist, because they are filled through ref. Returns false as soon as the
		/// data runs out, leaving the remaining slots unchanged; flags is passed on as the count
		/// for ReadColor.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int offset, int verticesCount, PdfMatrix matrix, int flags)
		{
			for (int i = offset; i < offset + verticesCount; i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, flags);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

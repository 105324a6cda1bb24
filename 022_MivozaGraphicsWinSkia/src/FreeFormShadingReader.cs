/*
 * Decodes packed vertex data from a shading stream. Initialize reads the bit widths and the Decode
 * array from the stream dictionary and opens a bit reader over the decoded data. It must return
 * true before any read, because the reader and the ranges are only set there. Each vertex read
 * scales its raw coordinates into the Decode ranges and maps them through the given matrix. Its
 * color passes through the shading functions when there are any, then becomes RGB fractions, and
 * the reader is byte-aligned afterwards.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
	internal class FreeFormShadingReader
	{
		private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
		private double xMin, xMax, yMin, yMax;
		private double[] componentMin, componentMax;

		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal FreeFormShadingReader()
		{

		}

		internal bool IsEndOfData => reader.NoMoreData;

		internal bool Initialize(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;
			if (stream == null) return false;

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			// A zero width cannot be read, and BitsPerCoordinate defaults to 0, so a stream
			// without that key is rejected.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8) return false;
			// With functions, each vertex carries one input value instead of color-space
			// components, so Decode holds a single component range.
			if (shading.Functions.Length != 0) componentCount = 1;

			// C# masks an int shift count to five bits, so 1 << 32 would give 1. The value -1 is
			// used instead, and the cast to uint in ReadCoordinates makes it 4294967295, the full
			// 32-bit range.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x range, the y range, then one pair per component; for example, 3
			// components need 10 numbers.
			if (decode == null || decode.Length != 4 + componentCount * 2) return false;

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

		private int ReadFlag() => reader.ReadBits(bitsPerFlag) & 3;

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Example: 8 bits give maxCoordinate 255, so with xMin 0 and xMax 100 a raw value of
			// 51 maps to 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int renderingIntent)
		{
			int i;
			var components = new double[8];
			// The buffer has 8 entries, which is why Initialize rejects more than 8 components.
			// Example: with 8 bits and range 0 to 1, a raw 128 gives 128/255, about 0.502.
			for (i = 0; i < componentCount; i++) components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			var rgb = new byte[3];
			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1) components = functions[0].Calculate(components);
			else if (functions.Length != 0)
			{
				var input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++) components[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag, position, and color of one vertex, and returns the flag's low two bits
		/// for the caller to interpret.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int renderingIntent)
		{
			var flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, renderingIntent);
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads vertices without flags into slots start through start+count-1, and each slot must
		/// already hold a MeshVertex. Returns false as soon as data runs out, leaving the earlier
		/// slots filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int renderingIntent)
		{
			for (int i = start; i < start + count; ++i)
			{
				if (reader.NoMoreData) return false;
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, renderingIntent);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

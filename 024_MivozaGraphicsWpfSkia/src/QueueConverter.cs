/*
 * Decodes mesh-shading vertices from a bit-packed stream. PrintPage must succeed first: it reads
 * the bit widths and Decode ranges and opens the bit reader. SortAction then reads one vertex with
 * a flag, and ReplaceBuilder reads a run of vertices without flags. Each vertex is scaled into the
 * Decode ranges and transformed by the matrix, and its color is turned into RGB through the
 * functions and color space.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;

using MivaFen.Rendering.Core;

using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class QueueConverter
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;
		private double minY;
		private double minX;
		private double maxX;
		private double maxY;
		private double[] minComponents;
		private double[] maxComponents;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal QueueConverter()
		{
		}

		internal bool SortEditor => reader.NoMoreData;

		/// <summary>
		/// Returns false when the shading is not a stream, a bit width is zero, the color space has
		/// more than eight components, or Decode does not hold four coordinate bounds plus one pair
		/// per component.
		/// </summary>
		internal bool PrintPage(GraphicShading shading)
		{
			if (!(shading.CosShading is PdfCosStream stream))
				return false;

			bitsPerCoordinate = (int) ((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) ((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) ((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
				return false;

			// With functions present, each vertex carries one input value instead of its color
			// components.
			if (shading.Functions.Length != 0)
				componentCount = 1;

			// Shifting by 32 would not give the intended value, so -1 is stored; the uint cast in
			// TestContext turns it into 4294967295, which is the 32-bit maximum.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			if (!(((PdfCosDictionary) stream)[PdfNames.Decode] is PdfCosArray decode) || decode.Length != 4 + componentCount * 2)
				return false;

			minX = decode.GetElementAsNumber(0);
			maxX = decode.GetElementAsNumber(1);
			minY = decode.GetElementAsNumber(2);
			maxY = decode.GetElementAsNumber(3);
			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];
			for (int index = 0; index < componentCount; index++)
			{
				minComponents[index] = decode.GetElementAsNumber(index * 2 + 4);
				maxComponents[index] = decode.GetElementAsNumber(index * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int UncheckDatabase()
		{
			// Masking keeps the flag between 0 and 3, whatever BitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void TestContext(ref double x, ref double y)
		{
			// Scaling is linear: with 8 bits and Decode 0 to 100, a raw value of 51 gives 51 × 100
			// / 255 = 20.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinate;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinate;
		}

		private void PrintToolbar(ref double red, ref double green, ref double blue, int colorCount)
		{
			// Eight slots cover the largest componentCount that PrintPage accepts; slots that are
			// not read stay 0.
			double[] components = new double[8];
			for (int index = 0; index < componentCount; index++)
				components[index] = minComponents[index] + reader.ReadBits(bitsPerComponent) * (maxComponents[index] - minComponents[index]) / maxComponent;

			byte[] rgb = new byte[3];
			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length != 0)
			{
				double[] input = components;
				components = new double[8];
				for (int index = 0; index < functions.Length; index++)
					components[index] = functions[index].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		internal int SortAction(ViewAttribute vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = UncheckDatabase();
			TestContext(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			PrintToolbar(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
			// Every vertex starts on a byte boundary, so any bits left over after its color are
			// dropped.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills count vertices from start and returns false as soon as the data runs out; vertices
		/// already read stay filled.
		/// </summary>
		internal bool ReplaceBuilder(ViewAttribute[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int index = start; index < start + count; index++)
			{
				if (reader.NoMoreData)
					return false;

				TestContext(ref vertices[index].X, ref vertices[index].Y);
				matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
				PrintToolbar(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, colorCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

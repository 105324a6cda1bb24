/*
 * Decodes vertices packed bit by bit in a PDF mesh shading stream into transformed points with RGB
 * colors. Load must succeed first: it takes the bit widths and Decode ranges from the stream
 * dictionary and opens one bit reader over the decoded stream, which every later read shares.
 * ReadVertex reads a flag, then coordinates scaled into the Decode range and passed through the
 * given matrix, then color components mapped through the last shading function, if any, and the
 * color space to RGB. ReadVertices fills a run of vertices the same way but reads no flags.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MeshShadingReader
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

		internal bool Load(GraphicShading shading)
		{
			var shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
			{
				return false;
			}

			// Without BitsPerCoordinate the default 0 makes Load fail just below.
			bitsPerCoordinate = (int)((PdfCosDictionary)shadingStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)((PdfCosDictionary)shadingStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)((PdfCosDictionary)shadingStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// Can't have more than 8 color components
			if (componentCount > 8)
			{
				return false;
			}

			// With functions each vertex carries one parametric value, so only one Decode range
			// follows the coordinates.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// A shift by 32 would wrap, so -1 is used; cast to uint in ReadCoordinates it becomes
			// 4294967295. For 8 bits the maximum is 255.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var decode = ((PdfCosDictionary)shadingStream)[PdfNames.Decode] as PdfCosArray;

			// Decode must be an array with a range for each coordinate and color component
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (var componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				componentMin[componentIndex] = decode.GetElementAsNumber((componentIndex * 2) + 4);
				componentMax[componentIndex] = decode.GetElementAsNumber((componentIndex * 2) + 5);
			}

			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits count, giving flags 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Example: 8 bits, sample 128, range 0 to 255 gives 0 + 128 × 255 / 255 = 128.
			x = xMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue);
			y = yMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int conversionCount)
		{
			int i;
			// Eight slots match the component limit checked in Load.
			var components = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + ((reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponentValue);
			}

			var rgb = new byte[3];

			if (functions.Length != 0)
			{
				components = functions[functions.Length - 1].Calculate(components);
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionCount);

			// Color-space bytes 0 to 255 become fractions from 0 to 1.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionCount)
		{
			var flag = ReadFlag();

			ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);

			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, conversionCount);

			// Each vertex record starts on a byte boundary, so leftover bits are skipped.
			reader.ByteAlign();

			return flag;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int conversionCount)
		{
			// Returns false once the stream runs out; vertices read before that stay filled.
			for (var i = startIndex; i < startIndex + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, conversionCount);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Decodes the packed vertex data of a stream-based mesh shading into transformed points with RGB
 * colors. Init must succeed before any read. It takes the bit widths and Decode ranges from the
 * shading dictionary and opens one bit reader on the decoded stream, which every later read
 * shares. Each vertex is read as an optional flag, then two coordinates scaled into their Decode
 * ranges, then color components that may pass through the shading's functions before conversion to
 * RGB. The reader then skips to the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int colorComponentCount;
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

		internal bool Init(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
				return false;

			// A missing BitsPerCoordinate yields 0, which the check below turns into failure.
			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0A);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			colorComponentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor works in fixed eight-slot arrays, so wider color spaces are rejected here.
			if (colorComponentCount > 8)
				return false;

			// With functions, each vertex carries one parametric value instead of full color
			// components.
			if (shading.Functions.Length != 0)
				colorComponentCount = 1;

			// In C# a shift by 32 wraps to a shift by 0, which would give a maximum of 0. So 32
			// bits uses -1, which the uint cast in ReadCoordinates reads as 4294967295.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

			// The array holds four coordinate bounds plus a min/max pair per component, e.g. 10
			// entries for three components.
			if (decode == null || decode.Length != (4 + colorComponentCount * 2))
				return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMin = new double[colorComponentCount];
			componentMax = new double[colorComponentCount];

			for (int i = 0; i < colorComponentCount; ++i)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw code linearly into the Decode range. For example, with 8 bits and a
			// range of 0 to 100, code 51 gives 51 * 100 / 255 = 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			double[] components = new double[8];
			int i;

			for (i = 0; i < colorComponentCount; ++i)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];

			// One function maps the decoded value to all components. Several functions each
			// contribute their first output as one component, in function order.
			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length > 1)
			{
				double[] outputs = new double[8];

				for (i = 0; i < functions.Length; ++i)
					outputs[i] = functions[i].Calculate(components)[0];

				components = outputs;
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ReadVertexWithFlag(MeshVertex vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			// Each vertex starts on a byte boundary, so leftover bits are discarded after the
			// color.
			reader.ByteAlign();

			return flag;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + vertexCount; ++i)
			{
				// Returns false as soon as data runs out; vertices read before that keep their new
				// values.
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

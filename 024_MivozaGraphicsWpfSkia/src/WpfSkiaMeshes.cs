/*
 * Reads shading vertices from a packed bit stream. Disconnect must run first: it reads bit widths
 * and decode ranges from the stream dictionary, keeps the colour space and functions, and opens
 * the reader. FormatDisk and CleanSymbol then consume vertices in stream order. Each fills a
 * ResourceEditor with x and y transformed by the given matrix, then red, green and blue from 0 to
 * 1. FindProcess reports when the reader has no data left.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ResourceEditor
	{
		internal double colorAvailable;
		internal double outputCount;
		internal double session;
		internal double generatorHandle;
		internal double fontToken;
	}

	internal class SelectionLayout
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;

		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;

		private double[] componentMin;
		private double[] componentMax;

		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal SelectionLayout()
		{
		}

		internal bool FindProcess
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false when the shading is not a stream, when either bit width is zero, when
		/// there are more than eight components, or when the decode array has the wrong length. For
		/// example, RGB without functions needs 4 + 3*2 = 10 entries, while with functions only one
		/// input component is read, so 6 entries are needed.
		/// </summary>
		internal bool Disconnect(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null) { return false; }

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) { return false; }

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8) { return false; }
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// A shift by 32 would overflow, so -1 is used instead. Cast to uint in
			// ReadCoordinates, it becomes the largest 32-bit value.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;
			if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2) { return false; }

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept.
			return (int)reader.ReadBits(bitsPerFlag) & 0x03;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly into the decode range. For example, 8 bits with raw
			// value 128 and a range of 0 to 100 gives 128*100/255, about 50.2.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int count)
		{
			int i;
			// Eight slots match the component limit checked in Disconnect.
			double[] doubleArray = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				doubleArray[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			}

			byte[] color = new byte[3];

			if (functions.Length > 1)
			{
				// One function per colour component, each giving one output value.
				double[] output = new double[functions.Length];
				for (int j = 0; j < functions.Length; j++)
				{
					output[j] = functions[j].Calculate(doubleArray)[0];
				}
				doubleArray = output;
			}
			else if (functions.Length > 0)
			{
				// A single function gives all colour components.
				doubleArray = functions[0].Calculate(doubleArray);
			}

			colorSpace.ConvertToRgb(doubleArray, 0, color, 0, count);

			// ConvertToRgb yields bytes, which are scaled here to 0 to 1.
			r = color[0] / 255.0;
			g = color[1] / 255.0;
			b = color[2] / 255.0;
		}

		/// <summary>
		/// Reads one vertex that has a flag, then skips to the next byte boundary, and returns that
		/// flag.
		/// </summary>
		internal int FormatDisk(ResourceEditor vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.colorAvailable, ref vertex.outputCount);
			matrix.TransformPoint(ref vertex.colorAvailable, ref vertex.outputCount);
			ReadColor(ref vertex.session, ref vertex.generatorHandle, ref vertex.fontToken, count);
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertex[beginVertex] through vertex[beginVertex + numberOfVertices - 1], which must
		/// already exist. These vertices carry no flags. Returns false when the data runs out, and
		/// entries already filled keep their values.
		/// </summary>
		internal bool CleanSymbol(ResourceEditor[] vertex, int beginVertex, int numberOfVertices, PdfMatrix matrix, int count)
		{
			for (int i = beginVertex; i < beginVertex + numberOfVertices; i++)
			{
				if (reader.NoMoreData) { return false; }

				ReadCoordinates(ref vertex[i].colorAvailable, ref vertex[i].outputCount);
				matrix.TransformPoint(ref vertex[i].colorAvailable, ref vertex[i].outputCount);
				ReadColor(ref vertex[i].session, ref vertex[i].generatorHandle, ref vertex[i].fontToken, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

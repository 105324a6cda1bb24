/*
 * Decodes the packed vertex stream of a PDF mesh shading into ShadingVertex objects with
 * transformed coordinates and RGB colours. Initialize reads the bit widths and Decode ranges from
 * the shading's stream dictionary. It must succeed before any read, since it creates the bit
 * reader and the range arrays. Each vertex is read as an optional flag, two coordinates and its
 * colour components, each scaled linearly from its raw integer into its Decode range. The position
 * then goes through the caller's matrix, and the colour through the shading functions and colour
 * space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Runtime.ExceptionServices;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ShadingMeshReader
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

		private BitStreamReader bitReader;

		internal ShadingMeshReader()
		{
		}

		internal bool NoMoreData
		{
			get
			{
				return bitReader.NoMoreData;
			}
		}

		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor stores components in a fixed array of eight.
			if (componentCount > 8)
			{
				return false;
			}
			// With shading functions, the stream carries one input value per vertex, which the
			// functions expand into colour components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// C# masks an int shift count to five bits, so 1 << 32 would be 1; -1 instead reads as
			// 4294967295 once ReadCoordinates casts it to uint.
			if (bitsPerCoordinate != 32)
			{
				maxCoordinateValue = (1 << bitsPerCoordinate) - 1;
			}
			else
			{
				maxCoordinateValue = -1;
			}
			maxComponentValue = (1 << bitsPerComponent) - 1;
			// The array needs an x pair, a y pair and one pair per component, so with one function
			// that is 6 numbers.
			if (!(pdfCosStream[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = pdfCosArray.GetElementAsNumber(0);
			xMax = pdfCosArray.GetElementAsNumber(1);
			yMin = pdfCosArray.GetElementAsNumber(2);
			yMax = pdfCosArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			bitReader = new BitStreamReader(pdfCosStream.DecodedStream);
			bitReader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return bitReader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + (double)(uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinateValue;
			y = yMin + (double)(uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			double[] components = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				// Example: 8 bits per component gives a max of 255, and raw 51 with Decode 0 to 1
				// yields 0.2.
				components[i] = componentMin[i] + (double)bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = components;
				components = new double[8];
				for (int i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = (double)(int)rgb[0] / 255.0;
			green = (double)(int)rgb[1] / 255.0;
			blue = (double)(int)rgb[2] / 255.0;
		}

		internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			// Drops leftover bits so the next vertex starts on a byte boundary.
			bitReader.ByteAlign();
			return flag;
		}

		internal bool ReadVertices(ShadingVertex[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int i = startIndex; i < startIndex + vertexCount; i++)
			{
				// Returns false when the stream runs out part way; vertices read so far stay
				// written.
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
}

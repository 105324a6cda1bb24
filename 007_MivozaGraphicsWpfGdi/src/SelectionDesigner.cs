/*
 * Decodes packed vertex records from a mesh shading stream into transformed points with RGB
 * colors. IncreaseDevice must succeed first: it reads bit widths and the Decode array from the
 * stream dictionary and sets up the bit reader. DeployCommand then reads one flagged vertex,
 * UpdateClient fills a run of unflagged vertices, and BatchBuildFunction reports when the stream
 * is exhausted. Each vertex is scaled by its Decode range, mapped through the matrix, and colored
 * through the optional function and the color space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class SelectionDesigner
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private int coordinateMaxValue;

		private int componentMaxValue;

		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		private double[] decodeMin;

		private double[] decodeMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal bool BatchBuildFunction => reader.NoMoreData;

		internal bool IncreaseDevice(GraphicShading shading)
		{
			if (!(shading.CosShading is PdfCosStream pdfCosStream))
			{
				return false;
			}
			// A missing BitsPerCoordinate defaults to 0, which the check below rejects;
			// BitsPerComponent defaults to 10 and BitsPerFlag to 1.
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed eight-slot array, so more components are refused.
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries one parametric value instead of full
			// color components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// At 32 bits the shift would overflow, so -1 stands for all bits set; ReadCoordinates
			// casts it to uint, which gives 4294967295.
			coordinateMaxValue = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
			componentMaxValue = (1 << bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode needs the x and y ranges plus one min/max pair per component, so RGB without
			// a function needs 4 + 3*2 = 10 entries.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = pdfCosArray.GetElementAsNumber(0);
			xMax = pdfCosArray.GetElementAsNumber(1);
			yMin = pdfCosArray.GetElementAsNumber(2);
			yMax = pdfCosArray.GetElementAsNumber(3);
			decodeMin = new double[componentCount];
			decodeMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				decodeMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				decodeMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(pdfCosStream.DecodedStream);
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
			// For example, with 8 bits and an x range of 0 to 100, a raw 51 maps to 20 and a raw
			// 255 maps to 100.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)coordinateMaxValue;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)coordinateMaxValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			double[] array = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				array[i] = decodeMin[i] + (double)reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / (double)componentMaxValue;
			}
			byte[] array2 = new byte[3];
			if (functions.Length != 0)
			{
				array = functions[functions.Length - 1].Calculate(array);
			}
			colorSpace.ConvertToRgb(array, 0, array2, 0, count);
			// ConvertToRgb yields bytes from 0 to 255, which become channels from 0 to 1.
			red = (double)(int)array2[0] / 255.0;
			green = (double)(int)array2[1] / 255.0;
			blue = (double)(int)array2[2] / 255.0;
		}

		internal int DeployCommand(ActionEventArgs vertex, PdfMatrix matrix, int count)
		{
			int result = ReadFlag();
			ReadCoordinates(ref vertex.nextValues, ref vertex.messageSet);
			matrix.TransformPoint(ref vertex.nextValues, ref vertex.messageSet);
			ReadColor(ref vertex.lineCount, ref vertex.optionsToken, ref vertex.nameInstance, count);
			// Each vertex record starts on a byte boundary, so any leftover bits are skipped.
			reader.ByteAlign();
			return result;
		}

		internal bool UpdateClient(ActionEventArgs[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				// Stops at the first missing vertex, which leaves the remaining array slots
				// unchanged.
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].nextValues, ref vertices[i].messageSet);
				matrix.TransformPoint(ref vertices[i].nextValues, ref vertices[i].messageSet);
				ReadColor(ref vertices[i].lineCount, ref vertices[i].optionsToken, ref vertices[i].nameInstance, count);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

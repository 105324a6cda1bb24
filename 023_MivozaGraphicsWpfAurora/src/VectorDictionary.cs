/*
 * Decodes vertices from a shading stream's packed bit data. CloseActivity checks the bit widths
 * and Decode array and opens a bit reader, and BatchBuildServer and JoinConfig then read vertices
 * from it in order. Each vertex holds coordinates, which are scaled into the Decode ranges and
 * then transformed by a matrix, and colour values. The colour values may pass through the
 * shading's functions and are converted to RGB in the range 0 to 1. The reader is shared state, so
 * CloseActivity must succeed before any read.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class VectorDictionary
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private int coordinateMax;

		private int componentMax;

		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		private double[] componentDecodeMin;

		private double[] componentDecodeMax;

		private PdfColorSpace colorSpace;

		private MivaFen.PdfFunctions.PdfFunction[] functions;

		private BitStreamReader reader;

		/// <summary>
		/// True once the bit reader reports no more data.
		/// </summary>
		internal bool EnablePath => reader.NoMoreData;

		internal VectorDictionary()
		{
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, either bit
		/// width is zero, there are more than eight colour components, or Decode has the wrong
		/// length.
		/// </summary>
		internal bool CloseActivity(GraphicShading shading)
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
			if (componentCount > 8)
			{
				return false;
			}
			// With functions, each vertex carries one input value instead of full colour
			// components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// In C# a shift by 32 acts as a shift by 0, so 32 bits is handled apart; -1 read as
			// uint is 4294967295. For 8 bits the max is 255.
			coordinateMax = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
			componentMax = (1 << bitsPerComponent) - 1;
			// Decode holds the x and y ranges, then a min/max pair per component, for example 10
			// entries for three components.
			if (!(pdfCosStream[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = pdfCosArray.GetElementAsNumber(0);
			xMax = pdfCosArray.GetElementAsNumber(1);
			yMin = pdfCosArray.GetElementAsNumber(2);
			yMax = pdfCosArray.GetElementAsNumber(3);
			componentDecodeMin = new double[componentCount];
			componentDecodeMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentDecodeMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				componentDecodeMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(pdfCosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Keeps only the low two bits, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// A raw 0 maps to xMin and coordinateMax maps to xMax. The uint casts keep 32-bit raw
			// values unsigned.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)coordinateMax;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)coordinateMax;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			// Sized 8 to match the component limit checked in CloseActivity.
			double[] components = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				// Example: with 8 bits and Decode 0 to 1, a raw 51 gives 51 / 255 = 0.2.
				components[i] = componentDecodeMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentDecodeMax[i] - componentDecodeMin[i]) / (double)componentMax;
			}
			byte[] rgb = new byte[3];
			// A single function maps the inputs to all output components.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// Each function gives one colour component.
				double[] results = new double[functions.Length];
				for (int i = 0; i < functions.Length; i++)
				{
					results[i] = functions[i].Calculate(components)[0];
				}
				components = results;
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			// Scales the converted bytes back to the range 0 to 1.
			red = (double)(int)rgb[0] / 255.0;
			green = (double)(int)rgb[1] / 255.0;
			blue = (double)(int)rgb[2] / 255.0;
		}

		internal int BatchBuildServer(DirectoryLoader vertex, PdfMatrix matrix, int count)
		{
			// The flag comes before the coordinates and colour, and it is returned to the caller.
			int result = ReadFlag();
			ReadCoordinates(ref vertex.urlList, ref vertex.colorHeader);
			matrix.TransformPoint(ref vertex.urlList, ref vertex.colorHeader);
			ReadColor(ref vertex.propStoreAvailable, ref vertex.nodeCount, ref vertex.activeVersion, count);
			// Each vertex ends on a byte boundary, so padding bits are skipped before the next
			// read.
			reader.ByteAlign();
			return result;
		}

		internal bool JoinConfig(DirectoryLoader[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			// Fills entries start to start+length-1 without reading flags. If data runs out
			// partway, it returns false and the entries already written stay filled.
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].urlList, ref vertices[i].colorHeader);
				matrix.TransformPoint(ref vertices[i].urlList, ref vertices[i].colorHeader);
				ReadColor(ref vertices[i].propStoreAvailable, ref vertices[i].nodeCount, ref vertices[i].activeVersion, count);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

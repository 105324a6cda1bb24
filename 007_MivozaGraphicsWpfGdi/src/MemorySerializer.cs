using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	/// <summary>
	/// Reads mesh shading vertices: flag, coordinates and colour per vertex, each vertex padded to
	/// a byte boundary.
	/// </summary>
	internal class MemorySerializer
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

		internal bool CloneOptions => reader.NoMoreData;

		internal MemorySerializer()
		{
		}

		/// <summary>
		/// Returns false when the shading is not a stream, a bit width is zero, there are more than
		/// 8 components, or Decode has the wrong length.
		/// </summary>
		internal bool GenerateResource(GraphicShading shading)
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

			// With a function, each vertex carries one parametric value instead of colour
			// components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// For 32 bits the shift would wrap, so -1 is used, the all-ones pattern as an int.
			maxCoordinateValue = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : (-1));
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds x and y ranges plus one range per component, e.g. 3 components need 10
			// numbers.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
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

			reader = new BitStreamReader(pdfCosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly onto the range; with 8 bits and 0..100, raw 255 gives
			// 100.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinateValue;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			// Sized 8 to match the component limit checked in GenerateResource.
			double[] array = new double[8];
			for (int i = 0; i < this.componentCount; i++)
			{
				array[i] = componentMin[i] + (double)reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponentValue;
			}

			byte[] array2 = new byte[3];
			if (functions.Length != 0)
			{
				// Only the last function is evaluated.
				array = functions[functions.Length - 1].Calculate(array);
			}

			colorSpace.ConvertToRgb(array, 0, array2, 0, count);
			red = (double)(int)array2[0] / 255.0;
			green = (double)(int)array2[1] / 255.0;
			blue = (double)(int)array2[2] / 255.0;
		}

		internal int JoinPage(Memory vertex, PdfMatrix matrix, int count)
		{
			int result = ReadFlag();
			ReadCoordinates(ref vertex.activeName, ref vertex.keywordsDisposed);
			matrix.TransformPoint(ref vertex.activeName, ref vertex.keywordsDisposed);
			ReadColor(ref vertex.filterID, ref vertex.cancelCollection, ref vertex.handlerCollection, count);
			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			reader.ByteAlign();
			return result;
		}

		internal bool ListPane(Memory[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				// Stops with false on exhausted data; vertices before i are already filled.
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].activeName, ref vertices[i].keywordsDisposed);
				matrix.TransformPoint(ref vertices[i].activeName, ref vertices[i].keywordsDisposed);
				ReadColor(ref vertices[i].filterID, ref vertices[i].cancelCollection, ref vertices[i].handlerCollection, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

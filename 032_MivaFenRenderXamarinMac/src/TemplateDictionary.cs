/*
 * Decodes the packed vertex data of a PDF mesh shading stream into vertex records. OrderBuilder
 * must succeed first: it checks the stream's bit sizes and Decode array, stores the ranges, and
 * opens the bit reader that every later read shares. ChangeDrive reads one flagged vertex and
 * ResolveMenu reads a run of unflagged ones. Each vertex is mapped through the matrix, converted
 * to RGB and byte-aligned.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class TemplateDictionary
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double minX;
		private double maxX;
		private double minY;
		private double maxY;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal bool SplitVector
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, with the reader left unset, when the shading is not a stream, a
		/// coordinate or component bit size is zero, there are more than eight components, or
		/// Decode has the wrong length.
		/// </summary>
		internal bool OrderBuilder(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}
			// With functions, each vertex carries a single parametric value, so only one component
			// is read and decoded.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// At 32 bits the shift would wrap, so -1 is stored; the later uint cast turns it into
			// 4294967295, the full 32-bit range.
			maxCoordinateValue = ((bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1));
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min/max pair per component; three components need ten
			// entries.
			if (decodeArray == null || (decodeArray.Length != 4 + componentCount * 2))
			{
				return false;
			}
			minX = decodeArray.GetElementAsNumber(0);
			maxX = decodeArray.GetElementAsNumber(1);
			minY = decodeArray.GetElementAsNumber(2);
			maxY = decodeArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(cosStream.DecodedStream);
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
			// Maps the raw code linearly onto [min, max]: with 8 bits, code 255 and range 0 to 100
			// gives 0 + 255 * 100 / 255 = 100.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int conversionCount)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (functions.Length != 0)
			{
				// Only the last function in the array is applied to the decoded components.
				components = functions[functions.Length - 1].Calculate(components);
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionCount);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ChangeDrive(ConnectionStack vertex, PdfMatrix matrix, int conversionCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.previousFilter, ref vertex.firstValues);
			matrix.TransformPoint(ref vertex.previousFilter, ref vertex.firstValues);
			ReadColor(ref vertex.lockHandle, ref vertex.nextPath, ref vertex.childManager, conversionCount);
			// Padding bits are skipped so the next vertex starts on a byte boundary.
			reader.ByteAlign();
			return flag;
		}

		internal bool ResolveMenu(ConnectionStack[] vertices, int start, int count, PdfMatrix matrix, int conversionCount)
		{
			for (int i = start; i < start + count; i++)
			{
				// Returns false if the data runs out before count vertices are read; vertices
				// already filled keep their values.
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].previousFilter, ref vertices[i].firstValues);
				matrix.TransformPoint(ref vertices[i].previousFilter, ref vertices[i].firstValues);
				ReadColor(ref vertices[i].lockHandle, ref vertices[i].nextPath, ref vertices[i].childManager, conversionCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

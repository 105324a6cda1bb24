/*
 * Reads the packed vertex data of a PDF mesh shading stream into transformed points with RGB
 * colours. RebuildActivator must succeed first: it checks the bit widths and Decode array and
 * stores the ranges, colour space, functions and bit reader that every later read uses.
 * SaveTextFile then reads one flagged vertex, IncreaseConfig reads a run of unflagged ones, and
 * ClearSelection tells when the bits are spent.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuEditor
	{
		private int bitsPerCoordinate = 0, bitsPerComponent = 0, bitsPerFlag = 0, componentCount = 0, maxCoordinateValue = 0, maxComponentValue = 0;
		private double xMin = 0.0D, xMax = 0.0D, yMin = 0.0D, yMax = 0.0D;
		private double[] componentMin, componentMax;
		private PdfColorSpace colorSpace = null;
		private PdfFunctions.PdfFunction[] functions;
		private BitStreamReader bitReader = null;

		internal MenuEditor()
		{
		}

		internal bool ClearSelection
		{
			get { return bitReader.NoMoreData; }
		}

		/// <summary>
		/// Returns false before the bit reader is created when the shading is not a stream, a bit
		/// width is zero, there are more than eight components or the Decode length does not match.
		/// </summary>
		internal bool RebuildActivator(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null)
				return false;
			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0D);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0D);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0D);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
				return false;
			// With functions, each vertex carries one value that ReadColor passes through a
			// function, so Decode then needs 4 + 1 * 2 = 6 entries.
			if (shading.Functions.Length > 0)
				componentCount = 1;
			// At 32 bits the shift would overflow, so -1 is stored; ReadCoordinates casts it to
			// uint, giving 4294967295.
			maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;
			if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
				return false;
			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				componentMin[componentIndex] = decodeArray.GetElementAsNumber(componentIndex * 2 + 4);
				componentMax[componentIndex] = decodeArray.GetElementAsNumber(componentIndex * 2 + 5);
			}
			bitReader = new BitStreamReader(shadingStream.DecodedStream);
			bitReader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			return bitReader.ReadBits(bitsPerFlag) & 0x3;//2bits
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Raw codes scale linearly into the Decode range: at 16 bits the maximum is 65535, so
			// a raw 32768 over 0 to 100 gives about 50.0. The uint casts keep 32-bit codes above
			// 2^31 positive.
			x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		/// <summary>
		/// Only the last function is applied; the components then go through the colour space into
		/// bytes, and each channel is divided by 255 to land in 0 to 1.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int componentIndex;
			double[] components = new double[8];
			for (componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				components[componentIndex] = componentMin[componentIndex] + bitReader.ReadBits(bitsPerComponent) * (componentMax[componentIndex] - componentMin[componentIndex]) / maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (functions.Length > 0)
				components = functions[functions.Length - 1].Calculate(components);
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0d;
			green = rgb[1] / 255.0d;
			blue = rgb[2] / 255.0d;
		}

		internal int SaveTextFile(DeviceToken vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.keywordsInstance, ref vertex.valuesID);
			matrix.TransformPoint(ref vertex.keywordsInstance, ref vertex.valuesID);
			ReadColor(ref vertex.userDataHandle, ref vertex.logInitialized, ref vertex.namesPosition, count);
			// Each vertex starts on a byte boundary, so leftover bits are skipped before the next
			// read.
			bitReader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Returns false as soon as the data runs out, leaving earlier vertices written; no flag is
		/// read here, unlike SaveTextFile.
		/// </summary>
		internal bool IncreaseConfig(DeviceToken[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int vertexIndex = startIndex; vertexIndex < startIndex + vertexCount; vertexIndex++)
			{
				if (bitReader.NoMoreData)
					return false;
				ReadCoordinates(ref vertices[vertexIndex].keywordsInstance, ref vertices[vertexIndex].valuesID);
				matrix.TransformPoint(ref vertices[vertexIndex].keywordsInstance, ref vertices[vertexIndex].valuesID);
				ReadColor(ref vertices[vertexIndex].userDataHandle, ref vertices[vertexIndex].logInitialized, ref vertices[vertexIndex].namesPosition, count);
				bitReader.ByteAlign();
			}
			return true;
		}
	}
}

/*
 * Decodes PDF mesh-shading vertices from a stream into DiskType records. GenerateDeployment must
 * succeed first: it reads the bit widths and Decode ranges and opens the bit reader that all later
 * reads share. ToggleRegistry then reads one flagged vertex, and UnregisterEmulator reads a run of
 * unflagged ones. Each vertex's position is decoded and transformed by the matrix, and its colour
 * is decoded, passed through any functions and converted to RGB in 0..1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
namespace Mivoza.Graphics.Win.Gdi
{
	internal class TeltanexLayout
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
		internal bool ViewVector
		{
			get
			{
				return reader.NoMoreData;
			}
		}
		/// <summary>
		/// Returns false when the shading is not a stream, a bit width is zero, there are more than
		/// eight components or Decode has the wrong length; fields set before the failure stay set.
		/// </summary>
		internal bool GenerateDeployment(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			bool result;
			if (pdfCosStream == null)
			{
				result = false;
			}
			else
			{
				// A missing BitsPerCoordinate defaults to 0 and is rejected below.
				bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
				bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
				bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
				if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				{
					result = false;
				}
				else
				{
					componentCount = shading.ColorSpace.ColorComponentCount;
					if (componentCount > 8)
					{
						result = false;
					}
					else
					{
						// With functions, each vertex holds one parametric value instead of a full
						// colour.
						if (shading.Functions.Length > 0)
						{
							componentCount = 1;
						}
						// With 32 bits the shift would wrap, so -1 is used as the divisor's bit
						// pattern, read as unsigned; for 8 bits the maximum is 255.
						maxCoordinate = ((bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1));
						// For 10 bits this is 1023.
						maxComponent = (1 << bitsPerComponent) - 1;
						PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
						// Two numbers each for x and y come first, then a min/max pair per
						// component, so three components need 4 + 6 = 10 numbers.
						int expectedLength = 4 + componentCount * 2;
						if (pdfCosArray == null || pdfCosArray.Length != expectedLength)
						{
							result = false;
						}
						else
						{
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
							result = true;
						}
					}
				}
			}
			return result;
		}
		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly onto the Decode range: with 8 bits, xMin 0 and xMax 100,
			// raw 51 gives 51 * 100 / 255 = 20. The uint casts keep 32-bit raw values and the -1
			// divisor positive.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinate;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinate;
		}
		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i = 0;
			// Eight slots match the component limit checked in GenerateDeployment.
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponent;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				// One function maps the parametric value to colour-space components before
				// conversion.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 0)
			{
				// An array holds one function per colour component.
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
					components[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			// Bytes become 0..1: 255 gives 1.0 and 51 gives 0.2.
			red = (double)(int)rgb[0] / 255.0;
			green = (double)(int)rgb[1] / 255.0;
			blue = (double)(int)rgb[2] / 255.0;
		}
		/// <summary>
		/// Reads the flag and then the vertex into the given record, and returns the flag.
		/// </summary>
		internal int ToggleRegistry(DiskType vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.previousMessage, ref vertex.wrapperInitialized);
			matrix.TransformPoint(ref vertex.previousMessage, ref vertex.wrapperInitialized);
			ReadColor(ref vertex.fontCollection, ref vertex.handlerDisposed, ref vertex.windowCollection, colorCount);
			// Each vertex record starts on a byte boundary.
			reader.ByteAlign();
			return flag;
		}
		/// <summary>
		/// Fills vertices[start] to vertices[start + count - 1]. If the data runs out, it returns
		/// false and keeps the entries already read. Each element must be non-null.
		/// </summary>
		internal bool UnregisterEmulator(DiskType[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].previousMessage, ref vertices[i].wrapperInitialized);
				matrix.TransformPoint(ref vertices[i].previousMessage, ref vertices[i].wrapperInitialized);
				ReadColor(ref vertices[i].fontCollection, ref vertices[i].handlerDisposed, ref vertices[i].windowCollection, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

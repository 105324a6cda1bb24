/*
 * Reads the packed vertex data of a mesh shading stream bit by bit. Initialize must succeed before
 * any read: it takes the bit widths, Decode ranges, color space and functions from the shading and
 * opens a BitStreamReader on its decoded data. Each vertex is read as coordinates scaled into the
 * Decode range and transformed by the given matrix, then color components mapped through the
 * functions and converted to RGB in 0 to 1. ReadVertex also reads a leading edge flag,
 * ReadVertices does not, and both byte-align after every vertex.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class MeshShadingReader
	{
		private const int MaxColorComponents = 8;

		internal MeshShadingReader() { }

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

        internal bool IsEndOfData
        {
            get { return reader.NoMoreData; }
        }
        
		internal bool Initialize(GraphicShading graphicShading)
		{
			PdfCosStream shading = graphicShading.CosShading as PdfCosStream;

            if (shading == null)
			{
				return false;
			}

			bitsPerCoordinate = (int) shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = graphicShading.ColorSpace.ColorComponentCount;
			if (componentCount > MaxColorComponents)
			{
				return false;
			}

			// With shading functions present, the stream carries one parametric value per vertex
			// instead of full color components.
			if (graphicShading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// For 32 bits the value is -1, which the uint cast in ReadCoordinates turns into
			// 4294967295, avoiding an overflowing shift.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;
			// Decode needs an x pair, a y pair and one pair per component, so three components
			// need 4 + 3 * 2 = 10 entries.
			if(decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shading.DecodedStream);
			reader.Init();

			colorSpace = graphicShading.ColorSpace;
			functions = graphicShading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so a raw flag of 5 gives 1.
			return (int)(reader.ReadBits(bitsPerFlag) & 0x03);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values map linearly onto the Decode range: with 8 bits, 0 gives xMin and 255
			// gives xMax.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue;
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] colors = new double[MaxColorComponents];

			for (i = 0; i < componentCount; i++)
			{
				// With 8 bits and range 0 to 1, a raw 128 gives 128 / 255, about 0.502.
				colors[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			if (functions.Length != 0)
			{
				// A single function yields all components; otherwise each function yields one.
				if (functions.Length == 1)
				{
					colors = functions[0].Calculate(colors);
				}
				else
				{
					// Each function is fed the same inputs and contributes only its first output
					// as one color component.
					double[] input = colors;
					colors = new double[MaxColorComponents];
					for (int f = 0; f < functions.Length; f++)
					{
						colors[f] = functions[f].Calculate(input)[0];
					}
				}
			}

			colorSpace.ConvertToRgb(colors, 0, rgb, 0, colorCount);

			// ConvertToRgb fills bytes, so dividing by 255 keeps each channel between 0 and 1.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
		{
			// The flag comes first in each vertex record, before the coordinates.
			int edge = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green,
			         ref vertex.Blue, colorCount);

			// Every vertex record starts on a byte boundary, so leftover bits are dropped here.
			reader.ByteAlign();
			return edge;
		}

		/// <summary>
		/// Reads count flagless vertices from start, returning false as soon as the data runs out
		/// and leaving the earlier entries filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);				
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

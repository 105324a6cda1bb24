/*
 * Decodes vertices from a PDF mesh-shading stream: positions, colors and, through ReadVertex, a
 * per-vertex flag. Init must succeed before anything else is called. It reads the bit widths and
 * Decode ranges and opens a bit reader over the decoded stream, and every later read advances that
 * one shared reader. Each vertex's coordinates are scaled into the Decode ranges and moved by the
 * caller's matrix. Its color is mapped through any shading functions and the color space to RGB in
 * 0–1, and the reader then realigns to a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class MeshShadingReader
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

		internal MeshShadingReader()
		{
		}

		internal bool EndOfData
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
			{
				return false;
			}
			bitsPerCoordinate = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d));
			bitsPerComponent = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d));
			bitsPerFlag = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d));
			// A zero coordinate or component width gives no usable samples, so the shading is
			// rejected.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor keeps components in a fixed eight-slot array, so larger color spaces are
			// refused.
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries a single input value that the
			// functions turn into color components.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}
			// In C#, 1 << 32 wraps to 1, so 32 bits is special-cased as -1, which ReadCoordinates
			// reads as uint 4294967295.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds x and y ranges plus one min/max pair per component. That is 10 entries
			// for three components without functions, or 6 with functions.
			if (decode == null || decode.Length != 4 + componentCount * 2)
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
			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0–3 whatever BitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear map of the raw sample onto the Decode range. For example, with 8 bits and x
			// range 0–100, a raw value of 51 gives 51 × 100 / 255 = 20. Casting to uint keeps
			// 32-bit samples non-negative.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinate;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponent;
			}
			byte[] rgb = new byte[3];
			// A single function yields all components at once, while multiple functions each
			// contribute the first element of their output.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				double[] outputs = new double[8];
				for (int j = 0; j < functions.Length; j++)
				{
					outputs[j] = functions[j].Calculate(components)[0];
				}
				components = outputs;
			}
			// ConvertToRgb writes bytes, so each channel is scaled back into 0–1.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// Fills the given vertex in place and returns its 0–3 flag, which is read before the
		/// coordinates.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills count entries starting at start, which must already be non-null, and reads no
		/// flags. It returns false as soon as data runs out, leaving the vertices already read
		/// filled in.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

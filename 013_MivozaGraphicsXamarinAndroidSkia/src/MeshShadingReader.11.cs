/*
 * Reads the vertices of a mesh shading from a PDF shading stream by unpacking fixed-width bit
 * fields into positions and colours. Initialize must succeed before anything else runs: it reads
 * the bit widths and the Decode array from the stream dictionary, keeps the colour space and
 * functions, and opens a bit reader over the decoded data that all later reads share. Each vertex
 * is read in a fixed order: an optional flag, then two coordinates scaled to the Decode ranges and
 * transformed by the caller's matrix. Its colour components follow; they are scaled, passed
 * through any functions, and converted to RGB in the range 0 to 1. The reader then skips to the
 * next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		/// <summary>
		/// Largest raw coordinate, with every bit set. For 32 bits it is stored as -1, which the
		/// uint cast in ReadCoordinates turns back into 4294967295.
		/// </summary>
		private int maxCoordinateValue;

		private int maxComponentValue;

		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		/// <summary>
		/// Decode ranges for each colour component, one slot per component, sized to componentCount
		/// by Initialize.
		/// </summary>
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

		/// <summary>
		/// Returns false, leaving the reader unset, in these cases: the shading is not a stream,
		/// either bit width is zero, the colour space has more than 8 components, or Decode does
		/// not hold exactly four coordinate bounds plus one min/max pair per component.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if (stream == null)
			{
				return false;
			}

			// BitsPerCoordinate defaults to 0, so a missing key fails the check below.
			bitsPerCoordinate = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
			bitsPerComponent = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
			bitsPerFlag = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// Eight is the length of the fixed component buffers in ReadColor.
			if (componentCount > 8)
			{
				return false;
			}

			// When functions are present, each vertex carries one parametric value instead of
			// colour components, so Decode must hold only one pair after the coordinates.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// In C#, 1 << 32 on an int wraps to 1, so 32 bits needs its own case. With 8 bits the
			// maximum is 255.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
			maxComponentValue = ((1 << bitsPerComponent) - 1);

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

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

			reader = new BitStreamReader(stream.DecodedStream);

			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value 0..max linearly onto the Decode range. For example, with 8 bits,
			// raw 128 and range 0..255, x = 128 * 255 / 255 = 128.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int conversionOption)
		{
			int i;

			// Unused slots beyond componentCount stay zero.
			double[] components = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				// For example, with 16 bits, raw 65535 and range 0..1, the component is 1.0.
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (functions.Length == 1)
			{
				// A single function maps the parametric value to every colour component.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				// Each function supplies one output component, taken from the first value it
				// returns.
				double[] output = new double[8];

				for (i = 0; i < functions.Length; i++)
				{
					output[i] = functions[i].Calculate(components)[0];
				}

				components = output;
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);

			// Byte values become fractions; for example, 128 becomes about 0.502.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag first, then fills the given vertex in place, and returns the flag.
		/// </summary>
		internal int ReadVertexWithFlag(MeshVertex vertex, PdfMatrix matrix, int conversionOption)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionOption);

			// Vertex records are padded to whole bytes, so the next read starts on a fresh byte.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices from start to start + count - 1 without reading flags; each element must
		/// already exist. Returns false as soon as the data runs out, leaving the remaining
		/// elements unchanged. A count of zero returns true without reading.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int conversionOption)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionOption);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

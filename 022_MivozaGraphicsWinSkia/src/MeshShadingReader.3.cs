/*
 * Decodes packed vertex records from a mesh shading stream into MeshVertex objects with
 * transformed positions and RGB colours. Initialize reads the bit widths and the Decode ranges
 * from the stream dictionary and opens a bit reader over the decoded data. It must return true
 * before any Read call, since the reader and ranges are set only there. ReadVertex reads one
 * flagged vertex, while ReadVertices fills a run of vertices that carry no flag. Both read records
 * in stream order from the same reader, so calls must follow the layout of the mesh.
 */
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;

namespace Mivoza.Graphics.Win.Skia
{
	class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// Largest raw coordinate value, used as the divisor that maps raw integers onto the Decode
		/// range; for 32 bits it holds -1, which becomes 0xFFFFFFFF once cast to uint.
		/// </summary>
		private int maxCoordinate;
		private int maxComponent;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		/// <summary>
		/// Per-component Decode bounds, filled from Decode pairs after the four coordinate entries.
		/// </summary>
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;
		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			// A missing BitsPerCoordinate defaults to 0 and is rejected below, while
			// BitsPerComponent and BitsPerFlag fall back to 10 and 1.
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed 8-slot buffer, so wider colour spaces are refused
			// here.
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries a single input value for them
			// instead of full colour components.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}
			// 1 << 32 would wrap in int, so the 32-bit case is set directly: for 16 bits this
			// gives 65535.
			maxCoordinate = ((bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1));
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode needs a min/max pair for x, y and each component; three components need 4 + 3
			// * 2 = 10 entries.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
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

			// The reader works on the decoded stream data and must be initialised before the first
			// ReadBits.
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
			// Linear map from raw value to the Decode range: 16 bits, raw 32768, range 0 to 100
			// gives 32768 * 100 / 65535, about 50.0008.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			double[] array = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				// Each raw component is scaled into its Decode pair the same way as the
				// coordinates.
				array[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponent;
			}
			byte[] array2 = new byte[3];
			if (functions.Length == 1)
			{
				// A single function maps the decoded inputs to the full colour-space components.
				array = functions[0].Calculate(array);
			}
			else if (functions.Length > 0)
			{
				// An array of functions gives one component each.
				double[] input = array;
				array = new double[functions.Length];
				for (int i = 0; i < functions.Length; i++)
				{
					array[i] = functions[i].Calculate(input)[0];
				}
			}
			// colorCount is passed straight to ConvertToRgb; the resulting bytes are rescaled to
			// the 0 to 1 range below.
			colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag, position and colour of one vertex, maps the position through pdfMatrix
		/// and returns the flag. The reader then skips to the next byte boundary, so every record
		/// starts byte-aligned.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix pdfMatrix, int colorCount)
		{
			int result = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			pdfMatrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
			reader.ByteAlign();
			return result;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix pdfMatrix, int colorCount)
		{
			// Unlike ReadVertex, these records carry no flag; false means the data ran out before
			// count vertices were filled, leaving the rest unchanged.
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				pdfMatrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

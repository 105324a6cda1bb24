/*
 * Decodes the packed vertex data of a mesh shading stream into ShadingVertex objects, with
 * positions mapped through the caller's matrix and colors as RGB. Init reads the bit widths and
 * Decode ranges from the shading dictionary and opens a bit reader over the decoded stream. Init
 * must return true before EndOfData or any read is used, because the reader, ranges and functions
 * are only set there. Each vertex read takes its values from the one shared reader and then
 * realigns to the next byte, so calls consume the stream strictly in sequence.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class MeshShadingReader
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
		private double[] colorMin;
		private double[] colorMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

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
		internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
		{
			var stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (stream == null)
			{
				return false;
			}

			// BitsPerCoordinate defaults to 0, so a stream without it fails the check below, as
			// does a stored 0 for either width.
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries a single value that the functions turn into a
			// color, so only one component is read and Decode holds one range for it.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// For 32 bits the shift would overflow; -1 marks that case, and the division reads
			// it as unsigned, which gives 2^32 - 1.
			coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			componentMax = (1 << bitsPerComponent) - 1;

			var decode = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// Decode lists the x range, the y range, then one min/max pair per component: 3
			// components need 10 numbers, a function-based shading 6.
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			colorMin = new double[componentCount];
			colorMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				colorMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				colorMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 0x03;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear map of the raw value from 0..coordinateMax onto the Decode range: with 8
			// bits, xMin 0, xMax 100 and raw 51, x = 51 * 100 / 255 = 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int conversionParameter)
		{
			int i;
			double[] values = new double[8];
			for (i = 0; i < componentCount; i++)
				values[i] = colorMin[i] + reader.ReadBits(bitsPerComponent) * (colorMax[i] - colorMin[i]) / componentMax;

			byte[] rgb = new byte[3];
			// A single function maps the read values to all the color components.
			if (functions.Length == 1)
			{
				values = functions[0].Calculate(values);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = values;
				values = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					values[i] = functions[i].Calculate(input)[0];
				}
			}

			// conversionParameter goes to the color space unchanged; the byte result is scaled to
			// 0..1, so 255 becomes 1.0.
			colorSpace.ConvertToRgb(values, 0, rgb, 0, conversionParameter);
			r = (double)rgb[0] / 255;
			g = (double)rgb[1] / 255;
			b = (double)rgb[2] / 255;
		}

		internal int ReadVertex(ShadingVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int conversionParameter)
		{
			// The stream is read in this order: flag, coordinates, color, then byte alignment.
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, conversionParameter);
			// The next vertex starts on a byte boundary, so leftover bits of this one are skipped.
			reader.ByteAlign();
			return flag;
		}

		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int conversionParameter)
		{
			// Fills existing array entries, reading no flag per vertex; it returns false when the
			// data ends, leaving the entries read so far filled.
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

				ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, conversionParameter);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

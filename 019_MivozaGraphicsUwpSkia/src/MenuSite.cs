/*
 * Reads the vertices of a PDF mesh shading from its bit-packed stream data and turns them into
 * device positions and RGB colours. RebuildSymbol must succeed first: it reads the bit widths and
 * Decode ranges from the shading's stream dictionary and opens the BitStreamReader. ListEmulator
 * and LoadReference then share that reader's position, each reading whole vertices in stream
 * order. CheckDatabase reports when the stream is exhausted.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class MenuSite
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

		private double[] componentMins;

		private double[] componentMaxs;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal MenuSite()
		{
		}

		/// <summary>
		/// True once the reader has consumed all stream data; usable only after RebuildSymbol has
		/// created the reader.
		/// </summary>
		internal bool CheckDatabase => reader.NoMoreData;

		/// <summary>
		/// Returns false and leaves the reader unset when the shading is not a stream, a bit width
		/// is zero, there are more than 8 colour components, or Decode has the wrong length.
		/// </summary>
		internal bool RebuildSymbol(GraphicShading shading)
		{
			var cosStream = shading.CosShading as PdfCosStream;

			if (cosStream == null)
				return false;

			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor's scratch buffer holds at most 8 components.
			if (componentCount > 8)
				return false;

			// With functions present, each vertex carries a single parametric value rather than
			// one value per colour component.
			if (shading.Functions.Length > 0)
				componentCount = 1;

			// Gives the largest raw coordinate, for example 65535 for 16 bits.
			coordinateMax = (1 << bitsPerCoordinate) - 1;

			// A C# int shift uses only the low 5 bits of the count, so 1 << 32 is 1 and the
			// formula would give 0. The value -1 becomes 0xFFFFFFFF when cast to uint in
			// ReadCoordinates.
			if (bitsPerCoordinate == 32)
				coordinateMax = -1;

			componentMax = (1 << bitsPerComponent) - 1;

			// Decode holds x, y and one min/max pair per component. For example, three RGB
			// components need 10 entries, and a function-driven shading needs 6.
			if (!(cosStream[PdfNames.Decode] is PdfCosArray cosArray) || cosArray.Length != (4 + (componentCount * 2)))
				return false;

			xMin = cosArray.GetElementAsNumber(0);
			xMax = cosArray.GetElementAsNumber(1);
			yMin = cosArray.GetElementAsNumber(2);
			yMax = cosArray.GetElementAsNumber(3);

			componentMins = new double[componentCount];
			componentMaxs = new double[componentCount];

			for (var i = 0; i < componentCount; i++)
			{
				componentMins[i] = cosArray.GetElementAsNumber((i * 2) + 4);
				componentMaxs[i] = cosArray.GetElementAsNumber((i * 2) + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits count, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps raw 0 to xMin and coordinateMax to xMax linearly. For example, with 8 bits, raw
			// 128 over xMin 0 and xMax 255 gives 128. The uint casts keep 32-bit raw values
			// positive.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax);

			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
		{
			int index;
			// Sized to the 8-component limit enforced in RebuildSymbol.
			var num = new double[8];

			for (index = 0; index < componentCount; index++)
			{
				// Scales each raw component into its Decode range, the same way as the
				// coordinates.
				num[index] = componentMins[index] + (reader.ReadBits(bitsPerComponent) * (componentMaxs[index] - componentMins[index]) / componentMax);
			}

			var dstChars = new byte[3];

			// A single function gives all components; otherwise each function gives one component.
			if (functions.Length == 1)
			{
				num = functions[0].Calculate(num);
			}
			else if (functions.Length > 1)
			{
				var outputs = new double[functions.Length];
				for (index = 0; index < functions.Length; index++)
				{
					outputs[index] = functions[index].Calculate(num)[0];
				}
				num = outputs;
			}

			// Produces 0 to 255 bytes for red, green and blue.
			colorSpace.ConvertToRgb(num, 0, dstChars, 0, colorComponentCount);

			// Rescales each byte to the 0 to 1 range.
			red = dstChars[0] / 255d;
			green = dstChars[1] / 255d;
			blue = dstChars[2] / 255d;
		}

		/// <summary>
		/// Reads a flag-prefixed vertex, transforms its position by the matrix, and returns the
		/// flag so the caller can decide how the vertex joins the earlier ones.
		/// </summary>
		internal int ListEmulator(ProcessResolver vertex, PdfMatrix matrix, int colorComponentCount)
		{
			var flag = ReadFlag();

			ReadCoordinates(ref vertex.parentMessage, ref vertex.firstMessage);

			matrix.TransformPoint(ref vertex.parentMessage, ref vertex.firstMessage);

			ReadColor(ref vertex.previousUrl, ref vertex.firstLine, ref vertex.namesList, colorComponentCount);

			// Padding bits are skipped so that the next vertex starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + count - 1] with flagless vertices. It
		/// returns false as soon as the data runs out, leaving any entries already read filled.
		/// </summary>
		internal bool LoadReference(ProcessResolver[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
		{
			for (var i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].parentMessage, ref vertices[i].firstMessage);

				matrix.TransformPoint(ref vertices[i].parentMessage, ref vertices[i].firstMessage);

				ReadColor(ref vertices[i].previousUrl, ref vertices[i].firstLine, ref vertices[i].namesList, colorComponentCount);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

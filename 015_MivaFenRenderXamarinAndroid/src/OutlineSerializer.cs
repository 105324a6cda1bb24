/*
 * Decodes packed vertex data from a PDF mesh shading stream. JoinFile must succeed first; it reads
 * bit widths and Decode ranges and opens the shared bit reader. SelectForm reads one flagged
 * vertex, and NavigateClient reads a run of unflagged ones. Each vertex is scaled by Decode,
 * transformed by the matrix, converted to RGB and byte-aligned. NavigateTextFile reports when the
 * data is exhausted.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class OutlineSerializer
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		int coordinateMax;
		int componentMax;
		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMins;
		double[] componentMaxs;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

		internal bool NavigateTextFile
		{
			get { return reader.NoMoreData; }
		}

		internal bool JoinFile(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
				return false;

			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			// Zero widths make the stream unreadable, so setup fails; only BitsPerCoordinate
			// defaults to zero.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
				return false;

			// With functions, the stream carries one parametric value per vertex instead of color
			// components.
			if (shading.Functions.Length != 0)
				componentCount = 1;

			// C# masks shift counts, so 1 << 32 would give 1; 32 bits is marked with -1 and
			// handled in ReadCoordinates. For 8 bits the maximum is 255.
			coordinateMax = (bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
			// Needs x and y ranges plus a min/max pair per component: RGB gives 4 + 3*2 = 10
			// entries.
			if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
				return false;

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);

			componentMins = new double[componentCount];
			componentMaxs = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMins[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMaxs[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			//create bit stream
			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits count, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			double max = bitsPerCoordinate == 32 ? uint.MaxValue : coordinateMax;
			// The uint cast keeps 32-bit values positive. With 8 bits, raw 128 and range 0..510, x
			// = 128*510/255 = 256.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / max;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / max;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int colorParameter)
		{
			int i;
			// Eight slots match the largest component count JoinFile accepts.
			double[] color = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				color[i] = componentMins[i] + reader.ReadBits(bitsPerComponent) * (componentMaxs[i] - componentMins[i]) / componentMax;
			}

			byte[] rgb = new byte[3];

			// A single function yields all components; an array gives one function per component.
			if (functions.Length == 1)
				color = functions[0].Calculate(color);
			else if (functions.Length > 1)
			{
				// Every function receives the same parameter t and yields one component.
				double t = color[0];
				color = new double[8];
				for (i = 0; i < functions.Length; i++)
					color[i] = functions[i].Calculate(new double[] { t })[0];
			}

			colorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);

			red = (rgb[0] / 255.0);
			green = (rgb[1] / 255.0);
			blue = (rgb[2] / 255.0);
		}

		internal int SelectForm(AssistantManager vertex, PdfMatrix matrix, int colorParameter)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.currentWindow, ref vertex.managerLength);
			matrix.TransformPoint(ref vertex.currentWindow, ref vertex.managerLength);

			ReadColor(ref vertex.currentMessage, ref vertex.caption, ref vertex.colorSet, colorParameter);

			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			reader.ByteAlign();

			return flag;
		}

		internal bool NavigateClient(AssistantManager[] vertices, int start, int count, PdfMatrix matrix, int colorParameter)
		{

			for (int i = start; i < start + count; i++)
			{
				// Running out of data stops early; vertices already read stay filled.
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].currentWindow, ref vertices[i].managerLength);
				matrix.TransformPoint(ref vertices[i].currentWindow, ref vertices[i].managerLength);
				ReadColor(ref vertices[i].currentMessage, ref vertices[i].caption, ref vertices[i].colorSet, colorParameter);

				reader.ByteAlign();
			}

			return true;

		}
	}
}

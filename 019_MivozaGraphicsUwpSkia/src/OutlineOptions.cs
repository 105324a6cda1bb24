/*
 * Reads the vertices of a PDF shading whose coordinates and colours are packed as bit fields in a
 * stream. ChangeDeployment must succeed first, because it reads the field widths and Decode ranges
 * and opens the bit reader that every later read uses. After that, UncheckAspect reads one vertex
 * led by a flag, and ProcessView reads a run of vertices with no flags. Each vertex is scaled into
 * its Decode range, moved by the given matrix and turned into RGB fractions from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class OutlineOptions
	{
		int bitsPerCoordinate; // bits per coordinate
		int bitsPerComponent; // bits per component
		int bitsPerFlag; // bits per flag
		int componentCount; // number of color components
		/// <summary>
		/// Largest raw value a coordinate field can hold. It is the divisor that maps raw values
		/// onto the Decode range.
		/// </summary>
		int maxCoordinate;
		int maxComponent;

		double xMin, xMax, yMin, yMax; // decode parameters
		double[] componentMin, componentMax;

		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

		internal OutlineOptions()
		{
		}

		internal bool PublishFile
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the earlier state in place, when the shading is not a stream, a
		/// bit width is zero, there are more than 8 colour components, or the Decode array has the
		/// wrong length.
		/// </summary>
		internal bool ChangeDeployment(GraphicShading shading)
		{
			var dictionary = shading.CosShading as PdfCosStream;

			if (dictionary == null)
				return false;

			bitsPerCoordinate = (int) dictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) dictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) dictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit of 8 matches the fixed 8-element buffer in ReadColor.
			if (componentCount > 8)
				return false;

			// With functions, each vertex carries a single input value instead of a full colour.
			if (shading.Functions.Length != 0)
				componentCount = 1;

			// A 32-bit field would overflow the shift, so -1 is stored instead, which
			// ReadCoordinates reads as the uint 4294967295.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			var decode = dictionary[PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min/max pair per component: 10 entries for RGB without
			// functions, 6 with functions.
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;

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

			reader = new BitStreamReader(dictionary.DecodedStream);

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
			// With 8-bit coordinates and xMin 0, xMax 100, a raw 128 gives 128 * 100 / 255 = 50.2.
			x = xMin + (uint) reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint) maxCoordinate;
			y = yMin + (uint) reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint) maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
		{
			int i;
			var colorComponents = new double[8];

			for (i = 0; i < componentCount; i++)
				colorComponents[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;

			var rgb = new byte[3];

			// One function receives the scaled inputs directly. With several functions, each one
			// adds the first value of its output as one component.
			if (functions.Length == 1)
				colorComponents = functions[0].Calculate(colorComponents);
			else if (functions.Length > 1)
			{
				var input = colorComponents;
				colorComponents = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
					colorComponents[i] = functions[i].Calculate(input)[0];
			}

			// ConvertToRgb gives bytes, so each channel is divided by 255 to get a value between 0
			// and 1.
			colorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, colorComponentCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Returns the flag so the caller can decide how this vertex joins the earlier ones.
		/// </summary>
		internal int UncheckAspect(AspectList vertex, PdfMatrix matrix, int colorComponentCount)
		{
			var flag = ReadFlag();
			ReadCoordinates(ref vertex.optionsList, ref vertex.dataSet);
			matrix.TransformPoint(ref vertex.optionsList, ref vertex.dataSet);
			ReadColor(ref vertex.childOptions, ref vertex.wrapperEnabled, ref vertex.pathAvailable, colorComponentCount);

			// Aligns the reader to the next byte boundary, so the next vertex starts on a whole
			// byte.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Returns false as soon as the data runs out. Vertices filled before that point keep their
		/// new values.
		/// </summary>
		internal bool ProcessView(AspectList[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].optionsList, ref vertices[i].dataSet);
				matrix.TransformPoint(ref vertices[i].optionsList, ref vertices[i].dataSet);

				ReadColor(ref vertices[i].childOptions, ref vertices[i].wrapperEnabled, ref vertices[i].pathAvailable, colorComponentCount);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Decodes packed vertex records from a mesh shading stream into transformed positions and RGB
 * colours. Init reads the bit widths and Decode ranges from the stream dictionary and opens a bit
 * reader over the decoded data. Init must return true before any read, since the reader, ranges
 * and functions are set only there. The read methods map each raw coordinate and colour value
 * linearly into its Decode range and realign to a byte boundary after every vertex.
 */
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;

namespace Mivoza.Graphics.Win.Gdi
{
	class MeshShadingReader
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		/// <summary>
		/// These are the largest raw values for each bit width, used as divisors when mapping raw
		/// values onto Decode ranges.
		/// </summary>
		int maxCoordinate;
		int maxComponent;

		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMin;
		double[] componentMax;

		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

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
			PdfCosStream shape = shading.CosShading as PdfCosStream;

			if (shape == null)
				return false;

			// BitsPerCoordinate defaults to 0, so a stream without it fails the check below.
			bitsPerCoordinate = (int)shape.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shape.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shape.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor uses a fixed eight-element buffer, so a colour space with more components
			// is rejected.
			if (componentCount > 8)
				return false;

			// With functions, each vertex carries one input value in place of colour components.
			if (shading.Functions.Length != 0)
				componentCount = 1;

			// A 32-bit shift would wrap to 1 << 0, so the width is special-cased; -1 is read as
			// unsigned, 2^32 - 1.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray imageData = shape[PdfNames.Decode] as PdfCosArray;

			// Decode needs x and y ranges plus one range per component: six entries with
			// functions, or ten for three components without them.
			if (imageData == null || imageData.Length != 4 + (componentCount * 2))
				return false;

			xMin = imageData.GetElementAsNumber(0);
			xMax = imageData.GetElementAsNumber(1);
			yMin = imageData.GetElementAsNumber(2);
			yMax = imageData.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = imageData.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = imageData.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shape.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}
		void ReadCoordinates(ref double x, ref double y)
		{
			// Casting through uint keeps 32-bit raw values positive. With 8 bits, raw 255 maps to
			// xMax and raw 0 to xMin.
			double rawX = ((double)(uint)reader.ReadBits(bitsPerCoordinate));
			double rawY = ((double)(uint)reader.ReadBits(bitsPerCoordinate));

			x = xMin + (rawX * (xMax - xMin))
				/ (uint)maxCoordinate;

			y = yMin + (rawY * (yMax - yMin))
				/ (uint)maxCoordinate;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int threadId)
		{
			int i;
			double[] components = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				// For example, 8 bits, raw 128 and range 0 to 1 give 128 / 255, about 0.502.
				components[i] = componentMin[i] +
					(reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponent;
			}

			byte[] data = new byte[3];

			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length != 0)
			{
				// Each function is evaluated on the decoded inputs, and its first output becomes
				// one component.
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
					components[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(components, 0, data, 0, threadId);

			red = data[0] / 255.0;
			green = data[1] / 255.0;
			blue = data[2] / 255.0;
		}

		/// <summary>
		/// Reads a vertex preceded by its flag and returns that flag.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int threadId)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, threadId);

			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills count vertices from start without reading flags. It returns false when the data
		/// runs out, and vertices read before that point stay filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start,
			int count, PdfMatrix matrix, int threadId)
		{
			for (int i = start; i < (start + count); i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, threadId);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

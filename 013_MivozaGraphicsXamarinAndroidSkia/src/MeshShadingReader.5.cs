/*
 * Reads the vertices of a PDF mesh shading from its stream, bit by bit. Init must succeed first:
 * it reads the bit widths and the Decode ranges, and opens a BitStreamReader over the decoded
 * stream data. ReadVertex and ReadVertices then share that reader and those ranges. For each
 * vertex they scale the raw coordinates into the Decode range, transform them by the given matrix,
 * and read the colour components. The colour is mapped through any shading functions, converted to
 * RGB in 0..1, and the reader is then realigned to a byte boundary.
 */
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class MeshShadingReader
	{
		#region Private Members

		int bitsPerCoordinate;

		int bitsPerComponent;

		int bitsPerFlag;

		int componentCount;

		int maxCoordinateValue;

		int maxComponentValue;

		double minX;

		double maxX;

		double minY;

		double maxY;

		double[] minComponents;

		double[] maxComponents;

		PdfColorSpace colorSpace;

		PdfFunction[] functions;

		 BitStreamReader reader;

		#endregion

		#region Internal Methods

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream or
		/// BitsPerCoordinate is missing or zero (its default here is 0). It also fails when there
		/// are more than 8 colour components, or when Decode does not hold 4 + 2 × componentCount
		/// numbers. With functions present, the stream carries one parametric component, so
		/// DeviceRGB without functions needs 10 Decode entries but with functions only 6.
		/// </summary>
		internal bool Init(Pdf.Rendering.Core.GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}

			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// In C# an int shift count is masked to five bits, so 1 << 32 would give 1; 32 bits
			// therefore uses -1, which ReadCoordinates casts to uint 0xFFFFFFFF. For 16 bits the
			// maximum is 65535.
			maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var array = stream[PdfNames.Decode] as PdfCosArray;

			if ((array == null) || array.Length != 4 + componentCount * 2)
			{
				return false;
			}

			minX = array.GetElementAsNumber(0);
			maxX = array.GetElementAsNumber(1);
			minY = array.GetElementAsNumber(2);
			maxY = array.GetElementAsNumber(3);

			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				minComponents[i] = array.GetElementAsNumber(i * 2 + 4);
				maxComponents[i] = array.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		#endregion

		#region Private Methods

		int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Both operands are cast to uint so that a 32-bit raw value is not read as negative.
			// With 8 bits and Decode 0..100, a raw 128 gives 128 × 100 / 255 ≈ 50.2.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			// Sized 8 to match the component limit that Init enforces, and to leave room for
			// function outputs.
			var components = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				components[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
			}

			var dest = new byte[3];

			if (functions.Length > 1)
			{
				// One function per colour component, each giving a single output.
				var results = new double[8];
				for (i = 0; i < functions.Length; i++)
				{
					results[i] = functions[i].Calculate(components)[0];
				}
				components = results;
			}
			else if (functions.Length > 0)
			{
				// A single function gives all colour components.
				components = functions[0].Calculate(components);
			}

			// ConvertToRgb writes three bytes, which are then scaled into 0..1 for the vertex.
			colorSpace.ConvertToRgb(components, 0, dest, 0, colorCount);

			red = dest[0] / 255.0;
			green = dest[1] / 255.0;
			blue = dest[2] / 255.0;
		}

		#endregion

		#region Internal Methods

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.x, ref vertex.y);

			matrix.TransformPoint(ref vertex.x, ref vertex.y);

			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);

			// Drops the unread bits of the current byte so the next vertex starts on a byte
			// boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] to vertices[start + count - 1] without reading flags. It returns
		/// false as soon as the data runs out, leaving the vertices already read in place. The
		/// array must hold that whole range.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int j = start; j < start + count; j++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[j].x, ref vertices[j].y);

				matrix.TransformPoint(ref vertices[j].x, ref vertices[j].y);

				ReadColor(ref vertices[j].red, ref vertices[j].green, ref vertices[j].blue, colorCount);

				reader.ByteAlign();
			}

			return true;
		}

		#endregion
	}
}

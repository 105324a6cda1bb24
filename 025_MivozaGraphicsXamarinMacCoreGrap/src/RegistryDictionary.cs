/*
 * Reads vertices of a stream-based PDF shading whose data packs a flag, two coordinates and colour
 * components at fixed bit widths. OrderPlugin must succeed first: it reads the bit widths and
 * Decode ranges and opens the bit reader. SplitMenuItem and AttachServer then consume that reader
 * vertex by vertex, byte-aligning after each one. Colours pass through the shading's functions, if
 * any, and then through its colour space to RGB values from 0 to 1.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class RegistryDictionary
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

		double[] componentDecodeMin;
		double[] componentDecodeMax;

		PdfColorSpace colorSpace;

		PdfFunction[] functions;

		BitStreamReader reader;

		internal RegistryDictionary()
		{
		}

		internal bool DisconnectMenuItem => reader.NoMoreData;

		/// <summary>
		/// Returns false for a non-stream shading, a missing or zero coordinate or component width,
		/// more than eight colour components, or a Decode array that does not hold four range
		/// values plus two per component.
		/// </summary>
		internal bool OrderPlugin(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
				return false; //Not supported number of color components

			// With functions present, each vertex stores a single input value, so the Decode array
			// then needs six entries.
			if (shading.Functions.Length != 0)
				componentCount = 1;

			// A value of 32 bits cannot be shifted into an int mask, so -1 is used. In
			// ReadCoordinates it is read back as uint, all bits set.
			coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			componentMax = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentDecodeMin = new double[componentCount];
			componentDecodeMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentDecodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentDecodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;

			functions = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits of the flag are kept, so flag values range from 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values span 0 to coordinateMax and map linearly onto the Decode range: with 8
			// bits and an x range of 0 to 100, a raw 51 gives 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
		}

		void ReadColor(ref double r, ref double g, ref double b, int count)
		{
			int i;
			// The eight slots match the component limit enforced in OrderPlugin.
			double[] values = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				values[i] = componentDecodeMin[i] + reader.ReadBits(bitsPerComponent) * (componentDecodeMax[i] - componentDecodeMin[i]) / componentMax;
			}

			byte[] buffer = new byte[3];

			// A single function gives all components; otherwise each function gives one.
			if (functions.Length == 1)
				values = functions[0].Calculate(values);
			else if (functions.Length != 0)
			{
				double[] input = values;
				values = new double[8];
				for (i = 0; i < functions.Length; i++)
					values[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(values, 0, buffer, 0, count);

			r = buffer[0] / 255.0;
			g = buffer[1] / 255.0;
			b = buffer[2] / 255.0;
		}

		/// <summary>
		/// Reads one vertex with its leading flag and returns the flag. AttachServer instead reads
		/// flagless vertices and returns false if the data ends before all of them are filled.
		/// </summary>
		internal int SplitMenuItem(DialogResolver vertex, PdfMatrix matrix, int count)
		{
			int result = ReadFlag();

			ReadCoordinates(ref vertex.managerMap, ref vertex.logCache);
			matrix.TransformPoint(ref vertex.managerMap, ref vertex.logCache);

			ReadColor(ref vertex.optionsSet, ref vertex.versionHeader, ref vertex.logPosition, count);
			reader.ByteAlign();

			return result;
		}

		internal bool AttachServer(DialogResolver[] vertices,
			int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].managerMap, ref vertices[i].logCache);

				matrix.TransformPoint(ref vertices[i].managerMap, ref vertices[i].logCache);

				ReadColor(ref vertices[i].optionsSet, ref vertices[i].versionHeader, ref vertices[i].logPosition, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

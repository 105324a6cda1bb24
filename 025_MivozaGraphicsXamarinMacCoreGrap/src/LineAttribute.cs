/*
 * Reads the vertices of a shading's data stream. FindCommand must succeed first: it reads the bit
 * widths and the Decode ranges from the stream dictionary and opens a bit reader. FreeEditor then
 * reads a flagged vertex and AddPane reads a run of unflagged ones. Each vertex is scaled into its
 * Decode ranges, transformed by the matrix, and given an RGB color, then the reader moves to the
 * next byte.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;
	using MivaFen.Rendering.Core;

	internal class LineAttribute
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int valueMask;

		private int componentValuesMask;

		/// <summary>
		/// parentW to parentH is the x range and childW to childH the y range. parent and child
		/// hold each component's minimum and maximum.
		/// </summary>
		private double parentW, parentH, childW, childH;
		private double[] parent, child;

		private PdfColorSpace syncObject;
		private PdfFunction[] firstOption;

		private BitStreamReader bitStreamReader;

		internal LineAttribute()
		{
		}

		internal bool ListProcess => bitStreamReader.NoMoreData;

		/// <summary>
		/// Returns false before opening the reader if the shading is not a stream, a bit width is
		/// zero, there are more than 8 components, or the Decode length is wrong. With functions
		/// only one value is read, so Decode needs 6 entries; RGB without functions needs 10.
		/// </summary>
		internal bool FindCommand(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;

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

			// In C#, 1 << 32 wraps to 1, so a width of 32 uses -1 instead; cast to uint, that
			// gives the full range.
			valueMask = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			componentValuesMask = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;

			if (decode == null || decode.Length != (4 + (componentCount * 2)))
			{
				return false;
			}

			parentW = decode.GetElementAsNumber(0);
			parentH = decode.GetElementAsNumber(1);
			childW = decode.GetElementAsNumber(2);
			childH = decode.GetElementAsNumber(3);

			parent = new double[componentCount];
			child = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				parent[i] = decode.GetElementAsNumber(i * 2 + 4);
				child[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			bitStreamReader = new BitStreamReader(stream.DecodedStream);
			bitStreamReader.Init();

			syncObject = shading.ColorSpace;
			firstOption = shading.Functions;

			return true;
		}

		/// <summary>
		/// Only the low two bits of the flag are kept, giving 0 to 3.
		/// </summary>
		private int ConnectMemory()
		{
			return (bitStreamReader.ReadBits(bitsPerFlag) & 0x3);
		}

		/// <summary>
		/// For example, with 8 bits and an x range of 0 to 100, a raw 255 gives 100 and a raw 51
		/// gives 20.
		/// </summary>
		private void FormatWindow(ref double x, ref double y)
		{
			x = parentW + ((uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (double)(parentH - parentW) / (uint)valueMask);
			y = childW + ((uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (double)(childH - childW) / (uint)valueMask);
		}

		/// <summary>
		/// The field componentCount sets how many values are read. The parameter is passed on to
		/// the RGB conversion. values has 8 slots, matching the cap checked in FindCommand.
		/// </summary>
		private void CheckResource(ref double red, ref double green, ref double blue, int componentCount)
		{
			int i;
			var values = new double[8];

			for (i = 0; i < this.componentCount; i++)
			{
				values[i] = parent[i] + ((double)bitStreamReader.ReadBits(bitsPerComponent) * (child[i] - parent[i])) / componentValuesMask;
			}

			var rgb = new byte[3];

			if (firstOption.Length == 1)
			{
				values = firstOption[0].Calculate(values);
			}
			else if (firstOption.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one.
				double[] input = values;
				values = new double[8];
				for (i = 0; i < firstOption.Length; i++)
					values[i] = firstOption[i].Calculate(input)[0];
			}

			syncObject.ConvertToRgb(values, 0, rgb, 0, componentCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag, the coordinates and the color in that order, then aligns to a byte. It
		/// fills point in place and does not check for the end of data.
		/// </summary>
		internal int FreeEditor(NetworkHelper point, PdfMatrix matrix, int componentCount)
		{
			int flags = ConnectMemory();

			FormatWindow(ref point.x, ref point.y);

			matrix.TransformPoint(ref point.x, ref point.y);

			CheckResource(ref point.r, ref point.g, ref point.b, componentCount);

			bitStreamReader.ByteAlign();

			return flags;
		}

		/// <summary>
		/// Fills point[index] through point[index + pointCount - 1]. It stops with false when data
		/// runs out and leaves the entries already read. Every entry must be non-null.
		/// </summary>
		internal bool AddPane(NetworkHelper[] point, int index, int pointCount, PdfMatrix matrix, int componentCount)
		{
			for (int i = index; i < index + pointCount; i++)
			{
				if (bitStreamReader.NoMoreData)
				{
					return false;
				}

				FormatWindow(ref point[i].x, ref point[i].y);

				matrix.TransformPoint(ref point[i].x, ref point[i].y);

				CheckResource(ref point[i].r, ref point[i].g, ref point[i].b, componentCount);

				bitStreamReader.ByteAlign();
			}

			return true;
		}
	}
}

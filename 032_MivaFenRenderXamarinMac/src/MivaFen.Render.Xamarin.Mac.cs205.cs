/*
 * Decodes the packed vertex data of a PDF shading stream. RebuildStub must succeed first. It reads
 * the bit widths and the Decode array from the stream dictionary and opens a bit reader over the
 * decoded stream, and every later read depends on that state. AttachPath reads one flagged vertex,
 * while IncreaseToolbox reads a run of vertices without flags. Both map raw integers into the
 * Decode ranges, transform the point by the given matrix, convert the colour to RGB fractions and
 * realign to a byte after each vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class FileCollection
	{
		// BitsPerCoordinate
		private int bitsPerCoordinate;

		// BitsPerComponent
		private int bitsPerComponent;

		// BitsPerFlag
		private int bitsPerFlag;

		// number of color components
		private int componentCount;

		// 2^bitsPerCoordinate-1
		private int maxCoordinateValue;

		// 2^bitsPerComponent-1
		private int maxComponentValue;

		// Decode ranges for the coordinates
		// xmin
		// xmax
		// ymin
		// ymax
		private double xMin, xMax, yMin, yMax;

		// Decode ranges for the color components
		private double[] componentMin, componentMax;

		private PdfColorSpace colorSpace;
		private PdfFunctions.PdfFunction[] functions;

		private BitStreamReader reader;

		internal FileCollection()
		{
		}

		/// <summary>
		/// True once the bit reader has run out of data; it can only be read after a successful
		/// RebuildStub, since reader is unset before that.
		/// </summary>
		internal bool AddSolution {
			get {
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false when the shading is not a stream, a bit width is zero, there are more than
		/// eight colour components, or the Decode length does not match; with three components the
		/// Decode array must hold 4 + 3*2 = 10 entries.
		/// </summary>
		internal bool RebuildStub(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null) {
				return false;
			}

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0xa);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) {
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8) {
				return false;
			}

			// With functions present, only one value is read per vertex, so only one Decode pair
			// is expected for colour.
			if (shading.Functions.Length > 0) {
				componentCount = 1;
			}

			// At 32 bits the shift would wrap, so -1 is stored; it is read back as unsigned when
			// used as a divisor.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			// For example, 8 bits gives 255, so a raw 255 decodes to componentMax.
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray arr = stream[PdfNames.Decode] as PdfCosArray;
			if (arr == null || arr.Length != 4 + componentCount * 2) {
				return false;
			}

			xMin = arr.GetElementAsNumber(0);
			xMax = arr.GetElementAsNumber(1);
			yMin = arr.GetElementAsNumber(2);
			yMax = arr.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++) {
				componentMin[i] = arr.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = arr.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept, so the result is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear map of the raw value onto xMin..xMax; with 16 bits, a raw 65535 gives xMax
			// and a raw 0 gives xMin.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue;
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			// Sized eight to match the component limit checked in RebuildStub.
			double[] s = new double[8];

			for (i = 0; i < componentCount; i++) {
				s[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (functions.Length == 1) {
				// A single function yields all colour components from the sampled value.
				s = functions[0].Calculate(s);
			} else if (functions.Length > 1) {
				// One function per colour component, each fed the sampled value.
				double[] t = new double[8];
				for (int j = 0; j < functions.Length; j++) {
					t[j] = functions[j].Calculate(s)[0];
				}
				s = t;
			}

			// The RGB bytes are scaled to 0..1, so 255 becomes 1.0.
			colorSpace.ConvertToRgb(s, 0, rgb, 0, count);
			red = rgb[0] / 255.0d;
			green = rgb[1] / 255.0d;
			blue = rgb[2] / 255.0d;
		}

		internal int AttachPath(MethodEventArgs vertex, PdfMatrix matrix, int count)
		{
			int edge = ReadFlag();

			// The flag precedes the coordinates in the stream, so it must be read first.
			ReadCoordinates(ref vertex.generatorCollection, ref vertex.previousColor);

			matrix.TransformPoint(ref vertex.generatorCollection, ref vertex.previousColor);
			ReadColor(ref vertex.lastLog, ref vertex.urlLength, ref vertex.rootFilter, count);

			// Each vertex starts on a byte boundary, so leftover bits are skipped before the next
			// read.
			reader.ByteAlign();

			return edge;
		}

		internal bool IncreaseToolbox(MethodEventArgs[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			// Returns false as soon as data runs out, leaving the rest of the range unchanged.
			for (int i = start; i < start + length; i++) {
				if (reader.NoMoreData) {
					return false;
				}

				ReadCoordinates(ref vertices[i].generatorCollection, ref vertices[i].previousColor);
				matrix.TransformPoint(ref vertices[i].generatorCollection, ref vertices[i].previousColor);
				ReadColor(ref vertices[i].lastLog, ref vertices[i].urlLength, ref vertices[i].rootFilter, count);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

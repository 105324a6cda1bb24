/*
 * Decodes packed vertex records from a PDF shading stream. Init reads the bit widths and the
 * Decode array from the stream dictionary and opens a bit reader on the decoded data. Init must
 * return true before any read, since it creates the reader. Each record gives an optional flag, x
 * and y scaled into the Decode ranges and then transformed by the caller's matrix, and colour
 * components. Functions may map the components, and the colour space turns them into RGB in the
 * 0..1 range.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class TextFileLayout {
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int colorComponentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal TextFileLayout() {
		}

		internal bool EndOfData {
			get {
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false if the shading is not a stream, if BitsPerCoordinate is missing or zero,
		/// if BitsPerComponent is zero, if there are more than 8 colour components, or if Decode
		/// has the wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading) {
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;
			colorComponentCount = shading.ColorSpace.ColorComponentCount;
			if (colorComponentCount > 8)
				return false;
			// With functions, each vertex carries one parametric value, so Decode then needs 4 + 2
			// = 6 entries. An RGB shading without functions needs 4 + 6 = 10.
			if (shading.Functions.Length > 0)
				colorComponentCount = 1;
			// C# masks a 32-bit shift count to 0, so (1 << 32) - 1 would give 0. -1 is used
			// instead and becomes 4294967295 when cast to uint. With 8 bits the maximum is 255.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + (colorComponentCount * 2))
				return false;
			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentMin = new double[colorComponentCount];
			componentMax = new double[colorComponentCount];
			for (int i = 0; i < colorComponentCount; i++) {
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag() {
			// Only the low two bits are kept, so flags are 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y) {
			// Maps raw values linearly onto the Decode range. With 8 bits, xMin 0 and xMax 100, a
			// raw 255 gives 100. The uint casts keep raw 32-bit values non-negative.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
		}

		/// <summary>
		/// Components go into a fixed buffer of 8. A single function replaces the whole buffer with
		/// its output. With several functions, each one supplies only the first value of its
		/// output. The RGB bytes from the colour space are then divided by 255.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int count) {
			int i;
			var components = new double[8];
			for (i = 0; i < colorComponentCount; i++)
				components[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
			var rgb = new byte[3];
			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length > 1) {
				var input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
					components[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads in the order flag, coordinates, colour, then aligns to the next byte, so each
		/// record starts on a byte boundary.
		/// </summary>
		internal int ReadVertex(ResourceInvoker vertex, PdfMatrix matrix, int count) {
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads records without flags into slots start through start + length - 1, and those slots
		/// must already hold objects. Returns false when data runs out before a record, which
		/// leaves the earlier slots filled.
		/// </summary>
		internal bool ReadVertices(ResourceInvoker[] vertices, int start, int length, PdfMatrix matrix, int count) {
			for (int i = start; i < (start + length); i++) {
				if (reader.NoMoreData)
					return false;
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, count);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

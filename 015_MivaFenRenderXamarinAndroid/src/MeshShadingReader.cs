/*
 * Decodes the packed vertex data of a PDF mesh shading stream into transformed vertices with RGB
 * colours. Init reads the bit widths and the Decode array from the shading dictionary. It rejects
 * unsupported widths or a Decode length that does not fit the component count, then opens a bit
 * reader over the decoded stream. Init must return true before any read call. Each vertex is read
 * as an optional flag, two scaled coordinates mapped through the caller's matrix, and colour
 * values passed through the shading functions and colour space to RGB, after which the reader
 * moves to the next byte boundary.
 */
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Android {
	class MeshShadingReader {
		
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// Largest raw value for the field width, used as the divisor so that a raw value of all
		/// one bits maps to the upper Decode bound.
		/// </summary>
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		
		/// <summary>
		/// Per-component Decode ranges, indexed like the component values read from the stream.
		/// </summary>
		private double[] componentMin;
		private double[] componentMax;
		
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		
		/// <summary>
		/// Created by Init, and every read member uses it, so those members depend on Init having
		/// succeeded.
		/// </summary>
		private BitStreamReader reader;

		internal MeshShadingReader() {
		}
		
		internal bool EndOfData {
			get {
				return reader.NoMoreData;
			}
		}
		
		internal bool Init(GraphicShading shading) {
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null) {
				return false;
			}
			bitsPerCoordinate = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
			bitsPerComponent = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
			bitsPerFlag = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);
			// Coordinates may use up to 32 bits and components up to 16, and a zero or negative
			// width makes Init fail.
			if (bitsPerCoordinate <= 0 || bitsPerCoordinate > 32 || bitsPerComponent <= 0 || bitsPerComponent > 16) {
				return false;
			}
			if (bitsPerFlag < 0 || bitsPerFlag > 8) {
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8) {
				return false;
			}
			if (shading.Functions.Length != 0) {
				// With functions, the stream holds one parametric value per vertex instead of one
				// value per colour component, so Decode then needs exactly 6 entries.
				componentCount = 1;
			}
			// A 32-bit coordinate has no int maximum, so -1 stands in; read as unsigned it is the
			// 32-bit maximum.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = ((PdfCosDictionary)stream)[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x range, the y range, then a min/max pair per component, so 3
			// components need 4 + 6 = 10 numbers.
			if (decode == null || decode.Length != 4 + componentCount * 2) {
				return false;
			}
			xMin = (double)decode.GetElementAsNumber(0);
			xMax = (double)decode.GetElementAsNumber(1);
			yMin = (double)decode.GetElementAsNumber(2);
			yMax = (double)decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++) {
				componentMin[i] = (double)decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = (double)decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}
		
		private int ReadFlag() {
			// Only the low two bits are kept, so a raw flag of 5 (binary 101) gives 1.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}
		
		private void ReadCoordinates(ref double x, ref double y) {
			// With 8 bits the divisor is 255, so raw 0 gives xMin, raw 255 gives xMax and raw 51
			// gives xMin + 0.2·(xMax − xMin); the uint casts let the 32-bit case divide by
			// 4294967295.
			x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinateValue;
			y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinateValue;
		}
		
		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount) {
			int i;
			// The size of 8 matches the component limit checked in Init.
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++) {
				components[i] = (double)componentMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1) {
				components = functions[0].Calculate(components);
			} else if (functions.Length > 1) {
				// One function per colour component, each fed the same parametric value.
				double[] output = new double[8];
				for (i = 0; i < functions.Length; i++) {
					output[i] = functions[i].Calculate(components)[0];
				}
				components = output;
			}
			// The converted colour comes back as bytes from 0 to 255, which are scaled to the
			// range 0 to 1.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = (double)rgb[0] / 255;
			green = (double)rgb[1] / 255;
			blue = (double)rgb[2] / 255;
		}
		
		internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int colorCount) {
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
			// Padding bits after the colour are skipped so that the next vertex starts on a byte
			// boundary.
			reader.ByteAlign();
			return flag;
		}
		
		internal bool ReadVertices(ShadingVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int colorCount) {
			// Reads count unflagged vertices into consecutive slots and returns false if the data
			// runs out first, leaving the slots already read filled.
			for (int i = startIndex; i < startIndex + count; i++) {
				if (reader.NoMoreData) {
					return false;
				}
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

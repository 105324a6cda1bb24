/*
 * Decodes vertices from the bit-packed stream of a PDF mesh shading. SplitCondition must succeed
 * first, because it reads the bit widths and Decode ranges and positions the shared
 * BitStreamReader. GenerateAddin then reads one flagged vertex, and RegisterAssistant reads a run
 * of unflagged ones. Both map raw codes through the Decode ranges, transform the position by the
 * given matrix, convert the color to RGB in 0..1 and byte-align after each vertex. SortConfig
 * reports when the data is exhausted.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia {
	/// <summary>
	/// Mutable vertex record. parentLine and childLock receive the position, and currentUrl,
	/// filterSet and nextName receive RGB values in 0..1.
	/// </summary>
	class OptionsSettings {
		internal double parentLine;
		internal double childLock;
		internal double currentUrl;
		internal double filterSet;
		internal double nextName;
	}

	class FunctionScope {
		int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
		double xMin, xMax, yMin, yMax;
		double[] componentMin, componentMax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

		internal bool SortConfig { get { return reader.NoMoreData; } }

		/// <summary>
		/// Returns false when there is no stream, a bit width is zero, there are more than 8
		/// components or the Decode length is wrong. In those cases earlier fields may already be
		/// overwritten.
		/// </summary>
		internal bool SplitCondition(GraphicShading shading) {
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null) { return false; }
			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) { return false; }
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8) { return false; }
			// With functions, each vertex carries one parametric value, so Decode then needs 4 + 2
			// entries.
			if (shading.Functions.Length != 0) { componentCount = 1; }
			// In C#, 1 << 32 gives 1 because the shift count is masked, so -1 is used instead.
			// Cast to uint, -1 is 0xFFFFFFFF.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
			// For example, RGB without functions needs 4 + 3·2 = 10 entries.
			if (decode == null || decode.Length != 4 + componentCount * 2) { return false; }
			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++) {
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		int ReadFlag() { return reader.ReadBits(bitsPerFlag) & 0x3; }

		void ReadCoordinates(ref double x, ref double y) {
			// Scales the raw code linearly from 0..maxCoordinate onto xMin..xMax. With 8 bits and
			// Decode 0..100, code 255 gives 100.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
		}

		void ReadColor(ref double red, ref double green, ref double blue, int colorComponents) {
			int i;
			// The size of 8 matches the componentCount limit checked earlier.
			double[] filteredValue = new double[8];
			for (i = 0; i < componentCount; i++) {
				filteredValue[i] = componentMin[i] + ((reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponent);
			}
			byte[] rgbColor = new byte[3];
			// A single function yields all components; an array of functions yields one component each.
			if (functions.Length == 1) { filteredValue = functions[0].Calculate(filteredValue); }
			else if (functions.Length > 1) {
				double[] input = filteredValue;
				// Keeps at least 8 slots for ConvertToRgb.
				filteredValue = new double[functions.Length > 8 ? functions.Length : 8];
				for (i = 0; i < functions.Length; i++) { filteredValue[i] = functions[i].Calculate(input)[0]; }
			}
			colorSpace.ConvertToRgb(filteredValue, 0, rgbColor, 0, colorComponents);
			red = rgbColor[0] / 255d;
			green = rgbColor[1] / 255d;
			blue = rgbColor[2] / 255d;
		}

		/// <summary>
		/// Reads the flag, then the position, then the color, and then skips to the next byte
		/// boundary. It returns the flag to the caller.
		/// </summary>
		internal int GenerateAddin(OptionsSettings vertex, PdfMatrix matrix, int colorComponents) {
			int vertexFlag = ReadFlag();
			ReadCoordinates(ref vertex.parentLine, ref vertex.childLock);
			matrix.TransformPoint(ref vertex.parentLine, ref vertex.childLock);
			ReadColor(ref vertex.currentUrl, ref vertex.filterSet, ref vertex.nextName, colorComponents);
			reader.ByteAlign();
			return vertexFlag;
		}

		/// <summary>
		/// Fills vertices[start..start+count) without flags. It returns false if data runs out
		/// partway, leaving earlier entries filled. Each entry must already exist.
		/// </summary>
		internal bool RegisterAssistant(OptionsSettings[] vertices, int start, int count, PdfMatrix matrix, int colorComponents) {
			for (int i = start; i < start + count; i++) {
				if (reader.NoMoreData) { return false; }
				ReadCoordinates(ref vertices[i].parentLine, ref vertices[i].childLock);
				matrix.TransformPoint(ref vertices[i].parentLine, ref vertices[i].childLock);
				ReadColor(ref vertices[i].currentUrl, ref vertices[i].filterSet, ref vertices[i].nextName, colorComponents);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

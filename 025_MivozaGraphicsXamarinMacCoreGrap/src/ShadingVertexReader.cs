using MivaFen.Rendering.Core;
using System.Runtime.CompilerServices;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ShadingVertexReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private global::MivaFen.PdfFunctions.PdfFunction[] functions;
		private global::MivaFen.Core.BitStreamReader bitReader;

		internal bool IsEndOfData { get { return this.bitReader.NoMoreData; } }

		/// <summary>
		/// Reads the stream's bit widths and Decode ranges; returns false when the shading is not a
		/// stream, a width is zero, there are more than 8 components or the Decode array length
		/// does not match.
		/// </summary>
		internal bool Init (GraphicShading shading)
		{
			var pdfCosDictionary = shading.CosShading as PdfCosStream;
			if (pdfCosDictionary == null) {
				return false;
			}
			this.bitsPerCoordinate = (int)pdfCosDictionary.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)pdfCosDictionary.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)pdfCosDictionary.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0) {
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8) {
				return false;
			}
			if (shading.Functions.Length != 0) {
				// With functions present each vertex carries a single parametric value instead of
				// full colour components.
				this.componentCount = 1;
			}
			// At 32 bits the shift would overflow, so -1 is used as the maximum.
			this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			var pdfCosArray = pdfCosDictionary [PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min/max pair per component; for 3 components that is
			// 10 entries.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2) {
				return false;
			}
			this.xMin = pdfCosArray.GetElementAsNumber (0);
			this.xMax = pdfCosArray.GetElementAsNumber (1);
			this.yMin = pdfCosArray.GetElementAsNumber (2);
			this.yMax = pdfCosArray.GetElementAsNumber (3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++) {
				this.componentMin [i] = pdfCosArray.GetElementAsNumber (i * 2 + 4);
				this.componentMax [i] = pdfCosArray.GetElementAsNumber (i * 2 + 5);
			}
			this.bitReader = new BitStreamReader (pdfCosDictionary.DecodedStream);
			this.bitReader.Init ();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag ()
		{
			return this.bitReader.ReadBits (bitsPerFlag) & 3;
		}

		private void ReadCoordinates (ref double x, ref double y)
		{
			// Maps the raw integer linearly onto the Decode range; with 8 bits, 255 maps to xMax
			// and 0 to xMin.
			x = this.xMin + ((uint)this.bitReader.ReadBits (this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (uint)this.maxCoordinateValue;
			y = this.yMin + ((uint)this.bitReader.ReadBits (this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (uint)this.maxCoordinateValue;
		}

		private void ReadColor (ref double r, ref double g, ref double b, int count)
		{
			int i;
			// Sized 8 to match the component limit enforced in Init.
			double[] array = new double[8];
			for (i = 0; i < this.componentCount; i++) {
				array [i] = this.componentMin [i] + (this.bitReader.ReadBits (this.bitsPerComponent) * (this.componentMax [i] - this
					.componentMin [i])) / this.maxComponentValue;
			}
			byte[] array2 = new byte[3];
			if (functions.Length == 1) {
				array = functions [0].Calculate (array);
			} else if (functions.Length != 0) {
				// A single function gives all components; otherwise each function gives one.
				double[] input = array;
				array = new double[8];
				for (i = 0; i < functions.Length; i++)
					array [i] = functions [i].Calculate (input)[0];
			}
			this.colorSpace.ConvertToRgb (array, 0, array2, 0, count);
			r = (double)array2 [0] / 255.0;
			g = (double)array2 [1] / 255.0;
			b = (double)array2 [2] / 255.0;
		}

		/// <summary>
		/// Reads flag, coordinates and colour in stream order, then byte-aligns because each vertex
		/// starts on a byte boundary.
		/// </summary>
		internal int ReadVertex (ShadingVertex vertex, PdfMatrix matrix, int colorCount)
		{
			int result = this.ReadFlag ();
			this.ReadCoordinates (ref vertex.X, ref vertex.Y);
			matrix.TransformPoint (ref vertex.X, ref vertex.Y);
			this.ReadColor (ref vertex.R, ref vertex.G, ref vertex.B, colorCount);
			this.bitReader.ByteAlign ();
			return result;
		}

		/// <summary>
		/// Like ReadVertex but without flags; returns false if data runs out before all vertices
		/// are read, leaving earlier ones filled.
		/// </summary>
		internal bool ReadVertices (ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++) {
				if (this.bitReader.NoMoreData) {
					return false;
				}
				this.ReadCoordinates (ref vertices [i].X, ref vertices [i].Y);
				matrix.TransformPoint (ref vertices [i].X, ref vertices [i].Y);
				this.ReadColor (ref vertices [i].R, ref vertices [i].G, ref vertices [i].B, colorCount);
				this.bitReader.ByteAlign ();
			}
			return true;
		}
	}
}

using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System.Security.Cryptography;
using MivaFen.Rendering.GlyphCache;
using MivaFen.PdfFunctions;
using MivaFen;
using MivaFen.VectorGraphics;
using MivaFen.Core.Text;
using MivaFen.Core.Data;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Editor for shading object
	/// </summary>
	internal class ProjectEditor
	{
		/// <summary>
		/// number of bits for coordinates
		/// </summary>
		private int bitsPerCoordinate;

		/// <summary>
		/// number of bits for colors
		/// </summary>
		private int bitsPerComponent;

		/// <summary>
		/// number of bits for flags
		/// </summary>
		private int bitsPerFlag;

		/// <summary>
		/// color components
		/// </summary>
		private int componentCount;

		/// <summary>
		/// 2^bitsPerCoordinate -1
		/// </summary>
		private int coordinateValueMax;

		/// <summary>
		/// 2^bitsPerComponent -1
		/// </summary>
		private int componentValueMax;

		/// <summary>
		/// Xmin
		/// </summary>
		private double xMin;

		/// <summary>
		/// Xmax
		/// </summary>
		private double xMax;

		/// <summary>
		/// Ymin
		/// </summary>
		private double yMin;

		/// <summary>
		/// Ymax
		/// </summary>
		private double yMax;

		/// <summary>
		/// component min values
		/// </summary>
		private double[] componentMinValues;

		/// <summary>
		/// component max values
		/// </summary>
		private double[] componentMaxValues;


		/// <summary>
		/// color space
		/// </summary>
		private PdfColorSpace colorSpace;

		/// <summary>
		/// color functions
		/// </summary>
		private PdfFunction[] functions;


		private BitStreamReader reader;

		internal ProjectEditor()
		{
				
		}

		/// <summary>
		/// returns true if no more data
		/// </summary>
		internal bool ExtractStub {
			get {
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false when the shading is not a stream, when the bit widths are out of range,
		/// when there are more than 8 components, or when the Decode array has the wrong length.
		/// Data is read only after it returns true.
		/// </summary>
		internal bool SelectMenuItem(GraphicShading shading) {
			var stream = shading.CosShading as PdfCosStream;
			if(stream == null) {
				return false;
			}

			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if(this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0) {
				return false;
			}

			if(this.bitsPerCoordinate < 1 || this.bitsPerCoordinate > 32 ||
				this.bitsPerComponent < 1 || this.bitsPerComponent > 16 ||
				this.bitsPerFlag < 0 || this.bitsPerFlag > 8) {
				return false;
			}

			this.componentCount = shading.ColorSpace.ColorComponentCount;

			if(this.componentCount > 8) {
				return false;
			}

			//use only one instead of N components
			if(shading.Functions.Length != 0) {
				this.componentCount = 1;
			}

			//1 << N
			this.coordinateValueMax = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.componentValueMax = (1 << this.bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;

			// The Decode array needs 4 entries for x and y, plus 2 for each component. For 3
			// components that is 10 entries.
			if(decode == null || decode.Length != 4 + (this.componentCount * 2)) {
				return false;
			}

			//read Xmin, Xmax, Ymin, Ymax from Decode/
			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			//read componen ranges from Decode
			componentMinValues = new double[this.componentCount];
			componentMaxValues = new double[this.componentCount];

			for(int i = 0; i < this.componentCount; i++) {
				componentMinValues[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMaxValues[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		/// <summary>
		/// process flags
		/// </summary>
		private int ReadFlag() {
			// Only the low two bits of the flag are kept, giving values from 0 to 3.
			return this.reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y) {
			// Maps a raw value from 0 to the maximum onto the minimum to maximum range. With 8
			// bits, a raw value of 255 gives xMax and 0 gives xMin.
			x = xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin)) / (uint)coordinateValueMax;
			y = yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin)) / (uint)coordinateValueMax;
		}

		/// <summary>
		/// process color components
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int count) {
			int i;
			// Sized 8 to match the component limit checked in SelectMenuItem.
			double[] components = new double[8];

			for(i = 0; i < this.componentCount; i++) {
				components[i] = componentMinValues[i] + (this.reader.ReadBits(this.bitsPerComponent) * (componentMaxValues[i] - componentMinValues[i])) / componentValueMax;
			}

			byte[] rgb = new byte[3];

			if(functions.Length == 1) {
				components = functions[0].Calculate(components);
			} else if(functions.Length != 0) {
				// A single function gives all components; otherwise each function gives one.
				double[] input = components;
				components = new double[8];
				for(i = 0; i < functions.Length; i++)
					components[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads one vertex that carries a flag. The flag is returned so the caller can decide how
		/// the vertex joins the mesh.
		/// </summary>
		internal int AddPane(DomainContext vertex, PdfMatrix matrix, int count) {
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.keywords, ref vertex.valuesInitialized);

			matrix.TransformPoint(ref vertex.keywords, ref vertex.valuesInitialized);

			ReadColor(
				ref vertex.windowEnabled,
				ref vertex.lineSet,
				ref vertex.reasonMap,
				count);

			// Each vertex starts on a byte boundary, so any leftover bits are skipped.
			this.reader.ByteAlign();

			return flag;
		}


		/// <summary>
		/// Reads vertices without flags into an existing array. Returns false when the data runs
		/// out, which can leave the slots partly filled.
		/// </summary>
		internal bool BatchBuildPage(DomainContext[] vertices, int start, int length, PdfMatrix matrix, int count) {

			for(int i = start; i < start + length; i++) {
				if(this.reader.NoMoreData) {
					return false;
				}

				this.ReadCoordinates(ref vertices[i].keywords, ref vertices[i].valuesInitialized);
				matrix.TransformPoint(ref vertices[i].keywords, ref vertices[i].valuesInitialized);

				this.ReadColor(
					ref vertices[i].windowEnabled,
					ref vertices[i].lineSet,
					ref vertices[i].reasonMap, count);

				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Decodes mesh-shading vertices from a bit-packed stream into transformed points with RGB colours.
 * Init must succeed first: it reads the bit widths and the Decode array and opens the
 * BitStreamReader that all reads share. Each vertex is read as coordinates, then colour, and then
 * the reader is aligned to a byte; ReadVertex also reads a leading flag.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class MeshShadingReader
	{
		/// <summary>
		/// Bit widths set by Init; maxCoord and maxColor hold the largest raw value each width can
		/// encode.
		/// </summary>
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int numComponents;
		private int maxCoord;
		private int maxColor;
		/// <summary>
		/// Decode ranges: a raw value maps linearly from 0..max onto min..max.
		/// </summary>
		private double xmin, xmax, ymin, ymax;
		private double[] cmin, cmax;

		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData { get { return this.reader.NoMoreData; } }

		/// <summary>
		/// Returns false, leaving the reader unset, if the shading is not a stream, if
		/// BitsPerCoordinate is missing or either width is zero, if there are more than 8
		/// components, or if Decode has the wrong length.
		/// </summary>
		internal bool Init(GraphicShading graphicShading)
		{
			var stream = graphicShading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
				return false;

			this.numComponents = graphicShading.ColorSpace.ColorComponentCount;

			if (this.numComponents > 8)
				return false;

			// With functions, each vertex carries one parametric value in place of colour
			// components, so Decode holds a single colour range.
			if (graphicShading.Functions.Length > 0)
				this.numComponents = 1;

			// A 32-bit width cannot be shifted into an int; -1 (all bits set) stands in for that
			// case and is read back as uint.
			this.maxCoord = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxColor = (1 << this.bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;

			// Expects the x and y ranges plus one min/max pair per component; for example, three
			// components need 10 entries.
			if (decode == null || decode.Length != 4 + this.numComponents * 2)
				return false;

			this.xmin = decode.GetElementAsNumber(0);
			this.xmax = decode.GetElementAsNumber(1);
			this.ymin = decode.GetElementAsNumber(2);
			this.ymax = decode.GetElementAsNumber(3);

			this.cmin = new double[this.numComponents];
			this.cmax = new double[this.numComponents];

			for (int i = 0; i < this.numComponents; i++)
			{
				this.cmin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.cmax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();

			this.colorSpace = graphicShading.ColorSpace;
			this.functions = graphicShading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, giving a flag from 0 to 3.
			return reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinate(ref double x, ref double y)
		{
			// The uint casts let a 32-bit width, with maxCoord -1, scale over 0..4294967295; with
			// 8 bits, raw 0 gives xmin and raw 255 gives xmax.
			x = this.xmin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.xmax - this.xmin) / (uint)this.maxCoord;
			y = this.ymin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.ymax - this.ymin) / (uint)this.maxCoord;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int numComponents)
		{
			int i;
			// Sized to 8 so it holds any component count Init accepts.
			double[] color = new double[8];

			for (i = 0; i < this.numComponents; i++)
			{
				color[i] = this.cmin[i] + reader.ReadBits(this.bitsPerComponent) * (this.cmax[i] - this.cmin[i]) / this.maxColor;
			}

			byte[] rgb = new byte[3];

			// A single function gives all components; otherwise each function gives one.
			if (this.functions.Length == 1)
				color = this.functions[0].Calculate(color);
			else if (this.functions.Length != 0)
			{
				double[] input = color;
				color = new double[8];
				for (i = 0; i < this.functions.Length; i++)
					color[i] = this.functions[i].Calculate(input)[0];
			}

			this.colorSpace.ConvertToRgb(color, 0, rgb, 0, numComponents);

			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		/// <summary>
		/// Fills the given vertex in place and returns its flag; the point is transformed by matrix
		/// before its colour is read.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int numComponents)
		{
			int flag = this.ReadFlag();

			this.ReadCoordinate(ref vertex.tx, ref vertex.ty);
			matrix.TransformPoint(ref vertex.tx, ref vertex.ty);

			this.ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, numComponents);

			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Reads count vertices without flags into existing entries; returns false when data runs
		/// out, with earlier entries already written.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int index, int count, PdfMatrix matrix, int numComponents)
		{
			for (int i = index; i < index + count; i++)
			{
				if (reader.NoMoreData)
					return false;

				this.ReadCoordinate(ref vertices[i].tx, ref vertices[i].ty);
				matrix.TransformPoint(ref vertices[i].tx, ref vertices[i].ty);
				
				this.ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, numComponents);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

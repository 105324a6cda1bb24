/*
 * Decodes vertices of a mesh shading from its bit-packed stream. Init reads the bit widths and the
 * Decode ranges from the shading's stream dictionary and opens a BitStreamReader; it must return
 * true before any vertex is read. Each vertex is read as coordinates mapped linearly into the
 * Decode range and transformed by the given matrix. Its colour values are passed through the last
 * shading function when there is one, then converted to RGB in 0..1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MeshShadingReader
	{
		#region Fields

		private int dataBitsPosition;
		private int colorBitsPosition;
		private int flagBitsPosition;
		private int numberOfColorComponent;
		private double maxCoordinatesValue;
		private int maxColorValue;
		private double xmin;
		private double xmax;
		private double ymin;
		private double ymax;
		private double[] cmin;
		private double[] cmax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader ReadDataStream;

		#endregion Fields

		#region Methods

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData => this.ReadDataStream.NoMoreData;

		/// <summary>
		/// Returns false, leaving the reader unusable, when the shading is not a stream, a bit
		/// width is 0, there are more than 8 colour values or the Decode array has the wrong size.
		/// </summary>
		internal bool Init(GraphicShading graphicShading)
		{
			var dictionary = graphicShading.CosShading as PdfCosStream;

			if (dictionary == null)
			{
				return false;
			}

			this.dataBitsPosition = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.colorBitsPosition = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.flagBitsPosition = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.dataBitsPosition == 0 || this.colorBitsPosition == 0)
			{
				return false;
			}

			this.numberOfColorComponent = graphicShading.ColorSpace.ColorComponentCount;
			if (this.numberOfColorComponent > 8)
			{
				// GetVertexRgb reads colours into a fixed buffer of 8 values, so larger colour
				// spaces are rejected here.
				return false;
			}

			/* function-based shading has one input which defines r, g, b factor */
			if (graphicShading.Functions.Length > 0)
			{
				this.numberOfColorComponent = 1;
			}

			// An int shift of 32 wraps to 1 << 0 in C#, so 32 bits use uint.MaxValue; 16 bits give
			// 65535.
			this.maxCoordinatesValue = this.dataBitsPosition == 32 ? (double)uint.MaxValue : (1 << this.dataBitsPosition) - 1;
			this.maxColorValue = (1 << this.colorBitsPosition) - 1;

			// Needs 4 + 2 * components entries, e.g. 10 for three colour values, or 6 when a
			// function reduces the input to one value.
			var decodeArray = dictionary[PdfNames.Decode] as PdfCosArray;
			/* [0] = x min, [1] x max,
			 * [2] = y min, [3] y max,
			 * [4] r0 min, 
			 * [5] r0 max,
			 * [6] r1 min, 
			 * [7] r1 max,
			 * [8] r2 min, 
			 * [9] r2 max, ... */
			if (decodeArray == null || decodeArray.Length != (4 + this.numberOfColorComponent * 2))
			{
				return false;
			}

			this.xmin = decodeArray.GetElementAsNumber(0);
			this.xmax = decodeArray.GetElementAsNumber(1);

			this.ymin = decodeArray.GetElementAsNumber(2);
			this.ymax = decodeArray.GetElementAsNumber(3);

			this.cmin = new double[this.numberOfColorComponent];
			this.cmax = new double[this.numberOfColorComponent];

			for (int i = 0; i < this.numberOfColorComponent; i++)
			{
				this.cmin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				this.cmax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			this.ReadDataStream = new BitStreamReader(dictionary.DecodedStream);
			this.ReadDataStream.Init();
			this.colorSpace = graphicShading.ColorSpace;
			this.functions = graphicShading.Functions;

			return true;
		}

		private int GetEdgeFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return this.ReadDataStream.ReadBits(this.flagBitsPosition) & 0x3;
		}

		private void GetVertexCoordinates(ref double x, ref double y)
		{
			/* get coordinates and transform */
			x = this.xmin + (uint)this.ReadDataStream.ReadBits(this.dataBitsPosition) * (this.xmax - this.xmin) / this.maxCoordinatesValue;
			// Raw value scaled into the Decode range, e.g. with 8 bits and range 0..100 a raw
			// value of 255 gives 100. The uint cast keeps full 32-bit values positive.
			y = this.ymin + (uint)this.ReadDataStream.ReadBits(this.dataBitsPosition) * (this.ymax - this.ymin) / this.maxCoordinatesValue;
		}

		private void GetVertexRgb(ref double r, ref double g, ref double b, int numberOfComponents)
		{
			double[] input = new double[8];

			for (int i = 0; i < this.numberOfColorComponent; i++)
			{
				input[i] = this.cmin[i] + this.ReadDataStream.ReadBits(this.colorBitsPosition) * (this.cmax[i] - this.cmin[i]) / this.maxColorValue;
			}

			byte[] rgb = new byte[3];

			/* apply functions if any */
			if (this.functions.Length > 0)
			{
				// Only the last function in the array is applied, and its output replaces the
				// decoded values.
				input = this.functions[this.functions.Length - 1].Calculate(input);
			}

			/* convert to rgb */
			this.colorSpace.ConvertToRgb(input, 0, rgb, 0, numberOfComponents);

			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads one vertex with its leading edge flag and returns that flag. The stream is
		/// byte-aligned afterwards, so the next vertex starts on a byte boundary.
		/// </summary>
		internal int GetVertex(PData vertex, PdfMatrix matrix, int numberOfComponents)
		{
			int flag = this.GetEdgeFlag();

			this.GetVertexCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			this.GetVertexRgb(ref vertex.R, ref vertex.G, ref vertex.B, numberOfComponents);

			this.ReadDataStream.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills count vertices from startIndex without reading edge flags. It returns false as
		/// soon as data runs out, leaving the vertices before that point already filled.
		/// </summary>
		internal bool GetVertices(PData[] vertex, int startIndex, int count, PdfMatrix matrix, int numberOfComponents)
		{
			for (int i = startIndex; i < startIndex + count; i++)
			{
				if (this.ReadDataStream.NoMoreData)
				{
					return false;
				}

				this.GetVertexCoordinates(ref vertex[i].X, ref vertex[i].Y);
				matrix.TransformPoint(ref vertex[i].X, ref vertex[i].Y);

				this.GetVertexRgb(ref vertex[i].R, ref vertex[i].G, ref vertex[i].B, numberOfComponents);

				this.ReadDataStream.ByteAlign();
			}

			return true;
		}

		#endregion Methods
	}
}

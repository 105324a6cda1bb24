/*
 * Decodes the vertices of a PDF mesh shading stream into transformed points with RGB colors.
 * Initialize reads the bit widths and Decode ranges from the stream dictionary and opens a bit
 * reader over the decoded data. It must return true before any read, since every read uses that
 * shared reader and those ranges. ReadVertex and ReadVertices then take raw values off the reader
 * in order, scale them into the Decode ranges, transform each point by the given matrix, convert
 * its color to RGB and byte-align.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// x and y are after the matrix transform; red, green and blue each lie in 0 to 1, being a byte
	/// divided by 255.
	/// </summary>
	internal class MeshVertex
	{
		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
    }

	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private uint maxCoordinateValue;
		private uint maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMins;
		private double[] componentMaxs;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

		internal MeshShadingReader()
		{
		}

		/// <summary>
		/// Uses the reader directly, so it throws NullReferenceException unless Initialize has
		/// succeeded.
		/// </summary>
		internal bool NoMoreData
		{
			get { return this.reader.NoMoreData; }
		}

		internal bool Initialize(MivaFen.Rendering.Core.GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed eight-slot array, so more components are rejected.
			if (this.componentCount > 8)
			{
				return false;
			}
			// With functions, each vertex carries one input value and the function yields the
			// color components.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// An int shift by 32 acts as a shift by zero, so 32 bits uses -1 cast to uint,
			// 0xFFFFFFFF; 8 bits gives 255.
			this.maxCoordinateValue = (uint)(((this.bitsPerCoordinate != 32) ? ((1 << this.bitsPerCoordinate) - 1) : (-1)));
			this.maxComponentValue = (uint)((1 << this.bitsPerComponent) - 1);
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// The array holds the x and y ranges, then a min/max pair per component: three
			// components need 10 entries, one function input needs 6.
			if (pdfCosArray == null || pdfCosArray.Length != (long)(4 + this.componentCount * 2))
			{
				return false;
			}
			this.xMin = pdfCosArray.GetElementAsNumber(0);
			this.xMax = pdfCosArray.GetElementAsNumber(1);
			this.yMin = pdfCosArray.GetElementAsNumber(2);
			this.yMax = pdfCosArray.GetElementAsNumber(3);
			this.componentMins = new double[this.componentCount];
			this.componentMaxs = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMins[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				this.componentMaxs[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(pdfCosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

        private int ReadFlag()
        {
        	// Only the low two bits of the flag are kept.
        	return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

		private void ReadCoordinates(ref double x, ref double y)
		{
			// With 8 bits, xMin 0 and xMax 100, a raw 255 gives 100 and a raw 0 gives 0.
			x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)this.maxCoordinateValue;
			y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int convertCount)
		{
			int i;
			double[] array = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				array[i] = this.componentMins[i] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMaxs[i] - this.componentMins[i]) / (double)this.maxComponentValue;
			}
			byte[] array2 = new byte[3];
			if (this.functions.Length != 0)
			{
				// The decoded value is replaced by the output of the last function only.
				array = this.functions[this.functions.Length - 1].Calculate(array);
			}
			this.colorSpace.ConvertToRgb(array, 0, array2, 0, convertCount);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int convertCount)
		{
			int num = this.ReadFlag();
			this.ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);
			this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, convertCount);
			this.reader.ByteAlign();
			return num;
		}

		/// <summary>
		/// Reads no flags; returns false once the stream runs out, leaving earlier entries filled.
		/// Each entry in the range must already be a non-null MeshVertex.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int convertCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				this.ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, convertCount);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

/*
 * Decodes the vertices of a PDF mesh shading from the bit-packed data in its stream. Init must
 * succeed before any read: it takes the bit widths and the Decode ranges from the stream
 * dictionary and opens a bit reader over the decoded data. ReadVertex and ReadVertices then read
 * vertices in sequence. Each raw integer is mapped linearly into its Decode range, the position is
 * transformed by the given matrix, and the color is converted to RGB. After each vertex, reading
 * moves to the next byte boundary.
 */
using System.IO;
namespace SeldaZo
{
	internal class ShadingMeshReader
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

		private MivaFen.PdfFunctions.PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;

		internal ShadingMeshReader()
		{
		}

		internal bool EndOfData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			// BitsPerCoordinate defaults to 0, which the check below rejects, so a stream without
			// it fails Init.
			this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor fills a fixed 8-element buffer, so more than 8 components is refused.
			if (this.componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries one parametric value, so Decode
			// needs only one range pair.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// In C# the shift count for an int is taken mod 32, so 1 << 32 gives 1 and the result
			// would be 0. Instead -1 is used, which ReadCoordinates reads as uint 0xFFFFFFFF.
			this.maxCoordinateValue = ((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			MivaFen.Core.Cos.PdfCosArray pdfCosArray = pdfCosStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// Decode lists the x range, then the y range, then one min/max pair per component. For
			// example, 3 components need 4 + 6 = 10 numbers.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xMin = pdfCosArray.GetElementAsNumber(0);
			this.xMax = pdfCosArray.GetElementAsNumber(1);
			this.yMin = pdfCosArray.GetElementAsNumber(2);
			this.yMax = pdfCosArray.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new MivaFen.Core.BitStreamReader((Stream)pdfCosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// For example, with 8 bits, xMin 0 and xMax 100, a raw value of 255 maps to 100 and a
			// raw value of 51 maps to 20.
			x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)(uint)this.maxCoordinateValue;
			y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)(uint)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int renderingIntent)
		{
			int num;
			double[] array = new double[8];
			for (num = 0; num < this.componentCount; num++)
			{
				array[num] = this.componentMin[num] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[num] - this.componentMin[num]) / (double)this.maxComponentValue;
			}
			byte[] array2 = new byte[3];
			if (this.functions.Length != 0)
			{
				// Only the last function is applied, and its output replaces the component array.
				array = this.functions[this.functions.Length - 1].Calculate(array);
			}
			// The color space writes bytes from 0 to 255, which are then scaled to 0 to 1.
			this.colorSpace.ConvertToRgb(array, 0, array2, 0, renderingIntent);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}

		internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int renderingIntent)
		{
			// The flag is read before the coordinates because it comes first in each vertex's
			// bits.
			int result = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, renderingIntent);
			this.reader.ByteAlign();
			return result;
		}

		/// <summary>
		/// No flags are read here. The method returns false if data runs out before count vertices
		/// are read; vertices already read stay filled. Each vertices[i] must already exist.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int renderingIntent)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, renderingIntent);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

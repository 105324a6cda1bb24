/*
 * Reads the vertices of a free-form shading from the packed bits of its stream. Initialize takes
 * the bit widths and the Decode ranges from the shading's stream dictionary and opens a bit reader
 * over the decoded data. It must return true before EndOfData, ReadVertex or ReadVertices are
 * used, because they rely on that reader and those ranges. Each vertex is read as two coordinates
 * scaled into the Decode ranges and mapped through the caller's matrix. Its color components then
 * go through the shading's functions, if there are any, and are converted to RGB in 0..1, after
 * which reading resumes at the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class FreeFormShadingReader
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private int maxCoordinateValue;

		private int maxComponentValue;

		private double minX;

		private double maxX;

		private double minY;

		private double maxY;

		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal bool EndOfData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal FreeFormShadingReader()
		{
		}

		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			// The coordinate width defaults to 0, so a missing key fails the check below.
			// Component bits default to 10 and flag bits to 1.
			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit is eight because ReadColor decodes into a fixed buffer of eight entries.
			if (this.componentCount > 8)
			{
				return false;
			}
			// When there are functions, each vertex carries a single input value, so Decode needs
			// only one min/max pair for color.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// A shift by 32 would wrap to a shift by 0, so 32 bits uses -1 instead, which reads as
			// 0xFFFFFFFF once cast to uint. For example, 8 bits gives 255.
			this.maxCoordinateValue = ((this.bitsPerCoordinate != 32) ? ((1 << this.bitsPerCoordinate) - 1) : -1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x range, the y range, then one pair per component, so three
			// components need 10 numbers.
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.minX = decode.GetElementAsNumber(0);
			this.maxX = decode.GetElementAsNumber(1);
			this.minY = decode.GetElementAsNumber(2);
			this.maxY = decode.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3 whatever bitsPerFlag
			// is.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Casting through uint keeps 32-bit raw values and the -1 maximum unsigned. With 8
			// bits and Decode x of 0..100, a raw 255 gives x = 100 and a raw 0 gives x = 0.
			x = this.minX + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (double)(uint)this.maxCoordinateValue;
			y = this.minY + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (double)(uint)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			double[] components = new double[8];
			for (int i = 0; i < this.componentCount; i++)
			{
				// The same linear map applies here: with 10 bits and a range of 0..1, a raw 1023
				// gives 1.0.
				components[i] = this.componentMin[i] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponentValue;
			}
			byte[] rgb = new byte[3];
			// A single function takes the decoded inputs and returns every color component at
			// once.
			if (this.functions.Length == 1)
			{
				components = this.functions[0].Calculate(components);
			}
			else if (this.functions.Length > 1)
			{
				// Each function gives one component, and the outputs replace the decoded
				// components.
				double[] input = components;
				components = new double[this.functions.Length];
				for (int i = 0; i < this.functions.Length; i++)
				{
					components[i] = this.functions[i].Calculate(input)[0];
				}
			}
			// ConvertToRgb fills bytes, which are then divided by 255 to give 0..1.
			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = (double)rgb[0] / 255.0;
			green = (double)rgb[1] / 255.0;
			blue = (double)rgb[2] / 255.0;
		}

		/// <summary>
		/// The flag is read before the vertex and returned to the caller as a value from 0 to 3.
		/// </summary>
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
			// Each vertex starts on a byte boundary, so any leftover bits are skipped.
			this.reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + count - 1] without reading flags. It
		/// returns false as soon as the data runs out, and the vertices read before that stay
		/// filled.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

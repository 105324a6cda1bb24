/*
 * Decodes vertex records from a mesh shading's packed bit stream into transformed positions and
 * RGB colors in the 0..1 range. Initialize must return true first, because it reads the bit widths
 * and Decode ranges from the shading stream, creates the bit reader and keeps the color space and
 * functions. All read methods advance that one shared reader in the same order: optional flag, two
 * coordinates mapped through Decode and the given matrix, color components, then a skip to the
 * next byte boundary.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// Reads vertices from the data stream of a mesh shading.
	/// </summary>
	internal class MeshShadingReader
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
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal MeshShadingReader()
		{

		}

		/// <summary>
		/// True when the data stream has been fully read.
		/// </summary>
		internal bool EndOfData
		{
			get { return this.reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false when the shading is not a stream, a coordinate or component width is zero,
		/// the color space has more than eight components, or Decode has the wrong length;
		/// EndOfData and the read methods rely on the reader it creates.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0a);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if ((this.bitsPerCoordinate == 0) || (this.bitsPerComponent == 0))
			{
				return false;
			}

			this.componentCount = shading.ColorSpace.ColorComponentCount;

			// Eight is the size of the scratch buffer ReadColor fills, so larger component counts
			// are refused here.
			if (this.componentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries one parametric value that the functions
			// turn into color components, so only one Decode pair follows the coordinates.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}

			// For 32 bits the shift would overflow, so -1 is stored; the division reads it as
			// unsigned, which gives 2^32 - 1.
			this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds xmin, xmax, ymin, ymax and then one min/max pair per component; three
			// components need 4 + 3 * 2 = 10 numbers.
			if (decode == null || decode.Length != (4 + this.componentCount * 2))
			{
				return false;
			}

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];

			for (int index = 0; index < this.componentCount; index++)
			{
				this.componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
				this.componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
			}

			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the two low bits are kept, so the returned flag is always 0 to 3 whatever the
			// flag width.
			return (this.reader.ReadBits(this.bitsPerFlag) & 3);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw integer linearly onto the Decode range: with 8 bits the maximum is 255,
			// so for an x range of 0..100 a raw 51 gives 0 + 51 * 100 / 255 = 20.
			x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue);
			y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int index;
			double[] components = new double[8];
			for (index = 0; index < this.componentCount; index++)
			{
				components[index] = this.componentMin[index] + (this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / this.maxComponentValue);
			}

			byte[] rgb = new byte[3];

			// A single function gives all components; otherwise each function gives one component.
			if (this.functions.Length == 1)
			{
				components = this.functions[0].Calculate(components);
			}
			else if (this.functions.Length > 1)
			{
				double[] outputs = new double[this.functions.Length];
				for (index = 0; index < this.functions.Length; index++)
				{
					outputs[index] = this.functions[index].Calculate(components)[0];
				}
				components = outputs;
			}

			// ConvertToRgb produces bytes, which are divided by 255 to give channels from 0 to 1.
			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Overwrites the given vertex in place and returns its flag, read before the coordinates.
		/// </summary>
		internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			// Each vertex record starts on a byte boundary, so leftover bits are skipped before
			// the next read.
			this.reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + vertexCount - 1] without flags; each slot
		/// must already hold a ShadingVertex. Returns false once data runs out, with the earlier
		/// entries already filled.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int index = start; index < start + vertexCount; index++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
				matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
				this.ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, count);
				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

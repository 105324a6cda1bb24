/*
 * Reads the vertices of a PDF mesh shading from its bit-packed stream. Initialize must return true
 * before any read. It takes the bit widths and Decode ranges from the shading stream dictionary,
 * keeps the color space and functions, and opens the bit reader. ReadVertex reads a flag and then
 * one vertex. ReadVertices fills a run of vertices that carry no flags. Each read maps coordinates
 * through the given matrix, turns color values into RGB in 0..1, and realigns the reader to a byte
 * boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class MeshShadingReader
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		/// <summary>
		/// Largest raw value for the bit width, used as the divisor when scaling raw values into
		/// their Decode range.
		/// </summary>
		int maxCoordinate;
		int maxComponent;
		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMin;
		double[] componentMax;
		MivaFen.Graphics.PdfColorSpace colorSpace;
		MivaFen.PdfFunctions.PdfFunction[] functions;
		MivaFen.Core.BitStreamReader reader;

		internal bool EndOfData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false when the shading is not a stream, either bit width is zero, there are more
		/// than 8 components, or Decode has the wrong length. Missing keys default to 0 coordinate
		/// bits (which then fails), 10 component bits and 1 flag bit.
		/// </summary>
		internal bool Initialize(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream meshStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (meshStream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)meshStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)meshStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)meshStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit of 8 matches the fixed 8-slot buffer that ReadColor decodes into.
			if (this.componentCount > 8)
			{
				return false;
			}

			// When functions are present, each vertex carries one parametric value instead of full
			// color components.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}

			// A 32-bit shift would wrap in C#, so -1 is used instead. ReadCoordinates reads it
			// unsigned, as 2^32 - 1.
			this.maxCoordinate = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
			this.maxComponent = (1 << this.bitsPerComponent) - 1;

			MivaFen.Core.Cos.PdfCosArray decodeArray = meshStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// Decode holds the x pair, then the y pair, then one min/max pair per component; 3
			// components need 10 numbers.
			if (decodeArray == null || decodeArray.Length != (4 + (this.componentCount * 2)))
			{
				return false;
			}

			this.xMin = decodeArray.GetElementAsNumber(0);
			this.xMax = decodeArray.GetElementAsNumber(1);
			this.yMin = decodeArray.GetElementAsNumber(2);
			this.yMax = decodeArray.GetElementAsNumber(3);

			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; ++i)
			{
				this.componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new MivaFen.Core.BitStreamReader(meshStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}
		/// <summary>
		/// Masks to the low two bits, so the result is 0–3 whatever BitsPerFlag is.
		/// </summary>
		private int ReadFlag()
		{
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}
		/// <summary>
		/// Maps raw value v to min + v·(max − min)/maxCoordinate. With 8 bits and x range 0..100, v
		/// = 255 gives 100 and v = 0 gives 0.
		/// </summary>
		private void ReadCoordinates(ref double x, ref double y)
		{
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinate;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinate;
		}
		/// <summary>
		/// Decodes each component linearly into its Decode range. Only the last function is then
		/// applied to the decoded values. The color space converts the result to RGB bytes, and
		/// each byte is scaled by 1/255.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
		{
			int i;
			double[] colors = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				colors[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponent;
			}

			byte[] rgb = new byte[3];

			if (this.functions.Length != 0)
			{
				colors = this.functions[this.functions.Length - 1].Calculate(colors);
			}

			this.colorSpace.ConvertToRgb(colors, 0, rgb, 0, colorComponentCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}
		/// <summary>
		/// The returned flag is left for the caller to interpret. The bit order read is flag,
		/// coordinates, color, then padding to a byte boundary.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorComponentCount);

			// Skips leftover bits so the next vertex starts on a byte boundary.
			this.reader.ByteAlign();
			return flag;
		}
		/// <summary>
		/// Returns false as soon as data runs out before a vertex; vertices filled before that keep
		/// their values. Every slot in the range must already hold an instance.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
		{
			for (int i = start; i < start + count; ++i)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorComponentCount);

				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

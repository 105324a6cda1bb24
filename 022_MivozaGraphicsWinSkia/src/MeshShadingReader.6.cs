/*
 * Decodes the packed vertex data of a mesh shading stream into positioned, colored vertices.
 * Initialize must succeed first: it reads the bit widths and Decode ranges from the stream
 * dictionary and opens a bit reader over the decoded data, which all later reads share. Each
 * vertex is read as an optional flag, then an x and a y coordinate mapped into the Decode range
 * and through the given matrix, then color components that are decoded, passed through any shading
 * functions and converted to RGB in the 0 to 1 range.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using System.IO;

namespace Mivoza.Graphics.Win.Skia
{
	internal class MeshShadingReader
	{
		/// <summary>
		/// True once the shared bit reader has consumed all decoded data.
		/// </summary>
		internal bool EndOfData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}
		
		/// <summary>
		/// Returns false, leaving the reader unusable, when the shading is not a stream, a
		/// coordinate or component width is zero, the color space has more than 8 components, or
		/// Decode is missing or has the wrong length.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed buffer of 8 values, so wider color spaces are refused
			// here.
			if (this.componentCount > 8)
			{
				return false;
			}
			// With functions present, each vertex carries one parametric value instead of full
			// color components.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// A 32-bit coordinate width yields -1 here, since 1 << 32 wraps in int arithmetic; the
			// division reads it as unsigned, which gives 2^32 - 1.
			this.maxCoordinateValue = ((this.bitsPerCoordinate == 32) ? (-1) : ((1 << this.bitsPerCoordinate) - 1));
			// Largest raw component value, for example 255 for 8 bits, used to scale reads into
			// the Decode range.
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds an x pair, a y pair and one min and max pair per component, so 3
			// components need 10 entries.
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader((Stream)stream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}
		
		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept, so the result ranges from 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}
		
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly from 0..max onto the Decode range: with 8 bits, raw 51
			// and an x range of 0 to 100 gives 51 * 100 / 255 = 20.
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
		}
		
		/// <summary>
		/// color_components is passed through unchanged to the color space conversion.
		/// </summary>
		private void ReadColor(ref double r, ref double g, ref double b, int color_components)
		{
			double[] values = new double[8];
			for (int i = 0; i < this.componentCount; i++)
			{
				values[i] = this.componentMin[i] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (this.functions.Length == 1)
			{
				// A single function takes all decoded values, and its output replaces them as the
				// color space input.
				values = this.functions[0].Calculate(values);
			}
			else if (this.functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = values;
				values = new double[this.functions.Length];
				for (int i = 0; i < this.functions.Length; i++)
				{
					values[i] = this.functions[i].Calculate(input)[0];
				}
			}
			// Conversion yields bytes, which are then scaled into the 0 to 1 range.
			this.colorSpace.ConvertToRgb(values, 0, rgb, 0, color_components);
			r = (double)rgb[0] / 255.0;
			g = (double)rgb[1] / 255.0;
			b = (double)rgb[2] / 255.0;
		}
		
		/// <summary>
		/// Fills the vertex and returns its flag; the reads follow the stream layout of flag, x, y,
		/// then color.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int color_components)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, color_components);
			// Each vertex starts on a byte boundary, so bits left over after the color are
			// skipped.
			this.reader.ByteAlign();
			return flag;
		}
		
		/// <summary>
		/// Reads vertices without flags into the given slice of the array; returns false if data
		/// runs out first, with earlier slots already filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int verticesStart, int verticesCount, PdfMatrix matrix, int color_components)
		{
			for (int i = verticesStart; i < verticesStart + verticesCount; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, color_components);
				this.reader.ByteAlign();
			}
			return true;
		}
		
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
	}
}

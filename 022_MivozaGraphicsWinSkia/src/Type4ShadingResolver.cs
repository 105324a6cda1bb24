/*
 * Reads vertices of a mesh shading stream, where each vertex holds an optional flag, coordinates
 * and color values packed at fixed bit widths. Init must succeed first: it reads the bit widths,
 * checks the Decode array, and opens a BitStreamReader over the decoded stream. ReadVertex and
 * ReadVertices then pull vertices in stream order. They scale raw integers through the Decode
 * ranges, transform the position by the given matrix, and convert the color to RGB in the range
 * 0–1. Each vertex ends on a byte boundary.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Represents type-4 shading resolver.
	/// </summary>
	class Type4ShadingResolver
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal Type4ShadingResolver()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the shading data has been read completely.
		/// </summary>
		internal bool NoMoreData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool Init(GraphicShading shading)
		{
			var cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
			this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
			this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8)
			{
				return false;
			}
			/* if functions are used - color components count is 1 input value for function */
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// For 32 bits, -1 read as uint is 0xFFFFFFFF. The shift is avoided because C# masks
			// shift counts to five bits, so 1 << 32 would equal 1.
			this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponent = (1 << this.bitsPerComponent) - 1;
			if (!(cosStream[PdfNames.Decode] is PdfCosArray decodeArray))
			{
				return false;
			}
			// Decode lists xmin, xmax, ymin, ymax and then one min/max pair per component, so RGB
			// without functions needs 4 + 6 = 10 entries.
			if (decodeArray.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xMin = decodeArray.GetElementAsNumber(0);
			this.xMax = decodeArray.GetElementAsNumber(1);
			this.yMin = decodeArray.GetElementAsNumber(2);
			this.yMax = decodeArray.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(cosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept.
			return this.reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// A raw value maps linearly onto the Decode range: with 8 bits and x range 0–100, a
			// raw 51 gives 51 · 100 / 255 = 20.
			x = xMin + ((uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
			y = yMin + ((uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
		}

		private void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
		{
			int i;
			var components = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				components[i] = this.componentMin[i] + (reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - this.componentMin[i]) / maxComponent);
			}
			var rgbComponents = new byte[3];
			// A single function returns every color component from one input; several functions
			// each contribute the first output of their own call.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				var input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			// ConvertToRgb fills bytes, which are divided by 255 to get the 0–1 channels.
			colorSpace.ConvertToRgb(components, 0, rgbComponents, 0, (int)colorComponentCount);
			r = (double)rgbComponents[0] / 0xFF;
			g = (double)rgbComponents[1] / 0xFF;
			b = (double)rgbComponents[2] / 0xFF;
		}

		internal int ReadVertex(ShadingPoint point, PdfMatrix matrix, int colorComponentCount)
		{
			int edgeFlag = this.ReadFlag();
			this.ReadCoordinates(ref point.X, ref point.Y);
			matrix.TransformPoint(ref point.X, ref point.Y);
			this.ReadColor(ref point.R, ref point.G, ref point.B, colorComponentCount);
			reader.ByteAlign();
			return edgeFlag;
		}

		/// <summary>
		/// Reads count vertices into points[start] onward without reading flags. The array entries
		/// must already exist. It returns false as soon as the data runs out, and vertices read
		/// before that point stay filled.
		/// </summary>
		internal bool ReadVertices(ShadingPoint[] points, int start, int count, PdfMatrix matrix, int colorComponentCount)
		{
			int i;
			
			for (i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref points[i].X, ref points[i].Y);
				matrix.TransformPoint(ref points[i].X, ref points[i].Y);
				ReadColor(ref points[i].R, ref points[i].G, ref points[i].B, colorComponentCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

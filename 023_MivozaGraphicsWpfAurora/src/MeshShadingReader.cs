/*
 * Decodes the packed vertex data of a mesh shading stream into ShadingVertex values with
 * transformed positions and RGB colours in the 0–1 range. Init must succeed first: it reads bit
 * widths and Decode ranges from the stream dictionary and opens the BitStreamReader that all later
 * reads share. Each vertex read maps raw x, y and colour integers linearly through the Decode
 * ranges, transforms the point by the caller's matrix, converts colour through the shading's
 * functions and colour space, then moves to the next byte boundary.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		/// <summary>
		/// All-ones value for bitsPerCoordinate bits; raw coordinates are divided by it so that 0
		/// maps to the Decode minimum and this value to the maximum.
		/// </summary>
		private uint maxCoordinateValue;

		private uint maxComponentValue;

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
		/// Dereferences reader, which exists only after Init has succeeded.
		/// </summary>
		internal bool NoMoreData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal bool Init(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			// A coordinate or component width of zero, including a missing BitsPerCoordinate key,
			// makes the shading unreadable.
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed eight-slot buffer.
			if (this.componentCount > 8)
			{
				return false;
			}
			if (shading.Functions.Length != 0)
			{
				// With functions, each vertex carries one parametric value instead of colour-space
				// components.
				this.componentCount = 1;
			}
			// In C# an int shifted by 32 is shifted by 0, so the 32-bit case is handled separately
			// to get all ones.
			this.maxCoordinateValue = (uint)((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
			this.maxComponentValue = (1u << this.bitsPerComponent) - 1u;
			PdfCosArray pdfCosArray = ((PdfCosDictionary)pdfCosStream)[PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min and max per component, e.g. 10 entries for three
			// components.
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
			this.reader = new BitStreamReader((Stream)pdfCosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// E.g. 8 bits, xMin 0, xMax 100: raw 51 gives 0 + 51 × 100 / 255 = 20.
			x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)this.maxCoordinateValue;
			y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
		{
			int num = 0;
			double[] components = new double[8];
			for (num = 0; num < this.componentCount; num++)
			{
				components[num] = this.componentMin[num] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[num] - this.componentMin[num]) / (double)this.maxComponentValue;
			}
			byte[] rgb = new byte[3];
			// One function maps the whole input to the colour-space components; several functions
			// each contribute the first value of their own output.
			if (this.functions.Length == 1)
			{
				components = this.functions[0].Calculate(components);
			}
			else if (this.functions.Length != 0)
			{
				double[] results = new double[this.functions.Length];
				for (num = 0; num < this.functions.Length; num++)
				{
					results[num] = this.functions[num].Calculate(components)[0];
				}
				components = results;
			}
			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
			red = (double)(int)rgb[0] / 255.0;
			green = (double)(int)rgb[1] / 255.0;
			blue = (double)(int)rgb[2] / 255.0;
		}

		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int conversionMode)
		{
			int result = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionMode);
			this.reader.ByteAlign();
			return result;
		}

		/// <summary>
		/// Unlike ReadVertex, no flag is read; returns false when data runs out before a vertex,
		/// leaving earlier vertices filled. Each array slot must already hold an instance.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int conversionMode)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionMode);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

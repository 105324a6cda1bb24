/*
 * Decodes the vertex stream of a mesh-style PDF shading into ComponentAttribute records with
 * transformed coordinates and RGB in 0..1. Initialize must succeed first: it reads bit widths and
 * Decode ranges and opens the shared BitStreamReader that the read methods advance. ReadVertex
 * reads a flag before the vertex, while ReadVertices reads vertices with no flag.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	class ProcessLayout
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		/// <summary>
		/// Largest raw values for the bit widths, used as divisors that map raw samples onto the
		/// Decode ranges.
		/// </summary>
		int maxCoordinateValue;
		int maxComponentValue;
		double minX;
		double maxX;
		double minY;
		double maxY;
		double[] minComponents;
		double[] maxComponents;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

		internal ProcessLayout()
		{ }

		internal bool NoMoreData 
		{
			get { return this.reader.NoMoreData; } 
		}

		internal bool Initialize(GraphicShading graphicShading)
		{
			PdfCosStream shading = graphicShading.CosShading as PdfCosStream;

			if (shading == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			// Zero bits would give no usable samples, so the shading is rejected.
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.componentCount = graphicShading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed eight-slot buffer, so more components are refused.
			if (this.componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries a single input value instead of color
			// components.
			if (graphicShading.Functions.Length > 0)
			{
				this.componentCount = 1;
			}

			// 1 << 32 wraps to 1 for an int, so 32 bits uses -1, which the uint cast makes
			// 4294967295; 8 bits gives 255.
			this.maxCoordinateValue = (this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;

			// Holds x and y ranges, then a min/max pair per component: 10 entries for 3
			// components.
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}

			this.minX = decode.GetElementAsNumber(0);
			this.maxX = decode.GetElementAsNumber(1);
			this.minY = decode.GetElementAsNumber(2);
			this.maxY = decode.GetElementAsNumber(3);

			this.minComponents = new double[this.componentCount];
			this.maxComponents = new double[this.componentCount];

			for (int i = 0; i < this.componentCount; i++)
			{
				this.minComponents[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.maxComponents[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(shading.DecodedStream);
			this.reader.Init();

			this.colorSpace = graphicShading.ColorSpace;
			this.functions = graphicShading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, giving a flag from 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// With 8 bits, minX 0 and maxX 100, raw 51 gives 51 * 100 / 255 = 20.
			x =  minX + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (maxX - minX) / (uint)this.maxCoordinateValue;
			y =  minY + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (maxY - minY) / (uint)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red,ref double green,ref double blue, int colorOptions)
		{
			double[] x = new double[8];

			for (int i = 0; i < this.componentCount; i++)
			{
				x[i] = this.minComponents[i] + this.reader.ReadBits(this.bitsPerComponent) * 
					(this.maxComponents[i] - this.minComponents[i]) / this.maxComponentValue;	
			}

			byte[] color = new byte[3];

			if (this.functions.Length > 0)
			{
				x = this.functions[this.functions.Length - 1].Calculate(x);	
			} 
			
			this.colorSpace.ConvertToRgb(x, 0, color, 0, colorOptions);

			red = color[0] / 255.0;
			green = color[1] / 255.0;
			blue = color[2] / 255.0;
		}

		internal int ReadVertex(ComponentAttribute vertex, PdfMatrix matrix, int colorOptions)
		{
			int flag = this.ReadFlag();

			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			this.ReadColor(ref vertex.Red,ref vertex.Green,ref vertex.Blue, colorOptions);
			
			// Leftover bits are skipped so the next vertex starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Entries must already be allocated, since fields are written through ref. Returns false
		/// if data runs out early; earlier vertices stay filled.
		/// </summary>
		internal bool ReadVertices(ComponentAttribute[] vertices, int startIndex, int count, PdfMatrix matrix, int colorOptions)
		{
			for (int index = startIndex; index < startIndex + count; index++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
				matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);

				this.ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, colorOptions);
				
				reader.ByteAlign();
			}

			return true;
		}

		
	}
}

/*
 * Reads vertex records from a PDF mesh shading stream and turns them into device-space points with
 * RGB colours. OpenTextFile must succeed first, because it reads the bit widths and the Decode
 * ranges and creates the bit reader that every other member uses. After that, OrderDatabase reads
 * one vertex preceded by an edge flag, while FindAspect reads a run of vertices that have no
 * flags. Both map the raw values through the Decode ranges, apply the matrix to the point, convert
 * the colour to RGB, and then realign to a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
	class PaneProvider
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		int maxCoordinateValue;
		int maxComponentValue;

		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMin;
		double[] componentMax;

		PdfColorSpace colorSpace;
		MivaFen.PdfFunctions.PdfFunction[] functions;

		BitStreamReader reader;

		/// <summary>
		/// Becomes true once the reader is exhausted, so a caller can stop before it reads a
		/// partial vertex.
		/// </summary>
		internal bool AttachPartition
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the object unusable, in these cases: the shading is not a stream,
		/// a bit width is zero, there are more than 8 components, or the Decode length does not
		/// match.
		/// </summary>
		internal bool OpenTextFile(GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream shadingCosStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (shadingCosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed 8-slot buffer, so larger colour spaces are rejected
			// here.
			if (this.componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries one parametric input instead of full
			// colour components.
			if (shading.Functions.Length > 0)
			{
				this.componentCount = 1;
			}
			// At 32 bits the shift would wrap, so -1 stands in; read as unsigned it is the full
			// 32-bit maximum.
			this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			// For example, a bitsPerComponent of 8 gives 255.
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			MivaFen.Core.Cos.PdfCosArray decodeArray = shadingCosStream[PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// The layout is x range, y range, then one pair per component, so 3 components need 10
			// entries, or 6 entries with functions.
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
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decodeArray.GetElementAsNumber((i * 2) + 4);
				this.componentMax[i] = decodeArray.GetElementAsNumber((i * 2) + 5);
			}

			this.reader = new BitStreamReader(shadingCosStream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits count, so the flag is always in the range 0 to 3.
			return this.reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// This is a linear map: with 16 bits, a raw 0 gives xMin and a raw 65535 gives xMax,
			// and the uint casts turn the 32-bit -1 into 4294967295.
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			double[] colors = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				colors[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
			}
			byte[] rgb = new byte[3];
			// One function gives all components; an array gives one function per component.
			if (this.functions.Length == 1)
			{
				colors = this.functions[0].Calculate(colors);
			}
			else if (this.functions.Length > 0)
			{
				double[] input = colors;
				colors = new double[8];
				for (i = 0; i < this.functions.Length; i++)
					colors[i] = this.functions[i].Calculate(input)[0];
			}
			// ConvertToRgb fills bytes, and dividing them by 255 yields channels in the 0 to 1
			// range.
			this.colorSpace.ConvertToRgb(colors, 0, rgb, 0, count);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// Reads the flag, the coordinates and the colour in stream order, then returns the flag to
		/// the caller.
		/// </summary>
		internal int OrderDatabase(LineSerializer vertex, PdfMatrix matrix, int count)
		{
			int patchFlag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.previousWindow, ref vertex.childManager);
			matrix.TransformPoint(ref vertex.previousWindow, ref vertex.childManager);
			this.ReadColor(ref vertex.firstId, ref vertex.categoryToken, ref vertex.activeFont, count);
			// Discards the leftover bits so that the next vertex read starts on a byte boundary.
			this.reader.ByteAlign();
			return patchFlag;
		}

		/// <summary>
		/// Fills the slots from startIndex through startIndex+vertexCount-1, which must already
		/// hold objects. It returns false if data runs out, leaving the earlier slots filled.
		/// </summary>
		internal bool FindAspect(LineSerializer[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int i = startIndex; i < startIndex + vertexCount; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].previousWindow, ref vertices[i].childManager);
				matrix.TransformPoint(ref vertices[i].previousWindow, ref vertices[i].childManager);
				this.ReadColor(ref vertices[i].firstId, ref vertices[i].categoryToken, ref vertices[i].activeFont, count);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

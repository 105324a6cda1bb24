/*
 * Reads vertex data from a PDF mesh shading stream bit by bit and turns it into transformed points
 * with RGB colours from 0 to 1. OpenStream must succeed first. It reads the bit widths and Decode
 * ranges and opens the bit reader that every later call shares. ReadVertex and ReadVertices then
 * read fields in stream order and scale each raw integer linearly into its Decode range. They map
 * points through the given matrix and pass colour values through the shading's functions and
 * colour space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ShadingStreamReader
	{
		/// <summary>
		/// Bits per coordinate; zero, the default when the key is absent, makes OpenStream fail.
		/// </summary>
		private int _NumberOfBits;
		private int _NumberOfBitsPerComponent;
		private int _NumberOfBitsPerFlag;
		private int _ColorComponentCount;
		/// <summary>
		/// Largest raw coordinate value, used as the divisor that maps raw coordinates onto the
		/// Decode range.
		/// </summary>
		private int _BitsPerCoordinate;
		private int _BitsPerComponent;
		private double _XMin;
		private double _XMax;
		private double _YMin;
		private double _YMax;
		private double[] _ColorComponentMin;
		private double[] _ColorComponentMax;
		private PdfColorSpace _ColorSpace;
		private PdfFunction[] _Functions;
		private BitStreamReader _StreamReader;
		internal ShadingStreamReader()
		{
		}
		/// <summary>
		/// Only valid after OpenStream has returned true, since the bit reader is created there.
		/// </summary>
		internal bool ReaderEOF
		{
			get
			{
				return this._StreamReader.NoMoreData;
			}
		}
		internal bool OpenStream(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			this._NumberOfBits = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this._NumberOfBitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this._NumberOfBitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this._NumberOfBits == 0 || this._NumberOfBitsPerComponent == 0)
			{
				return false;
			}
			this._ColorComponentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor gathers colour values in a fixed eight-slot array, so more components are
			// refused.
			if (this._ColorComponentCount > 8)
			{
				return false;
			}
			// With functions, each vertex carries one value that the functions turn into colour,
			// so Decode holds one colour pair.
			if (shading.Functions.Length > 0)
			{
				this._ColorComponentCount = 1;
			}
			// In C# 1 << 32 shifts by zero and gives 1, so 32 bits is handled apart: -1 read as
			// uint is 4294967295. With 8 bits the maximum is 255.
			this._BitsPerCoordinate = ((this._NumberOfBits == 32) ? -1 : ((1 << this._NumberOfBits) - 1));
			this._BitsPerComponent = (1 << this._NumberOfBitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode needs an x pair, a y pair and one min/max pair per component, so three
			// components need 10 entries.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this._ColorComponentCount * 2)
			{
				return false;
			}
			this._XMin = pdfCosArray.GetElementAsNumber(0);
			this._XMax = pdfCosArray.GetElementAsNumber(1);
			this._YMin = pdfCosArray.GetElementAsNumber(2);
			this._YMax = pdfCosArray.GetElementAsNumber(3);
			this._ColorComponentMin = new double[this._ColorComponentCount];
			this._ColorComponentMax = new double[this._ColorComponentCount];
			for (int i = 0; i < this._ColorComponentCount; i++)
			{
				this._ColorComponentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				this._ColorComponentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			this._StreamReader = new BitStreamReader(pdfCosStream.DecodedStream);
			this._StreamReader.Init();
			this._ColorSpace = shading.ColorSpace;
			this._Functions = shading.Functions;
			return true;
		}
		private int ReadFlags()
		{
			// Only the two low bits are kept, so the flag is always 0 to 3.
			return this._StreamReader.ReadBits(this._NumberOfBitsPerFlag) & 3;
		}
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear mapping: with 8 bits, XMin 0 and XMax 510, a raw 128 gives 0 + 128 * 510 /
			// 255 = 256.
			x = this._XMin + (double)(uint)this._StreamReader.ReadBits(this._NumberOfBits) * (this._XMax - this._XMin) / (double)(uint)this._BitsPerCoordinate;
			y = this._YMin + (double)(uint)this._StreamReader.ReadBits(this._NumberOfBits) * (this._YMax - this._YMin) / (double)(uint)this._BitsPerCoordinate;
		}
		private void ReadColor(ref double red, ref double green, ref double blue, int numberOfColorComponents)
		{
			int num;
			double[] array = new double[8];
			for (num = 0; num < this._ColorComponentCount; num++)
			{
				array[num] = this._ColorComponentMin[num] + (double)this._StreamReader.ReadBits(this._NumberOfBitsPerComponent) * (this._ColorComponentMax[num] - this._ColorComponentMin[num]) / (double)this._BitsPerComponent;
			}
			byte[] array2 = new byte[3];
			// A single function takes the decoded input and returns every output component.
			if (this._Functions.Length == 1)
			{
				array = this._Functions[0].Calculate(array);
			}
			else if (this._Functions.Length > 1)
			{
				// Each function in the array gives one colour component.
				double[] results = new double[this._Functions.Length];
				for (num = 0; num < this._Functions.Length; num++)
				{
					results[num] = this._Functions[num].Calculate(array)[0];
				}
				array = results;
			}
			// The colour space writes three bytes from 0 to 255, which are scaled to 0 to 1 below.
			this._ColorSpace.ConvertToRgb(array, 0, array2, 0, numberOfColorComponents);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int numberOfColorComponents)
		{
			// Fields are read in stream order: flag, x, y, then colour.
			int num = this.ReadFlags();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, numberOfColorComponents);
			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			this._StreamReader.ByteAlign();
			return num;
		}
		/// <summary>
		/// Reads vertices with no flag field into slots from offset onward, and each slot must
		/// already hold an object. Returns false as soon as data runs out, leaving earlier slots
		/// filled.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int offset, int count, PdfMatrix matrix, int numberOfColorComponents)
		{
			for (int i = offset; i < offset + count; i++)
			{
				if (this._StreamReader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, numberOfColorComponents);
				this._StreamReader.ByteAlign();
			}
			return true;
		}
	}
}

/*
 * Reads mesh-shading vertices from the bit-packed data of a PDF shading stream. PrintProcess must
 * run first and return true, because it reads the bit widths and Decode ranges from the stream
 * dictionary and opens the bit reader that every other member uses. RemoveServer then reads one
 * vertex that starts with a flag, and CloneBuilder reads a run of vertices without flags. Both map
 * the raw integers through the Decode ranges, transform each point by the given matrix, and turn
 * its color into RGB values from 0 to 1. FormatPane reports when the data is used up.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class AssistantOptions
	{
		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, a coordinate
		/// or component width is zero, the color space has more than 8 components, or Decode has
		/// the wrong length.
		/// </summary>
		internal bool PrintProcess(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor fills a fixed buffer of 8 slots, so more components could not be held.
			if (this.componentCount > 8)
			{
				return false;
			}
			// With functions present, the stream holds one input value per vertex instead of a
			// full color, and the functions turn that value into the color.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// With 32 bits, 1 << 32 wraps to 1 in C#, so -1 is stored; it is used only as a
			// divisor, read as unsigned, 2^32 - 1.
			this.maxCoordinateValue = ((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x and y ranges, then a min/max pair for each component, so 3
			// components need 4 + 6 = 10 numbers.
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
			this.bitStreamReader = new BitStreamReader(pdfCosStream.DecodedStream);
			this.bitStreamReader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return this.bitStreamReader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw integer linearly onto the Decode range. With 8 bits the divisor is 255,
			// so a raw 128 over a range of 0 to 510 gives 256.
			x = this.xMin + (uint)this.bitStreamReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
			y = this.yMin + (uint)this.bitStreamReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int format)
		{
			double[] array = new double[8];
			for (int i = 0; i < this.componentCount; i++)
			{
				array[i] = this.componentMin[i] + (double)this.bitStreamReader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponentValue;
			}
			byte[] array2 = new byte[3];
			// A single function's whole output becomes the color components.
			if (this.functions.Length == 1)
			{
				array = this.functions[0].Calculate(array);
			}
			else if (this.functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = array;
				array = new double[this.functions.Length];
				for (int i = 0; i < this.functions.Length; i++)
				{
					array[i] = this.functions[i].Calculate(input)[0];
				}
			}
			// ConvertToRgb yields bytes, which are scaled below to the range 0 to 1.
			this.colorSpace.ConvertToRgb(array, 0, array2, 0, format);
			r = (double)array2[0] / 255.0;
			g = (double)array2[1] / 255.0;
			b = (double)array2[2] / 255.0;
		}

		internal int RemoveServer(OptionsFactory v, PdfMatrix m, int format)
		{
			// The flag is read before the point, following the bit order of the stream.
			int result = this.ReadFlag();
			this.ReadCoordinates(ref v.urlPosition, ref v.filterEnabled);
			m.TransformPoint(ref v.urlPosition, ref v.filterEnabled);
			this.ReadColor(ref v.rootReason, ref v.versionID, ref v.keywordsInstance, format);
			// Skips any leftover bits so the next vertex starts on a byte boundary.
			this.bitStreamReader.ByteAlign();
			return result;
		}

		/// <summary>
		/// Fills v[start] through v[start + length - 1]. It returns false once the data runs out,
		/// leaving earlier entries filled and later ones untouched.
		/// </summary>
		internal bool CloneBuilder(OptionsFactory[] v, int start, int length, PdfMatrix m, int format)
		{
			for (int i = start; i < start + length; i++)
			{
				if (this.bitStreamReader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref v[i].urlPosition, ref v[i].filterEnabled);
				m.TransformPoint(ref v[i].urlPosition, ref v[i].filterEnabled);
				this.ReadColor(ref v[i].rootReason, ref v[i].versionID, ref v[i].keywordsInstance, format);
				this.bitStreamReader.ByteAlign();
			}
			return true;
		}

		internal bool FormatPane
		{
			get
			{
				return this.bitStreamReader.NoMoreData;
			}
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

		private BitStreamReader bitStreamReader;
	}
}

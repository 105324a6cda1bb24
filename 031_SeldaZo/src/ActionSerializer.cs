using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	/// <summary>
	/// Reads packed mesh vertices from a shading stream: an optional flag, a position and a colour
	/// converted to RGB.
	/// </summary>
	internal class ActionSerializer
	{
		internal ActionSerializer()
		{
		}

		internal bool UnregisterMenuItem
		{
			get
			{
				return this.bitReader.NoMoreData;
			}
		}

		internal bool UpdateDialog(GraphicShading gs)
		{
			PdfCosStream pdfCosStream = gs.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			// A coordinate or component size of zero makes the data unreadable, so setup fails.
			this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = gs.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex holds a single value that the last function
			// expands into the colour.
			if (gs.Functions.Length > 0)
			{
				this.componentCount = 1;
			}
			// At 32 bits the shift would overflow, so -1 is used; for 8 bits, 1 << 8 minus 1 gives
			// 255.
			this.maxValueCo = ((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
			this.maxValueC = (1 << this.bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode must hold an x pair, a y pair and one min/max pair per component, for example
			// 10 entries for three components.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xmin = pdfCosArray.GetElementAsNumber(0);
			this.xmax = pdfCosArray.GetElementAsNumber(1);
			this.ymin = pdfCosArray.GetElementAsNumber(2);
			this.ymax = pdfCosArray.GetElementAsNumber(3);
			this.cmin = new double[this.componentCount];
			this.cmax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.cmin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				this.cmax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			this.bitReader = new BitStreamReader(pdfCosStream.DecodedStream);
			this.bitReader.Init();
			this.colorSpace = gs.ColorSpace;
			this.functions = gs.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept, so the result is always 0 to 3.
			return this.bitReader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadPos(out double x, out double y)
		{
			// Maps a raw value to the decode range; with 8 bits, xmin 0 and xmax 100, the raw
			// value 255 gives 100.
			x = this.xmin + (double)(uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.xmax - this.xmin) / (double)(uint)this.maxValueCo;
			y = this.ymin + (double)(uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.ymax - this.ymin) / (double)(uint)this.maxValueCo;
		}

		private void ReadColor(out double r, out double g, out double b, int components)
		{
			// Eight slots match the component limit checked during setup.
			double[] array = new double[8];
			for (int i = 0; i < this.componentCount; i++)
			{
				array[i] = this.cmin[i] + (double)this.bitReader.ReadBits(this.bitsPerComponent) * (this.cmax[i] - this.cmin[i]) / (double)this.maxValueC;
			}
			byte[] array2 = new byte[3];
			if (this.functions.Length > 0)
			{
				array = this.functions[this.functions.Length - 1].Calculate(array);
			}
			this.colorSpace.ConvertToRgb(array, 0, array2, 0, components);
			r = (double)array2[0] / 255.0;
			g = (double)array2[1] / 255.0;
			b = (double)array2[2] / 255.0;
		}

		internal int ReduceAssembly(FunctionList d, PdfMatrix matrix, int components)
		{
			int num = this.ReadFlag();
			this.ReadPos(out d.x, out d.y);
			matrix.TransformPoint(ref d.x, ref d.y);
			this.ReadColor(out d.r, out d.g, out d.b, components);
			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			this.bitReader.ByteAlign();
			return num;
		}

		internal bool UncheckTextFile(FunctionList[] d, int l, int n, PdfMatrix matrix, int colorComponents)
		{
			// Returns false if the data runs out before all n vertices from index l are read.
			for (int i = l; i < l + n; i++)
			{
				if (this.bitReader.NoMoreData)
				{
					return false;
				}
				this.ReadPos(out d[i].x, out d[i].y);
				matrix.TransformPoint(ref d[i].x, ref d[i].y);
				this.ReadColor(out d[i].r, out d[i].g, out d[i].b, colorComponents);
				this.bitReader.ByteAlign();
			}
			return true;
		}

		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private double xmin;

		private double xmax;

		private double ymin;

		private double ymax;

		private double[] cmin;

		private double[] cmax;

		private int maxValueCo;

		private int maxValueC;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader bitReader;
	}
}

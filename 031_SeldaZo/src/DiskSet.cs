/*
 * Decodes vertices from a PDF shading stream. UpdateWindow must succeed first: it reads the bit
 * widths, the Decode ranges, the colour space and the functions, then opens a bit reader over the
 * decoded data. CleanBuilder reads one vertex with its leading flag. BuildResource reads a run of
 * vertices without flags. Each vertex is decoded in the same steps: coordinates scaled into their
 * Decode ranges, then transformed by the matrix, then colour components scaled, passed through any
 * functions and converted to RGB in the 0..1 range.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.PdfFunctions;

namespace SeldaZo
{
	internal class DiskSet
	{
		private int logPosition;
		private int managerInitialized;
		private int pathHeader;
		private int firstWindow;
		private int lockMap;
		private int generatorDisposed;
		private double nextPath;
		private double addressInstance;
		private double filterMap;
		private double nextReason;
		private double[] nextHandler;
		private double[] keywordsList;

		private PdfColorSpace currentNames;
		private PdfFunction[] valuesDisposed;

		private MivaFen.Core.BitStreamReader caption;

		internal DiskSet()
		{
		}

		/// <summary>
		/// True once the reader has run out of data; it is only usable after UpdateWindow has
		/// created the reader.
		/// </summary>
		internal bool ClearDisk 
		{ 
			get
			{
				return this.caption.NoMoreData;
			}
		}

		internal bool UpdateWindow(GraphicShading el)
		{
			PdfCosStream shading = el.CosShading as PdfCosStream;
			if (shading == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate gives 0, which is rejected below, while a missing
			// BitsPerFlag reads a one-bit flag.
			this.logPosition = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.managerInitialized = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.pathHeader = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.logPosition == 0 || this.managerInitialized == 0)
			{
				return false;
			}

			// At most eight components fit the fixed arrays in OrderContext; with functions
			// present, only one parametric value is stored per vertex.
			this.firstWindow = el.ColorSpace.ColorComponentCount;
			if (this.firstWindow > 8)
			{
				return false;
			}

			if (el.Functions.Length != 0)
			{
				this.firstWindow = 1;
			}

			// All-ones value for the coordinate width, e.g. 8 bits gives 255; a width of 32 would
			// overflow the shift, so it uses -1, read as 4294967295 after the uint casts.
			this.lockMap = this.logPosition == 32 ? -1 : (1 << this.logPosition) - 1;
			this.generatorDisposed = (1 << this.managerInitialized) - 1;


			PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min/max pair per component, so 3 components need 10
			// entries.
			if (decode == null || decode.Length != 4 + this.firstWindow * 2)
			{
				return false;
			}

			this.nextPath = decode.GetElementAsNumber(0);
			this.addressInstance = decode.GetElementAsNumber(1);
			this.filterMap = decode.GetElementAsNumber(2);
			this.nextReason = decode.GetElementAsNumber(3);

			this.nextHandler = new double[this.firstWindow];
			this.keywordsList = new double[this.firstWindow];

			for (int index = 0; index < this.firstWindow; index++)
			{
				this.nextHandler[index] = decode.GetElementAsNumber(index * 2 + 4);
				this.keywordsList[index] = decode.GetElementAsNumber(index * 2 + 5);
			}



			this.caption = new BitStreamReader(shading.DecodedStream);
			this.caption.Init();

			this.currentNames = el.ColorSpace;
			this.valuesDisposed = el.Functions;

			return true;
		}
		private int UncheckGroup()
		{
			// Only the low two bits are kept, so the flag is always in 0..3.
			return (this.caption.ReadBits(this.pathHeader) & 3);
		}
		private void CleanContext(ref double x, ref double y)
		{
			// Linear map of the raw value into the Decode range: with 8 bits, raw 128 and range
			// 0..100, this gives 128*100/255, about 50.2.
			x = this.nextPath + (uint)this.caption.ReadBits(this.logPosition) * (this.addressInstance - this.nextPath) / (uint)this.lockMap;
			y = this.filterMap + (uint)this.caption.ReadBits(this.logPosition) * (this.nextReason - this.filterMap) / (uint)this.lockMap;
		}
		private void OrderContext(ref double r, ref double g, ref double b, int flag)
		{
			int index;
			double[] components = new double[8];
			for (index = 0; index < this.firstWindow; index++)
			{
				// Same linear mapping as the coordinates, using the component bit width and each
				// component's Decode pair.
				components[index] = this.nextHandler[index] + this.caption.ReadBits(this.managerInitialized) * (this.keywordsList[index] - this.nextHandler[index]) / this.generatorDisposed;
			}
			byte[] colors = new byte[3];
			if (this.valuesDisposed.Length != 0)
			{
				// The array of eight is sized for the component limit checked in UpdateWindow; the
				// function(s) replace the single parametric value with the full colour.
				if (this.valuesDisposed.Length == 1)
				{
					// One function maps the decoded value to the whole colour; with several
					// functions, each supplies one component from its first output.
					components = this.valuesDisposed[0].Calculate(components);
				}
				else
				{
					double[] input = components;
					components = new double[8];
					for (index = 0; index < this.valuesDisposed.Length; index++)
					{
						components[index] = this.valuesDisposed[index].Calculate(input)[0];
					}
				}
			}
			// ConvertToRgb writes bytes of 0..255, which are divided down to 0..1.
			this.currentNames.ConvertToRgb(components, 0, colors, 0, flag);
			r = (double)colors[0] / 255;
			g = (double)colors[1] / 255;
			b = (double)colors[2] / 255;
		}
		internal int CleanBuilder(DialogService point, PdfMatrix matrix, int flag)
		{
			// The flag precedes the coordinates in the stream, so it must be read first.
			int mask = this.UncheckGroup();
			this.CleanContext(ref point.logPosition, ref point.managerInitialized);
			matrix.TransformPoint(ref point.logPosition, ref point.managerInitialized);
			this.OrderContext(ref point.pathHeader, ref point.firstWindow, ref point.lockMap, flag); 
			// Drops leftover bits so that the next vertex starts on a byte boundary.
			this.caption.ByteAlign();
			return mask;
		}

		/// <summary>
		/// Fills point[start] up to point[start+count-1] in place. It returns false as soon as the
		/// data ends, leaving earlier entries already written.
		/// </summary>
		internal bool BuildResource(DialogService[] point, int start, int count, PdfMatrix matrix, int flag)
		{
			for (int index = start; index < start + count; index++)
			{
				if (this.caption.NoMoreData)
				{
					return false;
				}
				this.CleanContext(ref point[index].logPosition, ref point[index].managerInitialized);
				matrix.TransformPoint(ref point[index].logPosition, ref point[index].managerInitialized);
				this.OrderContext(ref point[index].pathHeader, ref point[index].firstWindow, ref point[index].lockMap, flag);
				this.caption.ByteAlign();
			}
			return true;
		}
	}
}

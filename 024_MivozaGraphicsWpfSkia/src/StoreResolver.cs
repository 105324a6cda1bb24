/*
 * Decodes vertices from a shading stream, with packed bits for coordinates and color components
 * scaled into ranges taken from the Decode array. InsertServer must succeed first, because it sets
 * the bit widths and ranges and creates the reader that every other member uses. RegisterPlugin
 * reads one vertex preceded by a flag, while ConnectContext fills a run of vertices without flags.
 * Both transform each point by the given matrix and then skip to the next byte.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class StoreResolver
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private int maxCoordinate;

		private int maxComponent;

		private double minX;

		private double maxX;

		private double minY;

		private double maxY;

		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		/// <summary>
		/// Reports whether the reader has run out of data; reader stays null until InsertServer
		/// succeeds.
		/// </summary>
		internal bool DisableStore
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, with some fields possibly already set, when the shading isn't a stream, a
		/// bit width is zero, there are more than 8 components, or Decode has the wrong length.
		/// </summary>
		internal bool InsertServer(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed buffer of 8 slots.
			if (componentCount > 8)
			{
				return false;
			}
			// With functions present, each vertex carries one input value instead of color
			// components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// For 32 bits, 1 << 32 would wrap to 1 << 0 in C#, so -1 is used; the division reads it
			// as unsigned, which gives 2^32 - 1.
			maxCoordinate = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x and y ranges, then one range per component: RGB without functions
			// needs 4 + 3·2 = 10 numbers, and any shading with functions needs 6.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			minX = pdfCosArray.GetElementAsNumber(0);
			maxX = pdfCosArray.GetElementAsNumber(1);
			minY = pdfCosArray.GetElementAsNumber(2);
			maxY = pdfCosArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(pdfCosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		/// <summary>
		/// Maps raw values linearly onto the range: with 8 bits and x from 0 to 100, raw 51 gives
		/// 51·100/255 = 20. The uint casts keep 32-bit values from turning negative.
		/// </summary>
		private void ReadPoint(ref double x, ref double y)
		{
			x = minX + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (double)(uint)maxCoordinate;
			y = minY + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (double)(uint)maxCoordinate;
		}

		/// <summary>
		/// Slots past componentCount stay 0. The result goes through one function or one function
		/// per output, then is converted to RGB bytes and scaled to 0..1.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i = 0;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponent;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = (double)(int)rgb[0] / 255.0;
			green = (double)(int)rgb[1] / 255.0;
			blue = (double)(int)rgb[2] / 255.0;
		}

		/// <summary>
		/// Returns the flag. The point lands in activeColor and firstCancel, and the color in
		/// logLength, timerCount and wrapperInstance.
		/// </summary>
		internal int RegisterPlugin(TeltanexResolver vertex, PdfMatrix transform, int colorCount)
		{
			int result = ReadFlag();
			ReadPoint(ref vertex.activeColor, ref vertex.firstCancel);
			transform.TransformPoint(ref vertex.activeColor, ref vertex.firstCancel);
			ReadColor(ref vertex.logLength, ref vertex.timerCount, ref vertex.wrapperInstance, colorCount);
			reader.ByteAlign();
			return result;
		}

		/// <summary>
		/// Returns false at the first vertex with no data left, leaving earlier vertices filled.
		/// </summary>
		internal bool ConnectContext(TeltanexResolver[] vertices, int offset, int count, PdfMatrix transform, int colorCount)
		{
			for (int i = offset; i < offset + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadPoint(ref vertices[i].activeColor, ref vertices[i].firstCancel);
				transform.TransformPoint(ref vertices[i].activeColor, ref vertices[i].firstCancel);
				ReadColor(ref vertices[i].logLength, ref vertices[i].timerCount, ref vertices[i].wrapperInstance, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

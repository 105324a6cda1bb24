/*
 * Decodes vertex records from a shading stream's packed bit data. SplitXmlFile reads the bit
 * widths, the Decode ranges, the colour space and the functions, and opens the BitStreamReader. It
 * must return true before ReduceIcon, ViewLine or CloneDomain is used, because reader is null
 * until then. ReduceIcon reads one flagged vertex, ViewLine fills a run of unflagged vertices, and
 * both byte-align after each vertex.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;
	using MivaFen.Rendering.Core;

	internal class StreamTable
	{
		private int bitsPerCoordinate = 0;

		private int bitsPerComponent = 0;

		private int bitsPerFlag = 0;

		private int componentCount = 0;

		private int maxCoordinateValue = 0;

		private int maxComponentValue = 0;

		private double minX = 0;

		private double maxX = 0;

		private double minY = 0;

		private double maxY = 0;

		private double[] minComponents;

		private double[] maxComponents;

		private PdfColorSpace colorSpace = null;

		private PdfFunction[] functions = null;

		private BitStreamReader reader = null;

		internal StreamTable()
		{
		}

		internal bool CloneDomain
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false and leaves the reader unset when the stream, bit widths, component count
		/// or Decode array is unusable.
		/// </summary>
		internal bool SplitXmlFile(GraphicShading shading)
		{
			var shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor buffers components in a fixed eight-slot array, so more than eight
			// components are refused.
			if (componentCount > 8)
			{
				return false;
			}
			if (shading.Functions.Length > 0)
			{
				// When functions are present, each vertex carries a single input value in place of
				// full colour components.
				componentCount = 1;
			}
			// A 32-bit width can't be shifted, so -1 is used; the later uint cast turns it into
			// 0xFFFFFFFF. Eight bits gives 255.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			var decode = shadingStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds an x pair, a y pair and one pair per component, so three components
			// need 10 entries.
			if ((decode == null) || (decode.Length != 4 + (componentCount * 2)))
			{
				return false;
			}
			minX = decode.GetElementAsNumber(0);
			maxX = decode.GetElementAsNumber(1);
			minY = decode.GetElementAsNumber(2);
			maxY = decode.GetElementAsNumber(3);
			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];
			for (int index = 0; index < componentCount; index++)
			{
				minComponents[index] = decode.GetElementAsNumber((index * 2) + 4);
				maxComponents[index] = decode.GetElementAsNumber((index * 2) + 5);
			}
			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly into the Decode range. With 8 bits, a raw value of 128
			// and a range of 0..100, x is 128·100/255 ≈ 50.2. The uint casts stop 32-bit values
			// from reading as negative.
			x = minX + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue);
			y = minY + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int renderingIntent)
		{
			int index;
			var components = new double[8];
			for (index = 0; index < componentCount; index++)
			{
				components[index] = minComponents[index] + (reader.ReadBits(bitsPerComponent) * (maxComponents[index] - minComponents[index]) / maxComponentValue);
			}
			var rgb = new byte[3];
			if (functions.Length == 1)
			{
				// A single function yields all colour components.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				// Each function yields one colour component.
				var input = components;
				components = new double[8];
				for (index = 0; index < functions.Length; index++)
				{
					components[index] = functions[index].Calculate(input)[0];
				}
			}
			// ConvertToRgb fills three bytes, which are then scaled to the range 0..1.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// The flag is returned for the caller, and the point is moved into device space by matrix
		/// before the colour is read.
		/// </summary>
		internal int ReduceIcon(TemplateInvoker vertex, PdfMatrix matrix, int renderingIntent)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.versionCache, ref vertex.currentHandler);
			matrix.TransformPoint(ref vertex.versionCache, ref vertex.currentHandler);
			ReadColor(ref vertex.activeTimer, ref vertex.optionsCount, ref vertex.sessionSet, renderingIntent);
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Returns false as soon as data runs out. Vertices filled before that point keep their
		/// values.
		/// </summary>
		internal bool ViewLine(TemplateInvoker[] vertices, int start, int count, PdfMatrix matrix, int renderingIntent)
		{
			for (int index = start; index < start + count; index++)
			{
				if (reader.NoMoreData == true)
				{
					return false;
				}
				ReadCoordinates(ref vertices[index].versionCache, ref vertices[index].currentHandler);
				matrix.TransformPoint(ref vertices[index].versionCache, ref vertices[index].currentHandler);
				ReadColor(ref vertices[index].activeTimer, ref vertices[index].optionsCount, ref vertices[index].sessionSet, renderingIntent);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

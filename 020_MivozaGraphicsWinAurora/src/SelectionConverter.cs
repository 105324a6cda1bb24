/*
 * Reads vertex data from a PDF shading stream and turns it into CommandList entries. QuoteNode
 * must be called first and must return true: it reads the bit widths and the Decode ranges from
 * the stream dictionary and opens a bit reader over the decoded data. ViewView then reads one
 * vertex with a leading flag, and DisconnectOutline reads a run of vertices without flags. Each
 * vertex has its point mapped through the given matrix and its color converted to RGB from 0 to 1.
 * Each vertex ends on a byte boundary. OrderView tells the caller when the data is used up.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class SelectionConverter
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int coordinateMax;
		private int componentMax;

		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;

		private double[] decodeMin;
		private double[] decodeMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal SelectionConverter()
		{
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, when either
		/// bit width is zero, when there are more than eight color components, or when the Decode
		/// length does not match.
		/// </summary>
		internal bool QuoteNode(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if(stream == null) return false;

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			if(componentCount > 8) return false;

			// With functions, each vertex carries a single input value for those functions, so
			// only one component is read and decoded.
			if(shading.Functions.Length > 0) componentCount = 1;

			// A shift of 32 would overflow, so -1 is used instead; ReadPoint casts it to uint,
			// which gives 0xFFFFFFFF, the full 32-bit range. With 8 bits the maximum is 255.
			coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode lists xMin, xMax, yMin and yMax, then a min/max pair for each component, so 3
			// components need 10 numbers.
			if(decode == null || decode.Length != (4 + (componentCount * 2))) return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			decodeMin = new double[componentCount];
			decodeMax = new double[componentCount];

			for(int i = 0; i < componentCount; i++)
			{
				decodeMin[i] = decode.GetElementAsNumber((i * 2) + 4);
				decodeMax[i] = decode.GetElementAsNumber((i * 2) + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		internal bool OrderView
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadPoint(ref double x, ref double y)
		{
			// Maps a raw value linearly, from 0 up to xMin and from coordinateMax up to xMax. For
			// example, 8 bits, a raw 51 and a range of 0 to 255 give 51. The uint casts keep
			// 32-bit raw values from becoming negative.
			x = xMin + ((double)(uint)reader.ReadBits(bitsPerCoordinate)) * (xMax - xMin) / (uint)coordinateMax;
			y = yMin + ((double)(uint)reader.ReadBits(bitsPerCoordinate)) * (yMax - yMin) / (uint)coordinateMax;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int idx)
		{
			// A size of 8 matches the component limit checked in QuoteNode.
			double[] components = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				// With 8 bits, componentMax is 255, so a raw 255 decodes to decodeMax and a raw 0
				// decodes to decodeMin.
				components[i] = decodeMin[i] + ((double)reader.ReadBits(bitsPerComponent)) * (decodeMax[i] - decodeMin[i]) / componentMax;
			}

			byte[] comp = new byte[3];
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				// An array of functions gives one component each.
				double[] outputs = new double[functions.Length];
				for (int i = 0; i < functions.Length; i++)
				{
					outputs[i] = functions[i].Calculate(components)[0];
				}
				components = outputs;
			}

			// The color space writes bytes from 0 to 255, and these are scaled to the 0 to 1
			// range.
			colorSpace.ConvertToRgb(components, 0, comp, 0, idx);
			red = (double)comp[0] / 255;
			green = (double)comp[1] / 255;
			blue = (double)comp[2] / 255;
		}

		/// <summary>
		/// Reads the flag first, then the point and the color. It returns the flag for the caller
		/// to act on.
		/// </summary>
		internal int ViewView(CommandList command, PdfMatrix matrix, int localeAllowed)
		{
			int flag = ReadFlag();
			ReadPoint(ref command.versionAvailable, ref command.generator);

			matrix.TransformPoint(ref command.versionAvailable, ref command.generator);
			ReadColor(ref command.parentCaption, ref command.handlerEnabled, ref command.urlInitialized, localeAllowed);

			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills the entries from start to start + count - 1. It returns false as soon as the data
		/// runs out, and the remaining entries are left unchanged.
		/// </summary>
		internal bool DisconnectOutline(CommandList[] commands, int start, int count, PdfMatrix matrix, int localeAllowed)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData) return false;

				ReadPoint(ref commands[i].versionAvailable, ref commands[i].generator);
				matrix.TransformPoint(ref commands[i].versionAvailable, ref commands[i].generator);
				ReadColor(ref commands[i].parentCaption, ref commands[i].handlerEnabled, ref commands[i].urlInitialized, localeAllowed);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

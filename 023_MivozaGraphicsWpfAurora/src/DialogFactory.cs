/*
 * Decodes the vertices of a mesh shading stream from packed bits into transformed points with RGB
 * colours. UpdateWindow must succeed first: it reads the bit widths and the Decode array and opens
 * the bit reader that every later read shares. CleanBuilder then reads one flagged vertex and
 * BuildResource reads a run of unflagged vertices, each mapping raw values through the Decode
 * ranges, transforming the point and converting colour through the optional functions and the
 * colour space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class DialogFactory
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
		private double[] colorMin;
		private double[] colorMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private BitStreamReader reader;

		internal DialogFactory()
		{
		}

		internal bool ClearDisk
		{
			// True once the bit reader has no more data, so callers can stop reading vertices.
			get { return reader.NoMoreData; }
		}

		internal bool UpdateWindow(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			// A zero coordinate width, which is also the default when the key is absent, or a zero
			// component width leaves nothing to decode, so setup fails.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed eight-slot buffer, so larger colour spaces are
			// refused.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions present each vertex carries a single parametric value, which the
			// functions expand into colour components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// At 32 bits the shift would wrap, so -1 is used, which the coordinate decode reads
			// as unsigned, 2^32 - 1.
			coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode needs an x pair, a y pair and one pair per component: an RGB mesh without
			// functions needs 10 numbers, and with functions it needs 6.
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			colorMin = new double[componentCount];
			colorMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				colorMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				colorMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept, so the result is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values scale linearly from 0..coordinateMax onto the Decode range: with 8 bits
			// and an x range of 0 to 100, raw 51 gives 51 * 100 / 255 = 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = colorMin[i] + reader.ReadBits(bitsPerComponent) * (colorMax[i] - colorMin[i]) / componentMax;
			}

			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				// A single function maps the parametric value to all colour components, while with
				// several functions each one contributes its first output as one component.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				double[] input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			// The colour space yields bytes, which are scaled to 0..1.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int CleanBuilder(ImageTable vertex, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.logPosition, ref vertex.managerInitialized);
			matrix.TransformPoint(ref vertex.logPosition, ref vertex.managerInitialized);
			ReadColor(ref vertex.pathHeader, ref vertex.firstWindow, ref vertex.lockMap, colorCount);
			// Each vertex begins on a byte boundary, so leftover bits are dropped before the next
			// read.
			reader.ByteAlign();
			return flag;
		}

		internal bool BuildResource(ImageTable[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					// If data runs out before all count vertices are read, the result is false,
					// and the vertices already read stay filled in.
					return false;
				}

				ReadCoordinates(ref vertices[i].logPosition, ref vertices[i].managerInitialized);
				matrix.TransformPoint(ref vertices[i].logPosition, ref vertices[i].managerInitialized);
				ReadColor(ref vertices[i].pathHeader, ref vertices[i].firstWindow, ref vertices[i].lockMap, colorCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

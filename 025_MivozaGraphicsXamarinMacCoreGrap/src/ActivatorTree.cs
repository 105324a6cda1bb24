/*
 * Decodes vertices of a PDF mesh-style shading from its packed bit stream. ResolveImage must
 * succeed first. It reads the bit widths and Decode ranges from the shading stream and opens the
 * bit reader that every later call shares. ExitClient then reads one vertex preceded by its edge
 * flag, and CleanToolbox reads a run of vertices without flags. For each vertex, the coordinates
 * are scaled into the Decode range and passed through the given matrix. The color is decoded,
 * optionally run through the shading functions, and converted to RGB in 0..1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ActivatorTree
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int colorComponentCount;
		private int maxCoordinateValue;

		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;

		private PdfColorSpace colorSpace;
		private PdfFunctions.PdfFunction[] functions;
		private BitStreamReader reader;

		internal ActivatorTree()
		{
		}

		internal bool RegisterActivator
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool ResolveImage(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if (stream == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate defaults to 0 and is rejected below, while
			// BitsPerComponent and BitsPerFlag fall back to 10 and 1.
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			colorComponentCount = shading.ColorSpace.ColorComponentCount;
			if (colorComponentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries a single parametric value instead of a
			// full color, and this also sets how many Decode pairs are expected.
			if (shading.Functions.Length > 0)
			{
				colorComponentCount = 1;
			}

			// A 32-bit width is stored as -1, which the uint cast in RemoveOutline turns into
			// 4294967295; a 16-bit width gives 65535.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;


			PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;

			// Decode holds the x and y ranges followed by one min/max pair per component, for
			// example 10 entries for RGB without functions or 6 with them.
			if (decodeArray == null || decodeArray.Length != 4 + colorComponentCount * 2)
			{
				return false;
			}

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);

			componentMin = new double[colorComponentCount];
			componentMax = new double[colorComponentCount];

			for (int i = 0; i < colorComponentCount; i++)
			{
				componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int UpdateCommand()
		{
			return (reader.ReadBits(bitsPerFlag) & 3);
		}

		private void RemoveOutline(ref double x, ref double y)
		{
			// The raw value is scaled linearly into the range: with 8 bits, a range of 0..100 and
			// a raw value of 51, x = 51*100/255 = 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void GenerateComponent(ref double red, ref double green, ref double blue, int componentCount)
		{
			int i;

			// Sized 8 to match the component limit checked in ResolveImage; unused slots stay 0.
			double[] decodedColor = new double[8];

			for (i = 0; i < colorComponentCount; i++)
			{
				decodedColor[i] = componentMin[i] +
					reader.ReadBits(bitsPerComponent) * (componentMax[i] -
					componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];


			if (functions.Length > 1)
			{
				// One function per color component, each applied to the decoded value.
				double[] input = (double[])decodedColor.Clone();
				for (i = 0; i < functions.Length; i++)
				{
					decodedColor[i] = functions[i].Calculate(input)[0];
				}
			}
			else if (functions.Length > 0)
			{
				// A single function is applied to the decoded value.
				decodedColor = functions[0].Calculate(decodedColor);
			}
			colorSpace.ConvertToRgb(decodedColor, 0, rgb, 0, componentCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}
		internal int ExitClient(MenuSet vertex, PdfMatrix matrix, int componentCount)
		{
			int flags = UpdateCommand();
			RemoveOutline(ref vertex.nodePosition, ref vertex.childLog);
			matrix.TransformPoint(ref vertex.nodePosition, ref vertex.childLog);
			GenerateComponent(ref vertex.childMessage, ref vertex.versionDisposed, ref vertex.urlCount, componentCount);
			// Each vertex starts on a byte boundary, so leftover bits are dropped before the next
			// read.
			reader.ByteAlign();

			return flags;
		}

		internal bool CleanToolbox(MenuSet[] vertices, int start, int count, PdfMatrix matrix, int componentCount)
		{
			// Returns false as soon as the data runs out; vertices already read keep their new
			// values.
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				RemoveOutline(ref vertices[i].nodePosition, ref vertices[i].childLog);

				matrix.TransformPoint(ref vertices[i].nodePosition, ref vertices[i].childLog);
				GenerateComponent(ref vertices[i].childMessage, ref vertices[i].versionDisposed, ref vertices[i].urlCount, componentCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

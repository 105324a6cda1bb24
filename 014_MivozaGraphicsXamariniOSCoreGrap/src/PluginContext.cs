/*
 * Decodes vertices from a mesh shading's packed bit stream. InsertServer must succeed first: it
 * reads the bit widths and the Decode ranges, then opens the reader. After that, ToggleAssembly
 * reads one flagged vertex and ClearPath reads a run of unflagged vertices. Each vertex gets a
 * matrix-transformed position and an RGB color scaled to 0..1, and ExitQueue reports when the
 * stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using CoreGraphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class PluginContext
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private uint coordinateMaxValue;
		private uint componentMaxValue;

		private double minX;
		private double maxX;
		private double minY;
		private double maxY;

		private double[] componentMinValues;
		private double[] componentMaxValues;

		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal bool ExitQueue => reader.NoMoreData;

		internal bool InsertServer(GraphicShading shading)
		{
			var cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null) return false;

			// A missing BitsPerCoordinate reads as 0 and rejects the shading at the next check;
			// BitsPerFlag defaults to 1.
			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			// More than 8 components is refused because ReadColor works in a fixed eight-slot
			// array.
			if (componentCount > 8) return false;

			if (shading.Functions.Length != 0)
			{
				// With functions, each vertex carries one parametric value instead of a full
				// color.
				componentCount = 1;
			}

			// Shifting an int by 32 wraps to a shift of 0, so 32 bits is special-cased to all
			// ones. 16 bits gives 65535.
			coordinateMaxValue = (uint)(bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
			componentMaxValue = ((1U << bitsPerComponent) - 1U);

			var colorRange = cosStream[PdfNames.Decode] as PdfCosArray;

			// Decode needs four coordinate bounds plus a min/max pair per component. An RGB
			// shading needs 10 entries, and a function-based one needs 6.
			if (colorRange == null || colorRange.Length != 4 + componentCount * 2) return false;

			minX = colorRange.GetElementAsNumber(0);
			maxX = colorRange.GetElementAsNumber(1);
			minY = colorRange.GetElementAsNumber(2);
			maxY = colorRange.GetElementAsNumber(3);


			componentMinValues = new double[componentCount];
			componentMaxValues = new double[componentCount];

			for (int c = 0; c < componentCount; c++)
			{
				componentMinValues[c] = colorRange.GetElementAsNumber(c * 2 + 4);
				componentMaxValues[c] = colorRange.GetElementAsNumber(c * 2 + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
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
			// Maps the raw value linearly from 0..coordinateMaxValue onto min..max: with 8 bits
			// over 0..100, raw 51 gives 20.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / coordinateMaxValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / coordinateMaxValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int componentIndex = 0;

			double[] componentValues = new double[8];

			for (; componentIndex < componentCount; componentIndex++)
			{
				// Each component is scaled into its own Decode range, in the same way as the
				// coordinates.
				componentValues[componentIndex] = componentMinValues[componentIndex] + reader.ReadBits(bitsPerComponent) * (componentMaxValues[componentIndex] - componentMinValues[componentIndex]) / componentMaxValue;
			}

			byte[] rgbValues = new byte[3];

			if (functions.Length != 0)
			{
				// A single function yields all components; an array holds one function per component.
				double[] parametricValues = componentValues;
				if (functions.Length == 1)
				{
					componentValues = functions[0].Calculate(parametricValues);
				}
				else
				{
					// With several functions, function f fills output slot f, taking the first
					// value it returns.
					componentValues = new double[8];
					for (int f = 0; f < functions.Length; f++)
					{
						componentValues[f] = functions[f].Calculate(parametricValues)[0];
					}
				}
			}

			colorSpace.ConvertToRgb(componentValues, 0, rgbValues, 0, colorCount);

			// ConvertToRgb yields bytes, so dividing by 255 gives the 0..1 channel values stored
			// on the vertex.
			red = rgbValues[0] / 255d;
			green = rgbValues[1] / 255d;
			blue = rgbValues[2] / 255d;
		}

		internal int ToggleAssembly(SelectionQueue vertex, PdfMatrix matrix, int colorCount)
		{
			// The flag is returned unchanged so that the caller decides how this vertex joins the
			// previous ones.
			int flag = ReadFlag();

			// The first two vertex fields receive x and y; the last three receive red, green and
			// blue.
			ReadCoordinates(ref vertex.activeNames, ref vertex.colorHeader);
			matrix.TransformPoint(ref vertex.activeNames, ref vertex.colorHeader);
			ReadColor(ref vertex.versionSet, ref vertex.idCount, ref vertex.previousKeywords, colorCount);

			// Byte alignment makes the next vertex start on a fresh byte, whatever bits were left
			// over.
			reader.ByteAlign();

			return flag;
		}

		internal bool ClearPath(SelectionQueue[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			// Fills vertices[start] up to start+count without reading flags. It returns false as
			// soon as data runs out, and vertices read before that point stay filled.
			for (int end = start + count; start < end; start++)
			{
				if (reader.NoMoreData) return false;

				ReadCoordinates(ref vertices[start].activeNames, ref vertices[start].colorHeader);
				matrix.TransformPoint(ref vertices[start].activeNames, ref vertices[start].colorHeader);
				ReadColor(ref vertices[start].versionSet, ref vertices[start].idCount, ref vertices[start].previousKeywords, colorCount);

				reader.ByteAlign();
			}

			return true;
		}
	}
}

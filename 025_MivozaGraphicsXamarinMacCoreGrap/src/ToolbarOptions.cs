/*
 * Reads vertices of a mesh shading from its decoded stream. CleanSelection must succeed first: it
 * reads the bit widths and the Decode ranges, keeps the color space and functions, and opens the
 * bit reader that later calls share. RemoveBookmark then reads one flagged vertex. DeployProject
 * reads a run of vertices with no flags. BuildSelection reports when the stream is used up. Each
 * coordinate is scaled into its Decode range and then transformed by the matrix. Each color is
 * scaled, passed through any functions, and converted to RGB fractions.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ToolbarOptions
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

		private double[] componentMins;

		private double[] componentMaxs;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal ToolbarOptions()
		{
		}

		/// <summary>
		/// Only valid after CleanSelection has created the reader.
		/// </summary>
		internal bool BuildSelection
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream or its
		/// parameters cannot be used.
		/// </summary>
		internal bool CleanSelection(GraphicShading graphicShading)
		{
			PdfCosStream shading = graphicShading.CosShading as PdfCosStream;
			if (shading == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

			// A missing BitsPerCoordinate defaults to 0, so it ends up rejected here.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = graphicShading.ColorSpace.ColorComponentCount;
			// Capped at 8 because ReadColor fills a fixed eight-slot array.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one parametric value instead of full color
			// components.
			if (graphicShading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// For 32 bits, 1 << 32 would wrap to 1 in C#, so -1 is used instead. As uint, that is
			// 0xFFFFFFFF, the largest 32-bit value. For 16 bits, the maximum is 65535.
			coordinateMax = (bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = shading[MivaFen.Core.PdfNames.Decode] as PdfCosArray;
			// Needs x and y ranges plus a pair per component. An RGB shading without functions
			// needs 10 entries; with functions, it needs 6.
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMins = new double[componentCount];
			componentMaxs = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMins[i] = decode.GetElementAsNumber((i * 2) + 4);
				componentMaxs[i] = decode.GetElementAsNumber((i * 2) + 5);
			}

			reader = new BitStreamReader(shading.DecodedStream);
			reader.Init();

			colorSpace = graphicShading.ColorSpace;
			functions = graphicShading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Keeps only the low two bits, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// The uint casts keep 32-bit samples non-negative. For example, a 16-bit sample of
			// 32768 with an x range of 0 to 100 gives 32768 * 100 / 65535, about 50.0008.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(xMax - xMin) / (uint)coordinateMax;

			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(yMax - yMin) / (uint)coordinateMax;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			// Eight slots, matching the component limit that CleanSelection checks.
			double[] values = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				values[i] =
					componentMins[i] +
					reader.ReadBits(bitsPerComponent) *
					(componentMaxs[i] - componentMins[i]) / componentMax;
			}
			byte[] bytes = new byte[3];
			if (functions.Length == 1)
			{
				values = functions[0].Calculate(values);
			}
			else if (functions.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one.
				double[] input = values;
				values = new double[8];
				for (i = 0; i < functions.Length; i++)
					values[i] = functions[i].Calculate(input)[0];
			}

			// Writes three RGB bytes, which are then scaled to the 0–1 range.
			colorSpace.ConvertToRgb(values, 0, bytes, 0, colorCount);

			red = bytes[0] / 255d;
			green = bytes[1] / 255d;
			blue = bytes[2] / 255d;
		}

		/// <summary>
		/// Reads the flag first, then the coordinates, then the color, in stream order. It returns
		/// the flag so the caller can decide how this vertex joins earlier ones.
		/// </summary>
		internal int RemoveBookmark(BookmarkEventArgs vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.urlPosition, ref vertex.containerCache);

			matrix.TransformPoint(ref vertex.urlPosition, ref vertex.containerCache);

			ReadColor(ref vertex.outputAvailable, ref vertex.generatorCount, ref vertex.idID, colorCount);

			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + count - 1], aligning the reader after
		/// each one as RemoveBookmark does. It returns false if the data runs out first; vertices
		/// already read keep their values.
		/// </summary>
		internal bool DeployProject(BookmarkEventArgs[] vertices, int start, int count, PdfMatrix matrix,
			int colorCount)
		{
			for (int next = start; next < start + count; next++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[next].urlPosition, ref vertices[next].containerCache);

				matrix.TransformPoint(ref vertices[next].urlPosition, ref vertices[next].containerCache);

				ReadColor(ref vertices[next].outputAvailable, ref vertices[next].generatorCount, ref vertices[next].idID, colorCount);

				reader.ByteAlign();
			}
			return true;
		}
	}
}

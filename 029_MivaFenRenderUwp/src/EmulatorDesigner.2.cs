/*
 * Reads vertex records from a PDF mesh shading stream. SelectCommand validates the shading
 * dictionary and sets up a bit reader; after that, ResolveNetwork reads one flagged vertex and
 * DisconnectFunction reads a run of unflagged ones. Each vertex's coordinates are decoded through
 * the Decode ranges and mapped to device space by the given matrix. Its color is decoded, passed
 * through any shading functions and converted to RGB fractions. InsertDialog reports when the
 * stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class StubService
	{
		/// <summary>
		/// These hold one vertex's output: captionPosition and syncObject receive x and y, and the
		/// other three fields receive red, green and blue in 0..1.
		/// </summary>
		internal double captionPosition, syncObject, nextTimer, wrapperCache, filterCache;
	}

	internal class EmulatorEditor
	{
		int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, numComponents, maxFractionDecCoords, maxCompValue;
		double minX, maxX, minY, maxY;
		double[] minComponent, maxComponent;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;

		BitStreamReader reader;

		internal EmulatorEditor() { }

		/// <summary>
		/// Reading this before SelectCommand has returned true throws, because reader is still
		/// null.
		/// </summary>
		internal bool InsertDialog { get { return reader.NoMoreData; } }

		internal bool SelectCommand(GraphicShading sh)
		{
			PdfCosStream shCosStream = sh.CosShading as PdfCosStream;

			if (shCosStream == null)
				return false;

			bitsPerCoordinate = (int)shCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			// A missing BitsPerCoordinate defaults to 0 and is refused here, while a missing
			// BitsPerComponent defaults to 10 and passes.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			numComponents = sh.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed buffer of 8 slots, so more components than that are
			// refused.
			if (numComponents > 8)
				return false;

			// When functions are present, each vertex carries a single parametric value instead of
			// color components.
			if (sh.Functions.Length != 0)
				numComponents = 1;

			// In C#, 1 << 32 shifts by 0 and gives 1, so 32 bits is special-cased to -1, which as
			// a uint is 2^32 - 1. For example, 8 bits gives 255.
			maxFractionDecCoords = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxCompValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = shCosStream[PdfNames.Decode] as PdfCosArray;

			// Decode holds the x and y ranges followed by one range per component; for example,
			// three components without functions need 10 entries.
			if (decodeArray == null || decodeArray.Length != 4 + numComponents * 2)
				return false;

			minX = decodeArray.GetElementAsNumber(0);
			maxX = decodeArray.GetElementAsNumber(1);
			minY = decodeArray.GetElementAsNumber(2);
			maxY = decodeArray.GetElementAsNumber(3);

			minComponent = new double[numComponents];
			maxComponent = new double[numComponents];

			for (int i = 0; i < numComponents; i++)
			{
				minComponent[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				maxComponent[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shCosStream.DecodedStream);
			reader.Init();

			colorSpace = sh.ColorSpace;
			functions = sh.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x03;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// The raw value is cast to uint so that 32-bit codes stay non-negative; a raw 0 maps
			// to minX and the largest code maps to maxX.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxFractionDecCoords;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxFractionDecCoords;

		}

		private void ReadColor(ref double r, ref double g, ref double b, int count)
		{
			double[] comp = new double[8];

			int compOffset;

			for (compOffset = 0; compOffset < numComponents; compOffset++)
			{
				comp[compOffset] = minComponent[compOffset] + reader.ReadBits(bitsPerComponent) * (maxComponent[compOffset] - minComponent[compOffset]) / maxCompValue;
			}

			byte[] rgb = new byte[3];

			// A single function maps the whole input to all outputs, while several functions each
			// contribute the first element of their result.
			if (functions.Length == 1)
				comp = functions[0].Calculate(comp);
			else if (functions.Length != 0)
			{
				double[] input = comp;
				comp = new double[8];
				for (compOffset = 0; compOffset < functions.Length; compOffset++)
					comp[compOffset] = functions[compOffset].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(comp, 0, rgb, 0, count);

			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		internal int ResolveNetwork(StubService vert, PdfMatrix dtm, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vert.captionPosition, ref vert.syncObject);
			dtm.TransformPoint(ref vert.captionPosition, ref vert.syncObject);
			ReadColor(ref vert.nextTimer, ref vert.wrapperCache, ref vert.filterCache, count);
			// Each vertex record starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertCount existing elements starting at vertOffset, writing their fields in place;
		/// these vertices carry no flag.
		/// </summary>
		internal bool DisconnectFunction(StubService[] vert, int vertOffset, int vertCount, PdfMatrix dtm, int count)
		{
			for (int i = vertOffset; i < vertOffset + vertCount; i++)
			{
				// Returns false when the data runs out partway through; entries already filled
				// stay written.
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vert[i].captionPosition, ref vert[i].syncObject);
				dtm.TransformPoint(ref vert[i].captionPosition, ref vert[i].syncObject);

				ReadColor(ref vert[i].nextTimer, ref vert[i].wrapperCache, ref vert[i].filterCache, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

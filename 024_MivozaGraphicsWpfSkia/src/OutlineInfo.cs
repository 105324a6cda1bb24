/*
 * Decodes the vertices of a PDF mesh shading stream, one at a time or in runs, into device-space
 * points with RGB colors. DisconnectAspect must run first and return true: it reads the bit widths
 * and the Decode ranges from the stream dictionary and opens the bit reader that the other methods
 * share. NavigateIcon then reads a vertex that starts with an edge flag, and RemoveDevice reads a
 * run of vertices that have no flag. ConnectFile reports when the decoded data has run out.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// One decoded vertex: its position after the matrix transform, and its color with each channel
	/// scaled to 0..1.
	/// </summary>
	class OutlineInfo
	{
		internal double x, y;
		internal double r, g, b;
	}

	internal class DialogCollection
	{
		Int32 bitsPerCoordinate;
		Int32 bitsPerComponent;
		Int32 bitsPerFlag;

		Int32 nColorComponentCount;

		/// <summary>
		/// Largest raw value for one field; it is the divisor that maps raw values onto the Decode
		/// ranges.
		/// </summary>
		Int32 perCoordMaxValue;
		Int32 perComponentMaxValue;
		
		double xMin, xMax, yMin, yMax;
		double[] cMin;
		double[] cMax;

		PdfColorSpace colorSpace; 
		PdfFunction[] functs;

		BitStreamReader streamReader;

		internal DialogCollection()
		{
		}


		internal bool ConnectFile
		{
			get
			{
				return streamReader.NoMoreData;
			}
		}


		/// <summary>
		/// Returns false and leaves the reader unset if the shading is not a stream, if
		/// BitsPerCoordinate or BitsPerComponent is 0, if there are more than 8 components, or if
		/// the Decode length is wrong; for example, RGB without functions needs 4 + 3*2 = 10
		/// entries.
		/// </summary>
		internal bool DisconnectAspect(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;

			bitsPerCoordinate = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			nColorComponentCount = shading.ColorSpace.ColorComponentCount;
			// RegisterPackage decodes into a fixed 8-slot buffer, so more components cannot fit.
			if (nColorComponentCount > 8)
				return false;

			// With functions present, each vertex stores a single parametric value and not a full
			// color, so Decode then has 6 entries.
			if (shading.Functions.Length > 0)
				nColorComponentCount = 1;

			// In C# a shift by 32 wraps to a shift by 0, so 32 bits is set apart; -1 read as uint
			// is 0xFFFFFFFF.
			perCoordMaxValue = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
			perComponentMaxValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

			if (decode == null || decode.Length != 4 + nColorComponentCount * 2)
				return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			cMin = new double[nColorComponentCount];
			cMax = new double[nColorComponentCount];

			for (Int32 i = 0; i < nColorComponentCount; ++i)
			{
				cMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				cMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			streamReader = new BitStreamReader(stream.DecodedStream);
			streamReader.Init();

			colorSpace = shading.ColorSpace;
			functs = shading.Functions;
			return true;
		}


		Int32 AttachQueue()
		{
			// Only the two low bits are kept, so the flag is always 0 to 3.
			return streamReader.ReadBits(bitsPerFlag) & 0x03;
		}


		/// <summary>
		/// Linear map from raw value to range: with 8 bits, raw 0 gives xMin, raw 255 gives xMax,
		/// and raw 51 gives xMin + 0.2*(xMax - xMin); the uint casts make a full 32-bit read count
		/// as unsigned.
		/// </summary>
		void EditAssistant(ref double x, ref double y)
		{
			x = xMin + (uint)streamReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)perCoordMaxValue;
			y = yMin + (uint)streamReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)perCoordMaxValue;
		}


		/// <summary>
		/// Reads one raw value per component, maps each onto its Decode range, runs the result
		/// through the shading functions if there are any, converts it to RGB bytes in the color
		/// space and divides them by 255.
		/// </summary>
		void RegisterPackage(ref double r, ref double g, ref double b, Int32 nComp)
		{
			double[] comp = new double[8];

			for (Int32 i = 0; i < nColorComponentCount; ++i)
			{
				comp[i] = cMin[i] + streamReader.ReadBits(bitsPerComponent) * (cMax[i] - cMin[i]) / perComponentMaxValue;
			}

			byte[] rgb = new byte[3];
			// One function gives all components; an array gives one function per component.
			if (functs.Length == 1)
				comp = functs[0].Calculate(comp);
			else if (functs.Length > 0)
			{
				// Keeps the decoded input while comp is rebuilt, one slot per function, from the
				// first output of each function.
				double[] input = comp;
				comp = new double[8];
				for (Int32 i = 0; i < functs.Length; ++i)
					comp[i] = functs[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(comp, 0, rgb, 0, nComp);
			r = (double)rgb[0] / 0xFF;
			g = (double)rgb[1] / 0xFF;
			b = (double)rgb[2] / 0xFF;
		}


		/// <summary>
		/// Reads the edge flag, the coordinates and the color in that order, then aligns to the
		/// next byte, and returns the flag.
		/// </summary>
		internal Int32 NavigateIcon(OutlineInfo info, PdfMatrix matrix, Int32 nComp)
		{
			Int32 flag = AttachQueue();
			EditAssistant(ref info.x, ref info.y);

			matrix.TransformPoint(ref info.x, ref info.y);

			RegisterPackage(ref info.r, ref info.g, ref info.b, nComp);
			// Moves the reader to a byte boundary so the next vertex starts on a whole byte.
			streamReader.ByteAlign();
			return flag;
		}


		/// <summary>
		/// Fills data[offset] through data[offset+count-1]; these entries must already exist.
		/// Returns false as soon as the data runs out, and the vertices filled before that stay
		/// written.
		/// </summary>
		internal bool RemoveDevice(OutlineInfo[] data, Int32 offset, Int32 count, PdfMatrix matrix, Int32 nComp)
		{
			Int32 i;
			for (i = offset; i < offset + count; ++i)
			{
				if (streamReader.NoMoreData)
					return false;

				EditAssistant(ref data[i].x, ref data[i].y);

				matrix.TransformPoint(ref data[i].x, ref data[i].y);

				RegisterPackage(ref data[i].r, ref data[i].g, ref data[i].b, nComp);
				streamReader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Decodes vertices of a PDF mesh shading stream into transformed points with RGB colours.
 * ResolvePage must succeed first, because it reads the bit widths and the Decode array, fixes the
 * component count and opens the bit reader that the other members use. DisableView then reads one
 * vertex with its edge flag, and ViewPath reads a run of vertices without flags. Both advance the
 * same reader, so calls must follow the stream's order.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// One decoded vertex: its position after the matrix transform, and colour channels in the
	/// range 0 to 1.
	/// </summary>
	internal class NetworkOptions
	{
		internal Double x;
		internal Double y;
		internal Double red;
		internal Double green;
		internal Double blue;
	}

	internal class ProjectToken
	{
		private Int32 bitsPerCoordinate;
		private Int32 bitsPerComponent;
		private Int32 bitsPerFlag;
		private Int32 numberOfComponents;

		private Int32 coordinateMax;
		private Int32 componentMax;

		private Double xMin;
		private Double yMin;
		private Double xMax;
		private Double yMax;

		private Double[] rangeMin;
		private Double[] rangeMax;

		private PdfColorSpace meshColorSpace;
		private PdfFunction[] meshFunctions;

		private BitStreamReader bitStreamReader;

		internal ProjectToken() { }

		internal Boolean HideEditor
		{
			get { return bitStreamReader.NoMoreData; }
		}

		internal Boolean ResolvePage(GraphicShading sh)
		{
			PdfCosStream shDictionary = sh.CosShading as PdfCosStream;

			if (shDictionary == null)
			{
				return false;
			}

			bitsPerCoordinate = (Int32) shDictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (Int32) shDictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (Int32) shDictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			numberOfComponents = sh.ColorSpace.ColorComponentCount;

			if (numberOfComponents > 8)
			{
				return false;
			}

			// With functions present, each vertex carries one value that the functions turn into
			// colour.
			if (sh.Functions.Length != 0)
			{
				numberOfComponents = 1;
			}

			// Largest raw value of a field; 8 bits give 255. For 32 bits, -1 is stored, which the
			// unsigned cast in UncheckActivator reads as 4294967295.
			coordinateMax = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = shDictionary[PdfNames.Decode] as PdfCosArray;

			// Decode must hold xmin, xmax, ymin and ymax, then one min/max pair per component;
			// with three components that is 10 numbers.
			if (decode == null || decode.Length != 4 + numberOfComponents * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			rangeMin = new Double[numberOfComponents];
			rangeMax = new Double[numberOfComponents];

			for (Int32 i = 0; i < numberOfComponents; i++)
			{
				rangeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				rangeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			bitStreamReader = new BitStreamReader(shDictionary.DecodedStream);
			bitStreamReader.Init();

			meshColorSpace = sh.ColorSpace;
			meshFunctions = sh.Functions;

			return true;
		}


		private Int32 DisposeOutline()
		{
			// Masks to the two low bits, so the flag is 0 to 3.
			return bitStreamReader.ReadBits(bitsPerFlag) & 3;
		}


		private void UncheckActivator(ref Double x, ref Double y)
		{
			// Maps the raw field linearly onto the Decode range: 8 bits, raw 128 and range 0..100
			// give 128 * 100 / 255, about 50.2. X is read before y.
			x = xMin + (UInt32) bitStreamReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (UInt32) coordinateMax;
			y = yMin + (UInt32) bitStreamReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (UInt32) coordinateMax;
		}


		private void CloseActivity(ref Double red, ref Double green, ref Double blue, Int32 flag)
		{
			Int32 i;

			Double[] values = new Double[8];

			for (i = 0; i < numberOfComponents; i++)
			{
				values[i] = rangeMin[i] + bitStreamReader.ReadBits(bitsPerComponent) * (rangeMax[i] - rangeMin[i]) / componentMax;
			}

			Byte[] rgb = new Byte[3];

			if (meshFunctions.Length == 1)
			{
				values = meshFunctions[0].Calculate(values);
			}
			else if (meshFunctions.Length > 1)
			{
				Double[] input = values;
				values = new Double[meshFunctions.Length];
				for (i = 0; i < meshFunctions.Length; i++)
				{
					values[i] = meshFunctions[i].Calculate(input)[0];
				}
			}

			// The colour space yields bytes, so each channel is divided by 255 to give 0..1.
			meshColorSpace.ConvertToRgb(values, 0, rgb, 0, flag);

			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}


		internal Int32 DisableView(NetworkOptions ps, PdfMatrix matrix, Int32 flag)
		{
			Int32 f = DisposeOutline();

			UncheckActivator(ref ps.x, ref ps.y);

			matrix.TransformPoint(ref ps.x, ref ps.y);

			CloseActivity(ref ps.red, ref ps.green, ref ps.blue, flag);

			// Skips to the next byte boundary so the next vertex starts on a whole byte.
			bitStreamReader.ByteAlign();

			return f;
		}


		internal Boolean ViewPath(NetworkOptions[] ps, Int32 startOffset, Int32 length, PdfMatrix matrix, Int32 flag)
		{
			// Stops with false once data runs out; slots already filled keep their new values.
			for (Int32 i = startOffset; i < startOffset + length; i++)
			{
				if (bitStreamReader.NoMoreData)
				{
					return false;
				}

				UncheckActivator(ref ps[i].x, ref ps[i].y);

				matrix.TransformPoint(ref ps[i].x, ref ps[i].y);

				CloseActivity(ref ps[i].red, ref ps[i].green, ref ps[i].blue, flag);

				bitStreamReader.ByteAlign();
			}

			return true;
		}
	}

}

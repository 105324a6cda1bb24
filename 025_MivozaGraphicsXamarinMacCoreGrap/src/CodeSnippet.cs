/*
 * Reads the vertices of a mesh shading whose data is a bit-packed stream, and turns each one into
 * a transformed point with an RGB color. Initialize must run first: it checks the bit widths,
 * reads the Decode ranges and creates the bit reader that every later call uses. After that,
 * ReadVertex reads a flag, a point and a color, while ReadVertices reads the same layout without
 * the flag. Each vertex ends on a byte boundary. Coordinates go through the given matrix, and
 * colors go through the shading's functions, if it has any, before the color space converts them
 * to RGB.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class MeshVertex
	{
		/// <summary>
		/// X and Y hold the point after the matrix is applied. R, G and B each run from 0 to 1,
		/// taken from an RGB byte divided by 255.
		/// </summary>
		internal double X, Y, R, G, B;
	}

	class FreeFormShadingReader
	{
		/// <summary>
		/// The two max values are the largest raw integers for each bit width, and they scale raw
		/// samples into the Decode ranges.
		/// </summary>
		int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinateValue, maxComponentValue;
		double xMin, xMax, yMin, yMax;
		double[] componentMin, componentMax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;

		internal FreeFormShadingReader ()
		{
		}

		internal bool NoMoreData
		{
			get { return reader.NoMoreData; }
		}

		internal bool Initialize (GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;

			// The defaults are used when a key is absent. A coordinate width of 0 then fails the
			// range check below.
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32)
				return false;
			if (bitsPerComponent < 1 || bitsPerComponent > 16)
				return false;
			if (bitsPerFlag < 0 || bitsPerFlag > 8)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
				return false;

			// With functions, each vertex carries a single input value instead of one value per
			// color component, so Decode needs only one pair for it.
			if (shading.Functions.Length != 0)
				componentCount = 1;
			// Shifting 1 left by 32 bits would overflow an int, so -1 is stored. ReadPoint casts
			// it to uint, which gives 4294967295.
			maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var decode = stream [PdfNames.Decode] as PdfCosArray;
			// Decode holds x and y ranges followed by one min/max pair per component. For example,
			// 3 components need 4 + 6 = 10 entries.
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;

			xMin = decode.GetElementAsNumber (0);
			xMax = decode.GetElementAsNumber (1);

			yMin = decode.GetElementAsNumber (2);
			yMax = decode.GetElementAsNumber (3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin [i] = decode.GetElementAsNumber (i * 2 + 4);
				componentMax [i] = decode.GetElementAsNumber (i * 2 + 5);
			}
			reader = new BitStreamReader (stream.DecodedStream);
			reader.Init ();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		int ReadFlag ()
		{
			// Only the low two bits of the flag are kept, whatever bitsPerFlag is.
			return reader.ReadBits (bitsPerFlag) & 0x3;
		}

		void ReadPoint (ref double x, ref double y)
		{
			// For example, with 8 bits, a raw value of 255 and xMin 0, xMax 100, the result is 0 +
			// 255 * 100 / 255 = 100.
			x = xMin + (uint)reader.ReadBits (bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits (bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		void ReadColor (ref double r, ref double g, ref double b, int colorComponentCount)
		{
			int i;
			// Eight slots match the componentCount cap in Initialize.
			var components = new double[8];
			for (i = 0; i < componentCount; i++)
				components [i] = componentMin [i] + reader.ReadBits (bitsPerComponent) * (componentMax [i] - componentMin [i]) / maxComponentValue;

			var rgb = new byte[3];
			if (functions.Length != 0)
			{
				double[] output;
				if (functions.Length == 1)
					output = functions [0].Calculate (components);
				else
				{
					output = new double[functions.Length];
					for (int j = 0; j < functions.Length; j++)
					{
						var single = functions [j].Calculate (components);
						if (single != null && single.Length > 0)
							output [j] = single [0];
					}
				}
				// The output is padded with zeros to eight entries, so ConvertToRgb always gets at
				// least as many values as the array had before.
				if (output == null || output.Length < components.Length)
				{
					var padded = new double[components.Length];
					if (output != null)
						Array.Copy (output, padded, output.Length);
					components = padded;
				}
				else
				{
					components = output;
				}
			}

			colorSpace.ConvertToRgb (components, 0, rgb, 0, colorComponentCount);
			r = rgb [0] / 255.0;
			g = rgb [1] / 255.0;
			b = rgb [2] / 255.0;
		}

		internal int ReadVertex (MeshVertex vertex, PdfMatrix matrix, int colorComponentCount)
		{
			var flag = ReadFlag ();
			ReadPoint (ref vertex.X, ref vertex.Y);
			matrix.TransformPoint (ref vertex.X, ref vertex.Y);
			ReadColor (ref vertex.R, ref vertex.G, ref vertex.B, colorComponentCount);
			// Skips the leftover bits so that the next vertex starts on a whole byte.
			reader.ByteAlign ();
			return flag;
		}

		/// <summary>
		/// Returns false as soon as the data runs out. Vertices read before that point stay filled
		/// in.
		/// </summary>
		internal bool ReadVertices (MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
					return false;
				ReadPoint (ref vertices [i].X, ref vertices [i].Y);
				matrix.TransformPoint (ref vertices [i].X, ref vertices [i].Y);
				ReadColor (ref vertices [i].R, ref vertices [i].G, ref vertices [i].B, colorComponentCount);
				reader.ByteAlign ();
			}
			return true;
		}
	}
}

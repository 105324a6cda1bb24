/*
 * Reads vertex data from a shading stream's bit-packed data. SearchPane must succeed first,
 * because it reads the bit widths and Decode ranges and creates the reader that every other member
 * uses. Each vertex gives x and y, mapped linearly into the Decode range and then transformed by
 * the matrix. Its color components are decoded, passed through the shading functions if any, and
 * converted to RGB fractions in a TreeNodeStack. After each vertex the reader is aligned to the
 * next byte.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class LineDictionary
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

		internal LineDictionary ()
		{
		}

		/// <summary>
		/// True once the reader has no more data; valid only after SearchPane returned true.
		/// </summary>
		internal bool UncheckDevice {

			get {
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the reader unset, if the shading is not a stream or if either bit
		/// width is 0.
		/// </summary>
		internal bool SearchPane (MivaFen.Rendering.Core.GraphicShading shading)
		{
			PdfCosStream stream;
			PdfCosArray decodeArray;
			stream = shading.CosShading as PdfCosStream;
			if (stream == null) {
				return false;
			}
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);
			if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0)) {
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed array of 8, so more components are rejected.
			if (componentCount > 8) {
				return false;
			}
			if (shading.Functions.Length != 0) {
				// With functions, the stream carries one parametric value instead of full color
				// components.
				componentCount = 1;
			}
			// In C#, 1 << 32 shifts by 0, so the 32-bit case uses -1, which reads as 0xFFFFFFFF
			// once cast to uint.
			this.maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			this.maxComponent = (1 << bitsPerComponent) - 1;
			decodeArray = stream [PdfNames.Decode] as PdfCosArray;
			// Two coordinate ranges plus one range per component; for example, RGB without
			// functions needs 10 entries.
			if ((decodeArray == null) || (decodeArray.Length != (4 + (componentCount * 2)))) {
				return false;
			}
			this.xMin = decodeArray.GetElementAsNumber (0);
			xMax = decodeArray.GetElementAsNumber (1);
			yMin = decodeArray.GetElementAsNumber (2);
			yMax = decodeArray.GetElementAsNumber (3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++) {
				componentMin [i] = decodeArray.GetElementAsNumber (i * 2 + 4);
				componentMax [i] = decodeArray.GetElementAsNumber (i * 2 + 5);
			}
			reader = new BitStreamReader (stream.DecodedStream);
			reader.Init ();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag ()
		{
			// Keeps only the low two bits of the flag.
			return reader.ReadBits (bitsPerFlag) & 3;
		}

		private void ReadCoordinates (ref double x, ref double y)
		{
			// For example, with 8 bits, a range of 0..100 and raw value 51, x = 51*100/255 = 20.
			// The uint casts keep 32-bit values unsigned.
			x = xMin + (uint)reader.ReadBits (bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits (bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		private void ReadColor (ref double red, ref double green, ref double blue, int colorCount)
		{
			double[] values = new double[8];
			for (int i = 0; i < componentCount; i++) {
				values [i] = componentMin [i] + reader.ReadBits (bitsPerComponent) * (componentMax [i] - componentMin [i]) / maxComponent;
			}
			byte[] data = new byte[3];
			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1) {
				// A single function maps the whole input to all outputs. With several functions,
				// each gets the same input and gives its first output.
				values = functions [0].Calculate (values);
			} else if (functions.Length != 0) {
				double[] input = values;
				values = new double[8];
				for (int i = 0; i < functions.Length; i++) {
					values [i] = functions [i].Calculate (input) [0];
				}
			}
			colorSpace.ConvertToRgb (values, 0, data, 0, colorCount);
			// Divides by 255 to turn the RGB bytes into fractions from 0 to 1.
			red = data [0] / 255.0;
			green = data [1] / 255.0;
			blue = data [2] / 255.0;
		}

		internal int NavigateLine (Mivoza.Graphics.Xamarin.Android.Skia.TreeNodeStack vertex, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			// The flag comes before the coordinates and color in the stream, so this order must be
			// kept.
			int flag = ReadFlag ();
			ReadCoordinates (ref vertex.lockHeader, ref vertex.lastVariable);
			matrix.TransformPoint (ref vertex.lockHeader, ref vertex.lastVariable);
			ReadColor (ref vertex.activeSession, ref vertex.session, ref vertex.containerDisposed, colorCount);
			reader.ByteAlign ();
			return flag;
		}

		/// <summary>
		/// Reads count vertices from start, without flags. It returns false as soon as data runs
		/// out, and vertices already read stay filled.
		/// </summary>
		internal bool ShowOutline (Mivoza.Graphics.Xamarin.Android.Skia.TreeNodeStack[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++) {
				if (reader.NoMoreData) {
					return false;
				}
				ReadCoordinates (ref vertices [i].lockHeader, ref vertices [i].lastVariable);
				matrix.TransformPoint (ref vertices [i].lockHeader, ref vertices [i].lastVariable);
				ReadColor (ref vertices [i].activeSession, ref vertices [i].session, ref vertices [i].containerDisposed, colorCount);
				reader.ByteAlign ();
			}
			return true;
		}
	}
}

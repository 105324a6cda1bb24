/*
 * Decodes vertices from a mesh-shading stream. TestTeltanex must succeed first: it reads the bit
 * widths and Decode ranges, then opens the bit reader. SearchVector then reads one flagged vertex,
 * and FindRegistry reads a run of unflagged ones. Each vertex gets its position mapped through the
 * matrix and its color mapped to RGB from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ClientAttribute
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] decodeMin;
		private double[] decodeMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal ClientAttribute() { }

		/// <summary>
		/// Needs a successful TestTeltanex first, since reader is null until then.
		/// </summary>
		internal bool ToggleNetwork
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false, leaving reader unset, when the shading is no stream, a bit width is zero,
		/// there are over eight components or Decode has the wrong length.
		/// </summary>
		internal bool TestTeltanex(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;

			if (cosStream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one value that the functions expand into color
			// components.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// A 32-bit shift in C# wraps to a shift of zero, so 32 bits uses -1, which the uint
			// cast in ReadCoordinates makes 4294967295.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;

			// Four coordinate bounds plus a pair per component: three components need ten entries.
			if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);
			decodeMin = new double[componentCount];
			decodeMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				decodeMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				decodeMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, whatever bitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear map onto the Decode range: with 8 bits, raw 0 gives xMin and raw 255 gives
			// xMax.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			// The size of 8 matches the componentCount limit checked in TestTeltanex.
			double[] functionsInput = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				// For example, 8 bits, raw 128 and range 0 to 1 give 128/255, about 0.502.
				functionsInput[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / maxComponentValue;
			}

			byte[] colorBytes = new byte[3];

			if (functions.Length > 0)
			{
				// A single function gives all components; otherwise each function gives one component.
				if (functions.Length == 1)
				{
					functionsInput = functions[0].Calculate(functionsInput);
				}
				else
				{
					double[] functionsOutput = new double[functions.Length];

					for (i = 0; i < functions.Length; i++)
					{
						// Only each function's first output is kept.
						functionsOutput[i] = functions[i].Calculate(functionsInput)[0];
					}

					functionsInput = functionsOutput;
				}
			}

			// The RGB bytes are scaled to 0 to 1.
			colorSpace.ConvertToRgb(functionsInput, 0, colorBytes, 0, colorCount);
			red = colorBytes[0] / 255.0;
			green = colorBytes[1] / 255.0;
			blue = colorBytes[2] / 255.0;
		}

		/// <summary>
		/// Returns the two-bit flag and fills the given vertex in place.
		/// </summary>
		internal int SearchVector(SelectionOptions vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.windowInstance, ref vertex.caption);
			matrix.TransformPoint(ref vertex.windowInstance, ref vertex.caption);
			ReadColor(ref vertex.previousKeywords, ref vertex.sessionInstance, ref vertex.captionCollection, colorCount);
			// Drops leftover bits so the next vertex starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Reads no flags; returns false once the stream ends before a vertex, leaving later
		/// entries untouched.
		/// </summary>
		internal bool FindRegistry(SelectionOptions[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].windowInstance, ref vertices[i].caption);
				matrix.TransformPoint(ref vertices[i].windowInstance, ref vertices[i].caption);
				ReadColor(ref vertices[i].previousKeywords, ref vertices[i].sessionInstance, ref vertices[i].captionCollection, colorCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

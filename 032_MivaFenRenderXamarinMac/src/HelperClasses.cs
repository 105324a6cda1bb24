/*
 * Reads vertex data packed bit by bit in a PDF shading stream and turns each vertex into a
 * transformed point with an RGB color. ShowMethod must succeed first: it reads the bit widths and
 * the Decode array, rejects input it cannot use, and opens a bit reader on the decoded stream.
 * After that, ShowAddin reads one vertex together with its flag, and DisableCommand fills a run of
 * vertices without flags. DetachStream reports when the reader has no more data.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	#region Type: Editor

	/// <summary>
	/// Holds one vertex: firstMessage, pathMap and rootValues receive red, green and blue in the
	/// range 0 to 1, and versionEnabled and colorEnabled receive the transformed x and y.
	/// </summary>
	internal class Editor
	{
		#region Fields

		internal double firstMessage;
		internal double pathMap;
		internal double rootValues;
		internal double versionEnabled;
		internal double colorEnabled;

		#endregion
	}

	#endregion

	#region Type: CommandCollection

	internal class CommandCollection
	{
		#region Fields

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
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		#endregion

		#region Constructors and Destructors

		internal CommandCollection()
		{
		}

		#endregion

		#region Instance Properties

		/// <summary>
		/// Callers can check this between vertices to stop once the stream is used up.
		/// </summary>
		internal bool DetachStream
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Returns false if the shading is not a stream, either bit width is zero, there are more
		/// than 8 components, or the Decode length does not match; fields set before that point are
		/// kept.
		/// </summary>
		internal bool ShowMethod(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;

			if (stream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one input value, so Decode needs 6 entries.
			// Without functions, an RGB space needs 4 + 3 * 2 = 10 entries.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// At 32 bits the shift would wrap, so -1 is stored; it is read back as unsigned
			// when used as a divisor.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			// For example, 8 bits per component gives 255.
			maxComponent = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;

			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int GetFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void GetCoords(ref double x, ref double y)
		{
			// Raw values are scaled linearly into the Decode range. With 8 bits, xMin 0 and xMax
			// 100, a raw 255 gives 100 and a raw 0 gives 0. The uint cast turns a stored -1 into
			// 4294967295.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) *
				(yMax - yMin) / (uint)maxCoordinate;
		}

		private void GetColor(ref double red, ref double green,
			ref double blue, int colorCount)
		{
			int i;
			// Eight slots match the componentCount limit checked in ShowMethod.
			double[] doubles = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				doubles[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) *
					(componentMax[i] - componentMin[i]) / maxComponent;
			}

			var bytes = new byte[3];

			if (functions.Length != 0)
			{
				// A single function yields all components; otherwise each function yields one.
				if (functions.Length == 1)
				{
					doubles = functions[0].Calculate(doubles);
				}
				else
				{
					var outputs = new double[functions.Length];

					for (i = 0; i < functions.Length; i++)
					{
						outputs[i] = functions[i].Calculate(doubles)[0];
					}

					doubles = outputs;
				}
			}

			// The converted color is written as three bytes, then divided by 255 to give values
			// from 0 to 1.
			colorSpace.ConvertToRgb(doubles, 0, bytes, 0, colorCount);
			red = bytes[0] / 255.0;
			green = bytes[1] / 255.0;
			blue = bytes[2] / 255.0;
		}

		internal int ShowAddin(Editor vertex, PdfMatrix matrix, int colorCount)
		{
			// Bits are read in a fixed order: the flag, then x and y, then the color components.
			int flag = GetFlag();
			GetCoords(ref vertex.versionEnabled, ref vertex.colorEnabled);
			matrix.TransformPoint(ref vertex.versionEnabled, ref vertex.colorEnabled);
			GetColor(ref vertex.firstMessage, ref vertex.pathMap, ref vertex.rootValues, colorCount);
			// Leftover bits are dropped so the next vertex starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices from start up to start + count. Returns false as soon as data runs out,
		/// leaving the entries already read filled in.
		/// </summary>
		internal bool DisableCommand(Editor[] vertices, int start, int count,
			PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				//was not successfully loaded bits. 
				if (reader.NoMoreData)
				{
					return false;
				}

				GetCoords(ref vertices[i].versionEnabled, ref vertices[i].colorEnabled);
				matrix.TransformPoint(ref vertices[i].versionEnabled, ref vertices[i].colorEnabled);
				GetColor(ref vertices[i].firstMessage, ref vertices[i].pathMap, ref vertices[i].rootValues, colorCount);
				reader.ByteAlign();
			}

			return true;
		}

		#endregion
	}

	#endregion
}

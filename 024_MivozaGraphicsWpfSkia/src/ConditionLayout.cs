/*
 * Decodes the vertices of a mesh shading from its PDF stream. OpenToolbar must succeed first: it
 * checks the bit widths and the Decode array, then opens a bit reader over the decoded data. After
 * that, CopyDevice reads one flagged vertex, ToggleQueue reads a run of unflagged ones, and
 * OpenDevice reports when the data is used up. Each vertex lands in a BuilderType as a
 * matrix-transformed point and an RGB colour in 0–1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ConditionLayout
	{
		int              bitsPerCoordinate;
		int              bitsPerComponent;
		int              bitsPerFlag;
		int              componentCount;
		uint             maxCoordinateValue;
		uint             maxComponentValue;
		double           xMin;
		double           xMax;
		double           yMin;
		double           yMax;
		double[]         componentMin;
		double[]         componentMax;
		PdfColorSpace       colorSpace;
		PdfFunction[]       functions;
		BitStreamReader reader;

		internal ConditionLayout()
		{
		}

		internal bool OpenDevice => reader.NoMoreData;

		internal bool OpenToolbar(GraphicShading shading)
		{
			var cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
			{
				return false;
			}

			bitsPerCoordinate  = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent     = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent,  10);
			bitsPerFlag       = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag,       1);
			// BitsPerCoordinate defaults to 0, so a shading without it is refused here, as is any
			// explicit zero width.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed eight-slot buffer, so colour spaces with more
			// components are refused.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one parametric value that the functions turn
			// into colour, so only one component is read.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// Largest raw coordinate, used as the divisor when scaling; 32 bits is built apart
			// because the shift cannot produce it, and 16 bits gives 65535.
			maxCoordinateValue = (uint)(bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
			maxComponentValue = (1u << bitsPerComponent) - 1;

			// Decode holds an x range, a y range and a min/max pair per component: three
			// components need 10 numbers, one parametric value needs 6.
			if (!(cosStream[PdfNames.Decode] is PdfCosArray decode) || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin       = decode.GetElementAsNumber(0);
			xMax       = decode.GetElementAsNumber(1);
			yMin       = decode.GetElementAsNumber(2);
			yMax       = decode.GetElementAsNumber(3);
			componentMin   = new double[componentCount];
			componentMax = new double[componentCount];

			for (int index = 0; index < componentCount; index++)
			{
				 componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
				 componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();

			colorSpace     = shading.ColorSpace;
			functions     = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits of the flag are kept, giving 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values scale linearly into the Decode range: with 8 bits and an x range of 0 to
			// 100, raw 51 gives 51 * 100 / 255 = 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / maxCoordinateValue;
		}

		void ReadColor(ref double r, ref double g, ref double b, int pixelCount)
		{
			int index;
			double[] inputValues = new double[8];

			for (index = 0; index < componentCount; index++)
			{
				inputValues[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				// A single function maps the inputs to all colour components.
				inputValues = functions[0].Calculate(inputValues);
			}
			else if (functions.Length > 1)
			{
				// Each function yields one colour component.
				double[] outputValues = new double[functions.Length];
				for (index = 0; index < functions.Length; index++)
				{
					outputValues[index] = functions[index].Calculate(inputValues)[0];
				}
				inputValues = outputValues;
			}

			// The colour space turns the values into three RGB bytes, which the lines below scale
			// to 0–1 (255 gives 1.0).
			colorSpace.ConvertToRgb(inputValues, 0, rgb, 0, pixelCount);

			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		internal int CopyDevice(BuilderType vertex, PdfMatrix matrix, int pixelCount)
		{
			// The bits are read in sequence, so flag, coordinates and colour must stay in this
			// order; ByteAlign then drops leftover bits so the next vertex starts on a byte.
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.handlerHeader, ref vertex.timerID);
			matrix.TransformPoint(ref vertex.handlerHeader, ref vertex.timerID);
			ReadColor(ref vertex.uriMap, ref vertex.reasonHeader, ref vertex.messageToken, pixelCount);
			reader.ByteAlign();
			return flag;
		}

		internal bool ToggleQueue(BuilderType[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
		{
			// Fills vertices[start] through vertices[start + count - 1] without reading flags; if
			// the data ends early it returns false and leaves the remaining entries as they were.
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].handlerHeader, ref vertices[i].timerID);
				matrix.TransformPoint(ref vertices[i].handlerHeader, ref vertices[i].timerID);
				ReadColor(ref vertices[i].uriMap, ref vertices[i].reasonHeader, ref vertices[i].messageToken, pixelCount);
				reader.ByteAlign();
			}

			return true;
		}
	}

}

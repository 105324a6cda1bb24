/*
 * Decodes vertices from the packed bit stream of a PDF mesh shading. ReduceAssistant must succeed
 * first: it reads the bit widths and Decode ranges from the shading's stream dictionary and opens
 * the bit reader that every other member uses. OpenIcon then reads one vertex that starts with a
 * flag, and FreeStore reads a run of vertices without flags. Both scale raw integers into their
 * Decode ranges, transform the position by the given matrix, convert the color to RGB in 0..1 and
 * byte-align after each vertex. The results go into CommandSite objects.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ControlProvider
	{
		internal ControlProvider()
		{
		}

		/// <summary>
		/// True once the reader is exhausted; the reader exists only after ReduceAssistant has
		/// returned true.
		/// </summary>
		internal bool ToggleAspect
		{
			get
			{
				return bitStreamReader.NoMoreData;
			}
		}

		internal bool ReduceAssistant(GraphicShading shading)
		{
			var cosShading = shading.CosShading as PdfCosStream;

			if (cosShading == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate defaults to 0, so it fails the range check below.
			bitCoordinatesCount = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitComponentsCount = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitFlagsCount = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitCoordinatesCount < 1 || bitCoordinatesCount > 32 ||
				bitComponentsCount < 1 || bitComponentsCount > 31 ||
				bitFlagsCount < 0 || bitFlagsCount > 32)
			{
				return false;
			}

			numComponents = shading.ColorSpace.ColorComponentCount;

			// ReadColor holds the components in a fixed array of 8 slots.
			if (numComponents > 8)
			{
				return false;
			}

			// With functions, each vertex carries one input value, which the last function maps to
			// the color components.
			if (shading.Functions.Length != 0)
			{
				numComponents = 1;
			}

			// In C#, 1 << 32 equals 1, so 32 bits stores -1, which ReadPoint casts to uint
			// 0xFFFFFFFF; 8 bits gives 255.
			maxCoord = (bitCoordinatesCount == 32 ? -1 : (1 << bitCoordinatesCount) - 1);
			maxComp = (1 << bitComponentsCount) - 1;

			var decodeArray = cosShading[PdfNames.Decode] as PdfCosArray;

			// Four position bounds plus a min/max pair per component: three components need 10
			// entries.
			if (decodeArray == null || decodeArray.Length != 4 + numComponents * 2)
			{
				return false;
			}

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);

			compMin = new double[numComponents];
			compMax = new double[numComponents];

			for (int i = 0; i < numComponents; i++)
			{
				compMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				compMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			bitStreamReader = new BitStreamReader(cosShading.DecodedStream);
			bitStreamReader.Init();

			colorSpace = shading.ColorSpace;
			funcs = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			return bitStreamReader.ReadBits(bitFlagsCount) & 0x03;
		}

		/// <summary>
		/// Example: 8 bits, raw value 51 and an x Decode range of 0..100 give 0 + 51 * 100 / 255 =
		/// 20.
		/// </summary>
		void ReadPoint(ref double x, ref double y)
		{
			x = xMin + (uint)bitStreamReader.ReadBits(bitCoordinatesCount) * (xMax - xMin) / (uint)maxCoord;
			y = yMin + (uint)bitStreamReader.ReadBits(bitCoordinatesCount) * (yMax - yMin) / (uint)maxCoord;
		}

		/// <summary>
		/// Reads numComponents values, not numComp; numComp is only passed to ConvertToRgb.
		/// </summary>
		void ReadColor(ref double r, ref double g, ref double b, int numComp)
		{
			int i;

			var tmp1 = new double[8];

			for (i = 0; i < this.numComponents; i++)
			{
				tmp1[i] = compMin[i] + bitStreamReader.ReadBits(bitComponentsCount) * (compMax[i] - compMin[i]) / maxComp;
			}

			var color = new byte[3];

			if (funcs.Length != 0)
			{
				tmp1 = funcs[funcs.Length - 1].Calculate(tmp1);
			}

			colorSpace.ConvertToRgb(tmp1, 0, color, 0, numComp);

			r = color[0] / 255.0;
			g = color[1] / 255.0;
			b = color[2] / 255.0;
		}

		internal int OpenIcon(CommandSite d, PdfMatrix matrix, int numComp)
		{
			int flag = ReadFlag();

			ReadPoint(ref d.x, ref d.y);
			matrix.TransformPoint(ref d.x, ref d.y);

			ReadColor(ref d.u, ref d.v, ref d.userData, numComp);
			bitStreamReader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Returns false when the data runs out; entries already read keep their values.
		/// </summary>
		internal bool FreeStore(CommandSite[] tmpPts, int start, int count, PdfMatrix matrix, int numComp)
		{
			for (int i = start; i < start + count; i++)
			{
				if (bitStreamReader.NoMoreData)
				{
					return false;
				}

				ReadPoint(ref tmpPts[i].x, ref tmpPts[i].y);
				matrix.TransformPoint(ref tmpPts[i].x, ref tmpPts[i].y);

				ReadColor(ref tmpPts[i].u, ref tmpPts[i].v, ref tmpPts[i].userData, numComp);
				bitStreamReader.ByteAlign();
			}

			return true;
		}

		int bitCoordinatesCount;
		int bitComponentsCount;
		int bitFlagsCount;

		int numComponents;

		int maxCoord;
		int maxComp;

		double xMin;
		double xMax;
		double yMin;
		double yMax;

		double[] compMin;
		double[] compMax;

		PdfColorSpace colorSpace;
		PdfFunction[] funcs;

		BitStreamReader bitStreamReader;
	}
}

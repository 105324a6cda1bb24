/*
 * Reads vertex data for a PDF mesh shading from the shading's decoded stream. InsertServer checks
 * the shading dictionary and Decode array and sets up a bit reader. After that, RegisterPlugin
 * reads one flagged vertex and ConnectContext reads a run of vertices without flags into
 * ConditionResolver slots. Each vertex is scaled from raw integers through the Decode ranges,
 * transformed by the given matrix and converted to RGB in 0..1. Only a true return from
 * InsertServer sets the reader, ranges and functions the read methods use.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	class StreamStack
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;

		double xStart;
		double yStart;
		double xEnd;
		double yEnd;

		double[] minComponentVals;
		double[] maxComponentVals;

		int xyMaxVal;
		int colMaxVal;

		PdfColorSpace colorSpace;
		PdfFunction[] pdfFunctions;

		int colorComponentCount;

		BitStreamReader bitStreamReader;

		internal StreamStack()
		{
		}

		internal bool DisableStore { get { return bitStreamReader.NoMoreData; } }

		internal bool InsertServer(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
				return false;

			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			colorComponentCount = shading.ColorSpace.ColorComponentCount;

			if (colorComponentCount > 8)
				return false;

			// With functions, each vertex carries a single parametric value, so the Decode array
			// holds only one component range.
			if (shading.Functions.Length > 0)
				colorComponentCount = 1;

			// A 32-bit shift would wrap, so -1 is stored; cast to uint in ReadCoord it becomes
			// 4294967295, the full 32-bit maximum.
			xyMaxVal = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
			colMaxVal = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

			// Four numbers give the x and y ranges, plus a min/max pair per component; for
			// example, three components without functions need 10 entries.
			if (decodeArray == null || decodeArray.Length != 4 + colorComponentCount * 2)
				return false;

			xStart = decodeArray.GetElementAsNumber(0);
			xEnd = decodeArray.GetElementAsNumber(1);
			yStart = decodeArray.GetElementAsNumber(2);
			yEnd = decodeArray.GetElementAsNumber(3);

			minComponentVals = new double[colorComponentCount];
			maxComponentVals = new double[colorComponentCount];

			for (int i = 0; i < colorComponentCount; i++)
			{
				minComponentVals[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				maxComponentVals[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			bitStreamReader = new BitStreamReader(shadingStream.DecodedStream);
			bitStreamReader.Init();

			colorSpace = shading.ColorSpace;
			pdfFunctions = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return bitStreamReader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoord(ref double x, ref double y)
		{
			// Linear scaling: with 8 bits and an x range of 0..100, raw 51 gives 20 and raw 255
			// gives 100.
			x = xStart + (uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (xEnd - xStart) / (uint)xyMaxVal;
			y = yStart + (uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (yEnd - yStart) / (uint)xyMaxVal;
		}

		void ReadGenericColor(ref double r, ref double g, ref double b, int colorComponentCount)
		{
			double[] vals = new double[8];

			// The loop runs over the field count, while the parameter of the same name only
			// reaches ConvertToRgb.
			for (int i = 0; i < this.colorComponentCount; i++)
				vals[i] = minComponentVals[i] + bitStreamReader.ReadBits(bitsPerComponent) * (maxComponentVals[i] - minComponentVals[i]) / colMaxVal;

			byte[] bytes = new byte[3];

			// One function turns the input into all outputs; with several, each supplies its first
			// output as one component.
			if (pdfFunctions.Length == 1)
				vals = pdfFunctions[0].Calculate(vals);
			else if (pdfFunctions.Length > 1)
			{
				double[] results = new double[pdfFunctions.Length];
				for (int i = 0; i < pdfFunctions.Length; i++)
					results[i] = pdfFunctions[i].Calculate(vals)[0];
				vals = results;
			}

			colorSpace.ConvertToRgb(vals, 0, bytes, 0, colorComponentCount);

			r = bytes[0] / 255.0;
			g = bytes[1] / 255.0;
			b = bytes[2] / 255.0;
		}

		internal int RegisterPlugin(ConditionResolver cond, PdfMatrix basematrix, int constraintsCount)
		{
			int flag = ReadFlag();

			ReadCoord(ref cond.x, ref cond.y);

			basematrix.TransformPoint(ref cond.x, ref cond.y);

			ReadGenericColor(ref cond.r, ref cond.g, ref cond.b, constraintsCount);

			// Any bits left in the current byte are skipped, so each vertex starts on a byte
			// boundary.
			bitStreamReader.ByteAlign();

			return flag;
		}

		internal bool ConnectContext(ConditionResolver[] cond, int offset, int count, PdfMatrix basematrix, int constraintsCount)
		{
			int max = offset + count;

			for (int i = offset; i < max; i++)
			{
				// Checked before each vertex, so a false result can leave earlier slots already
				// filled.
				if (bitStreamReader.NoMoreData)
					return false;

				ReadCoord(ref cond[i].x, ref cond[i].y);

				basematrix.TransformPoint(ref cond[i].x, ref cond[i].y);

				ReadGenericColor(ref cond[i].r, ref cond[i].g, ref cond[i].b, constraintsCount);

				bitStreamReader.ByteAlign();
			}

			return true;
		}
	}
}

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Reads free-form shading vertices bit by bit from a shading stream and maps each raw value
	/// through the Decode ranges.
	/// </summary>
	internal class ReferenceStream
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

		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;

		/// <summary>
		/// True once the bit reader has no more data, meaning no further vertices can be read.
		/// </summary>
		internal bool ClearOutline => reader.NoMoreData;

		internal ReferenceStream()
		{
		}

		/// <summary>
		/// Returns false and sets up nothing unless the shading is a stream with non-zero
		/// coordinate and component widths, at most 8 colour components, and a Decode array of
		/// exactly 4 + 2 * components entries.
		/// </summary>
		internal bool ClearDatabase(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries one parametric value instead of full
			// colour components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// With 32 bits, 1 << 32 cannot be formed in an int, so -1 is used as the maximum.
			maxCoordinateValue = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
			maxComponentValue = (1 << bitsPerComponent) - 1;
			if (!(cosStream[PdfNames.Decode] is PdfCosArray cosArray) || cosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = cosArray.GetElementAsNumber(0);
			xMax = cosArray.GetElementAsNumber(1);
			yMin = cosArray.GetElementAsNumber(2);
			yMax = cosArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = cosArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = cosArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		/// <summary>
		/// Only the low two bits of the flag are kept, giving values 0 to 3.
		/// </summary>
		private int ReadFlag()
		{
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		/// <summary>
		/// Maps a raw value linearly onto its Decode range; with 8 bits, range 0 to 100 and raw
		/// 255, x is 100.
		/// </summary>
		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinateValue;
		}

		/// <summary>
		/// Decodes the components, runs them through the function or functions if any, and converts to RGB
		/// in 0 to 1. The buffer has 8 slots, matching the component limit checked at setup.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int conversionOption)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponentValue;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
			red = (double)((int)rgb[0]) / 255.0;
			green = (double)((int)rgb[1]) / 255.0;
			blue = (double)((int)rgb[2]) / 255.0;
		}

		/// <summary>
		/// Reads one vertex with its leading edge flag, moves it into device space with the matrix
		/// and returns the flag. Each vertex starts on a byte boundary.
		/// </summary>
		internal int JoinReference(FormProvider vertex, PdfMatrix matrix, int conversionOption)
		{
			int result = ReadFlag();
			ReadCoordinates(ref vertex.childSession, ref vertex.firstId);
			matrix.TransformPoint(ref vertex.childSession, ref vertex.firstId);
			ReadColor(ref vertex.query, ref vertex.windowEnabled, ref vertex.activeTimer, conversionOption);
			reader.ByteAlign();
			return result;
		}

		/// <summary>
		/// Fills count vertices starting at start without edge flags. Returns false as soon as the
		/// data runs out, leaving the later entries unchanged.
		/// </summary>
		internal bool BatchBuildProject(FormProvider[] vertices, int start, int count, PdfMatrix matrix, int conversionOption)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].childSession, ref vertices[i].firstId);
				matrix.TransformPoint(ref vertices[i].childSession, ref vertices[i].firstId);
				ReadColor(ref vertices[i].query, ref vertices[i].windowEnabled, ref vertices[i].activeTimer, conversionOption);
				reader.ByteAlign();
			}
			return true;
		}
	}
}

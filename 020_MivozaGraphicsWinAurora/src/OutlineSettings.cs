/*
 * Decodes the vertex data of a PDF mesh shading stream. DisableIcon must run first and return
 * true, because it fills every field and creates the bit reader. After that, CheckBookmark reads
 * one vertex preceded by a flag, and RemoveDeployment fills a run of vertices that carry no flag.
 * Both map raw coordinates through the Decode ranges and the matrix, turn colors into RGB in 0–1,
 * and byte-align after each vertex. DeleteSolution reports when the stream is exhausted.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;
	using MivaFen.Rendering.Core;

	internal class OutlineSettings
	{
		internal OutlineSettings()
		{
		}

		/// <summary>
		/// The reader is only set by a successful DisableIcon, so this is meaningful only after
		/// that call.
		/// </summary>
		internal bool DeleteSolution
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false if the shading is not a stream, a bit width is zero, there are more than 8
		/// components or Decode has the wrong length. Fields assigned before the failing check keep
		/// their new values.
		/// </summary>
		internal bool DisableIcon(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
			bitsPerComponent = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
			bitsPerFlag = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}
			if (shading.Functions.Length > 0)
			{
				// When functions are present, each vertex carries one input value for them, so
				// only one Decode range pair is read.
				componentCount = 1;
			}
			// A 32-bit shift would overflow, so -1 is used instead; ReadCoordinates casts it to
			// uint, which gives 4294967295 = 2^32 − 1. With 8 bits the maximum is 255.
			maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode lists xmin, xmax, ymin and ymax, then a min/max pair per component. For
			// example, 3 components need 4 + 6 = 10 entries.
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

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0–3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw integer linearly onto [xMin, xMax]. For example, with 8 bits, raw 128
			// and range 0–100, x = 128 × 100 / 255 ≈ 50.2. The uint casts keep 32-bit values
			// non-negative.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int conversionOptions)
		{
			int i;
			// Eight slots match the limit DisableIcon enforces on componentCount.
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			}
			byte[] rgb = new byte[3];
			if (functions.Length == 1)
			{
				// A single function produces every color-space component from the inputs.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				// An array of functions gives one component each.
				double[] outputs = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					outputs[i] = functions[i].Calculate(components)[0];
				}
				components = outputs;
			}
			// RGB bytes come back in 0–255 and are scaled to 0–1 below.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// Reads the flag, the position (transformed by matrix), then the color. The flag is
		/// returned for the caller to interpret. The end of data is not checked here.
		/// </summary>
		internal int CheckBookmark(SolutionOptions vertex, PdfMatrix matrix, int conversionOptions)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.userDataCount, ref vertex.previousUserData);
			matrix.TransformPoint(ref vertex.userDataCount, ref vertex.previousUserData);
			ReadColor(ref vertex.propStoreID, ref vertex.optionsPosition, ref vertex.firstHandler, conversionOptions);
			// Skips padding so the next vertex starts on a byte boundary.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + count − 1] in order, reading no flags. It
		/// stops with false when data runs out, leaving earlier entries filled and later ones
		/// untouched.
		/// </summary>
		internal bool RemoveDeployment(SolutionOptions[] vertices, int start, int count, PdfMatrix matrix, int conversionOptions)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].userDataCount, ref vertices[i].previousUserData);
				matrix.TransformPoint(ref vertices[i].userDataCount, ref vertices[i].previousUserData);
				ReadColor(ref vertices[i].propStoreID, ref vertices[i].optionsPosition, ref vertices[i].firstHandler, conversionOptions);
				reader.ByteAlign();
			}
			return true;
		}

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
	}
}

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class ShadingIterator
    {
		#region Private fields

		/// <summary>
		/// Bits per coordinate.
		/// </summary>
		private int bitsPerCoordinate;

		/// <summary>
		/// Bits per component.
		/// </summary>
		private int bitsPerComponent;

		/// <summary>
		/// Bits per flag.
		/// </summary>
		private int bitsPerFlag;

		/// <summary>
		/// Number of color components.
		/// </summary>
		private int colorComponentCount;

		/// <summary>
		/// Max Coordinate.
		/// </summary>
		private int maxCoordinate;

		/// <summary>
		/// Max color component value.
		/// </summary>
		private int maxComponent;

		/// <summary>
		/// x min.
		/// </summary>
		private double xMin;

		/// <summary>
		/// x max.
		/// </summary>
		private double xMax;

		/// <summary>
		/// y min.
		/// </summary>
		private double yMin;

		/// <summary>
		/// y max.
		/// </summary>
		private double yMax;

		/// <summary>
		/// Min color components.
		/// </summary>
		private double[] minComponents;

		/// <summary>
		/// Max color components.
		/// </summary>
		private double[] maxComponents;

		/// <summary>
		/// Color space.
		/// </summary>
		private PdfColorSpace colorSpace;

		/// <summary>
		/// Functions.
		/// </summary>
		private PdfFunction[] functions;

		/// <summary>
		/// Bit stream reader.
		/// </summary>
		private BitStreamReader reader;
        #endregion

        #region Internal properties
        /// <summary>
        /// True once the bit stream has been read to its end.
        /// </summary>
        internal bool NoMoreData => reader.NoMoreData;
        #endregion

        #region Internal methods
        /// <summary>
        /// Initializes decoder.
        /// </summary>
        /// <param name="shading"></param>
        /// <returns></returns>
        internal bool Init(GraphicShading shading)
		{
			PdfCosStream shadingStreamDictionary = shading.CosShading as PdfCosStream;

			if (shadingStreamDictionary == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)shadingStreamDictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			// Missing entries default to 10 bits per component and 1 bit per flag, while a missing
			// BitsPerCoordinate gives 0 and fails the check below.
			bitsPerComponent = (int)shadingStreamDictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStreamDictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			colorComponentCount = shading.ColorSpace.ColorComponentCount;

			// Colour decoding uses a fixed 8-slot buffer, so more components are rejected.
			if (colorComponentCount > 8)
			{
				return false;
			}

			if (shading.Functions.Length > 0)
			{
				// With functions, each vertex carries a single parametric value, not one value per
				// colour component.
				colorComponentCount = 1;
			}

			// For 32 bits the shift would wrap, so -1 is stored; ReadCoordinates divides by this
			// value read as unsigned.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray shadingStreamDecode = shadingStreamDictionary[PdfNames.Decode] as PdfCosArray;

			// Decode holds x and y ranges then one min/max pair per component, e.g. 3 components
			// need 4 + 6 = 10 numbers.
			if (shadingStreamDecode == null || shadingStreamDecode.Length != 4 + colorComponentCount * 2)
			{
				return false;
			}

			xMin = shadingStreamDecode.GetElementAsNumber(0);
			xMax = shadingStreamDecode.GetElementAsNumber(1);

			yMin = shadingStreamDecode.GetElementAsNumber(2);
			yMax = shadingStreamDecode.GetElementAsNumber(3);

			minComponents = new double[colorComponentCount];
			maxComponents = new double[colorComponentCount];

			for (int i = 0; i < colorComponentCount; i++)
			{
				minComponents[i] = shadingStreamDecode.GetElementAsNumber(i * 2 + 4);
				maxComponents[i] = shadingStreamDecode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shadingStreamDictionary.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		/// <summary>
		/// Reads a vertex preceded by its flag and aligns the stream to the next byte.
		/// </summary>
		/// <param name="vertex"></param>
		/// <param name="matrix"></param>
		/// <param name="conversionMode"></param>
		/// <returns></returns>
		internal int ReadVertex(Point vertex, PdfMatrix matrix, int conversionMode)
		{
			// Order matters: flag, coordinates, then colour, as they are packed in the stream.
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, conversionMode);
			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			reader.ByteAlign();
			return flag;
		}
        /// <summary>
        /// Reads a number of vertices, each aligned to the next byte.
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <param name="matrix"></param>
        /// <param name="conversionMode"></param>
        internal bool ReadVertices(Point[] vertices, int startIndex, int count, PdfMatrix matrix, int conversionMode)
		{
            // Stops early and returns false when data runs out, leaving the later vertices
            // untouched.
            for (int i = startIndex; i < startIndex + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				// These vertices carry no flag, unlike ReadVertex.
				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, conversionMode);
				reader.ByteAlign();
			}

			return true;
		}
		#endregion

		#region Private methods

		private int ReadFlag()
		{
			// Only the low two bits are kept, giving a flag from 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		/// <summary>
		/// Reads vertex coordinates.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly onto the decode range, e.g. 8 bits, raw 255, range
			// 0..100 gives 100; raw 0 gives xMin.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinate;
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinate;
		}

		/// <summary>
		/// Calculates RGB color of the vertex from color components.
		/// </summary>
		/// <returns></returns>
		private void ReadColor(ref double r, ref double g, ref double b, int conversionMode)
		{
			int i;

			double[] components = new double[8];

			for (i = 0; i < colorComponentCount; i++)
			{
				// Same linear mapping per component, e.g. 10 bits, raw 1023 maps to
				// maxComponents[i].
				components[i] = minComponents[i] + (reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i])) / maxComponent;
			}

			byte[] rgb = new byte[3];

			if (functions.Length != 0)
			{
				// Only the last function is applied to the components.
				components = functions[functions.Length - 1].Calculate(components);
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
			// Converts 0..255 bytes to 0..1, e.g. 128 gives about 0.502.
			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}
		#endregion
	}
}

/*
 * Reads vertex records packed at arbitrary bit widths from a PDF shading stream and turns each
 * into a device-space point with an RGB colour. RemoveTemplate must run first and return true,
 * because it reads the bit widths and the Decode ranges and creates the bit reader that every
 * other member uses. Each record yields two coordinates scaled by the Decode ranges and moved
 * through the caller's matrix. It also yields colour components that are scaled, optionally passed
 * through the shading functions and converted to RGB in 0..1. Every record then ends on a byte
 * boundary.
 */
using SkiaSharp;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// Holds one decoded vertex: firstFont and categoryMap receive x and y after the matrix, and
	/// fontInstance, childNode and rootFilter receive red, green and blue in 0..1.
	/// </summary>
	internal class ViewConverter
	{
		internal double firstFont;
		internal double categoryMap;
        internal double fontInstance;
        internal double childNode;
        internal double rootFilter;
	}

	internal class BuilderFactory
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
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
        private BitStreamReader reader;

        /// <summary>
        /// True once the reader has used up the stream, and readable only after RemoveTemplate has
        /// created the reader.
        /// </summary>
        internal bool FormatBuilder 
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false before creating a reader when the shading is not a stream, a bit width is
		/// zero, there are more than 8 components, or the Decode length is wrong.
		/// </summary>
		internal bool RemoveTemplate(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			// BitsPerCoordinate defaults to 0, so a stream without that key is rejected here.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit of 8 matches the fixed 8-slot value array in SplitResource.
			if (componentCount > 8)
				return false;

			// With functions present each vertex carries one input value, so an RGB shading with a
			// function needs a 6-entry Decode array instead of 10.
			if (shading.Functions.Length > 0)
				componentCount = 1;

            // In C# 1 << 32 shifts by 0 and gives 1, so 32 bits is special-cased to -1, which
            // reads as 4294967295 once cast to uint; 16 bits gives 65535.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;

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

        private int EditPath()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void IncreaseNode(ref double x, ref double y)
        {
            // Example: 8 bits with x Decode 0..100 maps raw 51 to 20 and raw 255 to 100; the uint
            // casts keep a full 32-bit raw value and the -1 maximum unsigned.
            x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) *(xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) /(uint)maxCoordinate;
        }

        private void SplitResource(ref double r, ref double g, ref double b, int pixelCount)
        {
            int k;
            double[] v = new double[8];

            for (k = 0; k < componentCount; k++)
                v[k] = componentMin[k] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[k] - componentMin[k]) /maxComponent;

            byte[] px = new byte[3];

            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1)
                v = functions[0].Calculate(v);
            else if (functions.Length > 0)
            {
                // Each per-component function gets the same inputs, and only its first output is
                // kept.
                double[] input = v;
                v = new double[8];
                for (k = 0; k < functions.Length; k++)
                    v[k] = functions[k].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(v, 0, px, 0, pixelCount);

            // The three converted bytes are rescaled to 0..1, so 255 becomes 1.0.
            r = (double)px[0] / 255;
            g = (double)px[1] / 255;
            b = (double)px[2] / 255;
        }

        /// <summary>
        /// Reads one whole record, flag first, and returns the flag's low two bits to the caller.
        /// </summary>
        internal int RebuildCondition(ViewConverter vertex, PdfMatrix matrix, int pixelCount)
        {
            int b = EditPath();

            IncreaseNode(ref vertex.firstFont, ref vertex.categoryMap);

            matrix.TransformPoint(ref vertex.firstFont, ref vertex.categoryMap);

            SplitResource(ref vertex.fontInstance, ref vertex.childNode, ref vertex.rootFilter, pixelCount);
            // Skips leftover bits so the next record starts on a fresh byte.
            reader.ByteAlign();

            return b;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] with flagless records, so
        /// start 2 and count 3 fill indices 2, 3 and 4. It returns false as soon as data runs out,
        /// which leaves the earlier entries filled.
        /// </summary>
        internal bool CopyReference(ViewConverter[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
        {
            int s;
            for (s = start; s < start + count; s++)
            {
				if (reader.NoMoreData) return false;
                IncreaseNode(ref vertices[s].firstFont, ref vertices[s].categoryMap);

                matrix.TransformPoint(ref vertices[s].firstFont, ref vertices[s].categoryMap);

                SplitResource(ref vertices[s].fontInstance, ref vertices[s].childNode, ref vertices[s].rootFilter, pixelCount);
                reader.ByteAlign();
            }
			return true;
        }
    }
}

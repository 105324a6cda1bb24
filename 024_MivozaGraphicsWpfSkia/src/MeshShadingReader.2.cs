/*
 * Decodes packed vertex records from a mesh shading stream into device-space points with RGB
 * colors. Init reads bit widths and the Decode array from the shading dictionary and checks them.
 * It then opens a bit reader over the decoded stream, and it must succeed before any read call.
 * ReadVertex consumes one flagged vertex and ReadVertices fills a run of unflagged ones. Both read
 * coordinates, map them through the given matrix, decode color through the optional functions and
 * color space, and then skip to the next byte boundary. All reads share one bit reader, so calls
 * must follow the stream's record order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class MeshShadingReader
	{
		#region Private Instance Fields

		// Bits per coordinate.
		private int bitsPerCoordinate;
		// Bits per component.
		private int bitsPerComponent;
		// Bits per flag.
		private int bitsPerFlag;

		// Component count.
		private int componentCount;

		/// <summary>
		/// Largest raw coordinate sample, (1 &lt;&lt; bits) - 1; for 32 bits it holds -1, which
		/// ReadCoordinates reads as the uint 4294967295.
		/// </summary>
		private int maxCoordinateValue;
		/// <summary>
		/// Largest raw color sample; 8 bits give 255.
		/// </summary>
		private int maxComponentValue;

		// Minimal value x.
		private double minX;
		// Maximal value x.
		private double maxX;
		// Minimal value y.
		private double minY;
		// Maximal value y.
		private double maxY;
		// Minimal values for components.
		private double[] minComponentValues;

		// Maximal values for components.
		private double[] maxComponentValues;

		// Color space of the shading.
		private PdfColorSpace colorSpace;

		// Shading functions.
		private PdfFunction[] functions;

		/// <summary>
		/// Bit reader over the decoded stream; it is null until Init succeeds, and every read
		/// method shares it, so each read advances the same position.
		/// </summary>
		private BitStreamReader reader;

		#endregion

		#region Internal Properties

		// Returns true if no data exist in stream.
		internal bool NoMoreData
		{
			// Delegates to the bit reader, which exists only after a successful Init.
			get { return reader.NoMoreData; }
		}

		#endregion

		#region Internal Constructors

		internal MeshShadingReader()
		{
		}

		#endregion

		#region Internal Instance Methods

		// Reads the shading parameters and prepares the data stream for reading.
		internal bool Init(GraphicShading graphicShading)
		{
            var shading = graphicShading.CosShading as PdfCosStream;

            if (shading == null)
				return false;

            bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Zero widths leave no bits per sample and a zero maximum to divide by, so the shading
            // is rejected.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

			componentCount = graphicShading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed eight-slot buffer, so color spaces with more than
			// eight components are rejected.
			if (componentCount > 8)
				return false;

			// With functions present, each vertex carries a single input value for the functions,
			// so only one value is decoded.
			if (graphicShading.Functions.Length > 0)
				componentCount = 1;

			// In C# an int shift count is taken modulo 32, so 1 << 32 would be 1 and give a
			// maximum of 0; 32-bit coordinates use -1 instead, whose bit pattern is the unsigned
			// maximum.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var decodeArray = shading[PdfNames.Decode] as PdfCosArray;

			// Decode holds the x range, the y range, then one min/max pair per component: three
			// components need 4 + 6 = 10 numbers, and any other length fails.
			if (decodeArray == null || decodeArray.Length != componentCount * 2 + 4)
				return false;

			minX = decodeArray.GetElementAsNumber(0);
			maxX = decodeArray.GetElementAsNumber(1);
			minY = decodeArray.GetElementAsNumber(2);
			maxY = decodeArray.GetElementAsNumber(3);
			minComponentValues = new double[componentCount];
			maxComponentValues = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				minComponentValues[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                maxComponentValues[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shading.DecodedStream);
			reader.Init();
			colorSpace = graphicShading.ColorSpace;
			functions = graphicShading.Functions;
			return true;
		}

		// Reads from the stream values for one vertex.
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix ctm, int colorComponentCount)
		{
			// The flag precedes the coordinates in each record, so it must be read first; its
			// value is returned for the caller to interpret.
			int flags = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			ctm.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorComponentCount);
			// Skips padding bits so the next record starts on a byte boundary.
			reader.ByteAlign();
			return flags;
		}

		// Reads values for several vertices.
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix ctm, int colorComponentCount)
		{
			// Fills vertices[start] through vertices[start + count - 1], which must already hold
			// objects; these records have no flag field.
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					// Stops early when the stream is exhausted, leaving earlier vertices filled
					// and the rest unchanged.
					return false;
				}

				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				ctm.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorComponentCount);
				reader.ByteAlign();
			}
			return true;
		}

		#endregion

		#region Private Instance Methods

		// Reads flags from stream.
		private int ReadFlag()
		{
			// Only the low two bits are kept, so the result is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
        }

		// Reads vertex coordinates from stream.
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw sample linearly onto the Decode range: with 8 bits, a range of 0 to 100
			// and a sample of 51, x = 0 + 51 * 100 / 255 = 20. The uint casts keep 32-bit samples
			// and the -1 maximum non-negative.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
		}
		
		// Reads color values from stream.
		private void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
		{
			int i;
			// Eight slots match the component limit checked in Init; unused slots stay 0.
			double[] c = new double[8];
			byte[] rgb = new byte[3];

			// Each component maps onto its own Decode pair: 8 bits, a pair of 0 to 1 and a sample
			// of 255 give 1.0.
			for (i = 0; i < componentCount; i++)
				c[i] = minComponentValues[i] + reader.ReadBits(bitsPerComponent) * (maxComponentValues[i] - minComponentValues[i]) / maxComponentValue;
			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1)
				c = functions[0].Calculate(c);
			else if (functions.Length > 0)
			{
				// Every per-component function receives the same decoded input, and only its first
				// output is kept.
				double[] input = c;
				c = new double[8];
				for (i = 0; i < functions.Length; i++)
					c[i] = functions[i].Calculate(input)[0];
			}

			// Converts to 8-bit RGB bytes, which are then scaled to 0..1 for the vertex.
			colorSpace.ConvertToRgb(c, 0, rgb, 0, colorComponentCount);

			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		#endregion
	}
}

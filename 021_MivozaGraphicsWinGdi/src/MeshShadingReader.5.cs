/*
 * Decodes the vertex data of a PDF mesh shading stream into transformed vertices with RGB colors.
 * Init reads bit widths and Decode ranges from the shading and opens a bit reader over the decoded
 * stream, so it must return true before any read. ReadVertex reads a flag and then one vertex.
 * ReadVertices reads runs of vertices without flags, and every vertex ends on a byte boundary.
 */
using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// For 32 bits this is stored as -1, which the uint casts in ReadCoordinates turn into
		/// 4294967295.
		/// </summary>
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

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
		/// is zero, there are more than eight components, or Decode has the wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream shad = shading.CosShading as PdfCosStream;
			if (shad == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)shad.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate,
				0);
			bitsPerComponent = (int)shad.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shad.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries one parametric value instead of
			// color-space components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = shad[PdfNames.Decode] as PdfCosArray;
			// Decode holds x, y, then a min/max pair per component, so three components need 10
			// entries.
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

			reader = new BitStreamReader(shad.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		/// <summary>
		/// Only the low two bits of the flag are kept.
		/// </summary>
		private int ReadFlag()
		{
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		/// <summary>
		/// Maps raw values linearly onto the Decode range; with 8 bits, raw 0 gives xMin and raw
		/// 255 gives xMax.
		/// </summary>
		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax -
				xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax -
				yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green,
			ref double blue, int count)
		{
			int i;
			// Sized eight to match the component limit that Init checks.
			double[] coordinates = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				coordinates[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) *
					(componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			// A single function maps all inputs at once; with several functions, each one supplies
			// the first output for one component.
			if (functions.Length == 1)
			{
				coordinates = functions[0].Calculate(coordinates);
			}
			else if (functions.Length != 0)
			{
				double[] input = coordinates;
				coordinates = new double[8];
				for (i = 0; i < functions.Length; i++)
					coordinates[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(coordinates, 0, rgb, 0, count);
			// ConvertToRgb fills bytes, which are scaled to the range 0 to 1 here.
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ReadVertex(ShadingVertex vertex,
			PdfMatrix matrix, int count)
		{
			int c = ReadFlag();
			ReadCoordinates(ref vertex.x,
				ref vertex.y);
			matrix.TransformPoint(ref vertex.x,
				ref vertex.y);
			ReadColor(ref vertex.red, ref vertex.green,
				ref vertex.blue, count);
			reader.ByteAlign();
			return c;
		}

		/// <summary>
		/// Fills length entries from start, returning false once data runs out; entries read before
		/// that keep their values.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices,
			int start, int length,
			PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].x,
					ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x,
					ref vertices[i].y);
				ReadColor(ref vertices[i].red,
					ref vertices[i].green,
					ref vertices[i].blue, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

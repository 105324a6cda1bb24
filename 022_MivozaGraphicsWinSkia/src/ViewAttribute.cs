/*
 * Reads vertices from a PDF mesh shading stream bit by bit. Init must succeed first: it takes bit
 * widths and the Decode array from the stream, opens a BitStreamReader over the decoded data and
 * keeps the color space and functions. ReadVertex and ReadVertices then fill PageType vertices
 * with scaled, matrix-transformed coordinates and RGB color.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Skia
{
	internal class ViewAttribute
	{
		#region fields

		int bitsPerCoordinate;

		int bitsPerComponent;

		int bitsPerFlag;

		int componentCount;

		/// <summary>
		/// -1 stands for 32-bit coordinates and is read as uint.MaxValue when scaling.
		/// </summary>
		int maxCoordinate;

		int maxComponent;

		double xMin;

		double xMax;

		double yMin;

		double yMax;

		double[] componentMin;

		double[] componentMax;

		PdfColorSpace colorSpace;

		PdfFunction[] functions;

		BitStreamReader reader;

		#endregion

		#region constructor

		internal ViewAttribute()
		{
		}

		#endregion

		#region properties

		internal bool NoMoreData
		{
			get { return reader.NoMoreData; }
		}

		#endregion

		#region methods

		internal bool Init(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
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

			// ReadColor decodes into a fixed eight-slot buffer, so more components cannot be held.
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one parametric value instead of a full color.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// In C# 1 << 32 does not give the 32-bit maximum, hence -1; 16 bits gives 65535.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x and y ranges, then one min/max pair per component: three
			// components need 10 entries.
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

		int ReadFlag()
		{
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Scales the raw value linearly into the Decode range: with 8 bits, xMin 0 and xMax
			// 100, raw 51 maps to 20.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			double[] components = new double[8];
			byte[] rgb = new byte[3];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) *
										 (componentMax[i] - componentMin[i]) / maxComponent;
			}

			// A single function maps the parametric value to all color components.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads flag, coordinates and color in that order, then aligns to a byte boundary so the
		/// next vertex starts on one.
		/// </summary>
		internal int ReadVertex(PageType vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads vertices without flags into vertices[start..start+length); the elements must
		/// already exist, and it returns false when data runs out before a vertex, leaving earlier
		/// ones filled.
		/// </summary>
		internal bool ReadVertices(PageType[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
				reader.ByteAlign();
			}
			return true;
		}
		#endregion

	}
}

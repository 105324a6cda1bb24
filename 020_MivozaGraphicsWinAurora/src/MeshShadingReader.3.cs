/*
 * Decodes vertices from a PDF mesh shading stream. Init reads the bit widths and Decode ranges
 * from the stream dictionary and opens a bit reader over the decoded data. ReadVertex and
 * ReadVertices then pull each vertex's coordinates and color from that shared reader, so every
 * read needs a successful Init first.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class MeshShadingReader
	{
		internal MeshShadingReader()
		{
			
		}

		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		/// <summary>
		/// The largest raw coordinate value; for 32 bits it is -1, which the uint casts in
		/// ReadCoordinates turn into 4294967295.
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
		private MivaFen.Core.BitStreamReader reader;
		
		/// <summary>
		/// Throws before a successful Init, because reader is null until then.
		/// </summary>
		internal bool EndOfData 
		{ 
			get
			{ 
				return reader.NoMoreData; 
			} 
		}
		
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			
			if (stream == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate defaults to 0 and makes Init fail; BitsPerComponent
			// falls back to 10 and BitsPerFlag to 1.
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor holds components in an 8-entry buffer, so larger color spaces are
			// rejected.
			if (componentCount > 8)
			{
				return false;
			}
			
			// With functions, each vertex carries one parametric value instead of color
			// components.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			
			// Decode needs x, y and one min/max pair per component, so an RGB mesh needs 10
			// numbers, or 6 when functions are present.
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

			for (int index = 0; index < componentCount; index++)
			{
				componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
				componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
			}

			reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps raw 0..maxCoordinateValue linearly onto the Decode range; with 8 bits and [0,
			// 100], raw 128 gives 128 * 100 / 255, about 50.2.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorConversion)
		{
			int i;
			double[] rgbColor = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				rgbColor[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
			}

			byte[] ri = new byte[3];

			if (functions.Length == 1)
			{
				rgbColor = functions[0].Calculate(rgbColor);
			}
			else if (functions.Length > 1)
			{
				// An array of functions gives one component each.
				double[] outputs = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					outputs[i] = functions[i].Calculate(rgbColor)[0];
				}
				rgbColor = outputs;
			}

			colorSpace.ConvertToRgb(rgbColor, 0, ri, 0, colorConversion);
			
			red = ((ri[0]) / 255d);
			green = ((ri[1]) / 255d);
			blue = ((ri[2]) / 255d);
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorConversion)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorConversion);
			// Skips leftover bits so the next vertex starts on a byte boundary.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + count - 1], which must already exist,
		/// without reading flags; returns false once data runs out, leaving earlier entries
		/// written.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorConversion)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorConversion);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Decodes vertices from a PDF shading stream. Init reads the bit widths and the Decode array,
 * keeps the color space and functions, and opens a bit reader on the decoded data. ReadVertex and
 * ReadVertices then read each coordinate and color, scale them by the Decode ranges, apply the
 * shading functions, transform points by a matrix and convert color to RGB fractions. Init must
 * return true before any read, since the reader and ranges are set only there.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class StubSettings
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int compCount;
		int maxCoord;
		int maxComp;
		double cMinX;
		double cMinY;
		double cMaxX;
		double cMaxY;
		double[] cMinComps;
		double[] cMaxComps;

		PdfColorSpace colorSpace;
		PdfFunction[] functions;

		MivaFen.Core.BitStreamReader bitStreamReader;

		internal StubSettings()
		{
		}

		internal bool isEmpty
		{
			get
			{
				// True once the bit reader has no data left; valid only after a successful Init.
				return bitStreamReader.NoMoreData;
			}
		}


		internal bool Init(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;

			// A missing BitsPerCoordinate falls back to 0, which the check below rejects.
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			compCount = shading.ColorSpace.ColorComponentCount;

			if (compCount > 8)
				return false;

			// With functions, each vertex carries one component, so Decode needs only one extra
			// pair.
			if (shading.Functions.Length > 0)
				compCount = 1;

			// For 32 bits, -1 is stored; cast to uint in ReadCoordinate, it becomes 4294967295,
			// which is 2^32 - 1.
			maxCoord = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComp = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;


			// Decode holds xmin, xmax, ymin, ymax, then a min/max pair per component, e.g. 4 + 3 *
			// 2 = 10 for RGB without functions.
			if (decodeArray == null || decodeArray.Length != 4 + compCount * 2)
				return false;

			cMinX = decodeArray.GetElementAsNumber(0);
			cMaxX = decodeArray.GetElementAsNumber(1);
			cMinY = decodeArray.GetElementAsNumber(2);
			cMaxY = decodeArray.GetElementAsNumber(3);

			cMinComps = new double[compCount];
			cMaxComps = new double[compCount];

			for (int i = 0; i < compCount; i++)
			{
				cMinComps[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				cMaxComps[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			bitStreamReader = new Pdf.Core.BitStreamReader(stream.DecodedStream);
			bitStreamReader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the two low bits are kept, so the flag is 0 to 3.
			return (bitStreamReader.ReadBits(bitsPerFlag)) & 3;
		}

		private void ReadCoordinate(ref double x, ref double y)
		{
			// Raw values map linearly onto the Decode range; with 8 bits (max 255), range 0 to 100
			// and raw 51, x is 20.
			x = cMinX + (uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (cMaxX - cMinX) / (uint)maxCoord;
			y = cMinY + (uint)bitStreamReader.ReadBits(bitsPerCoordinate) * (cMaxY - cMinY) / (uint)maxCoord;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int _compCount)
		{
			int i;
			double[] comps = new double[8];
			for (i = 0; i < compCount; i++)
			{
				// The compCount field sets how many components are read; _compCount is only passed
				// on to RGB conversion.
				comps[i] = cMinComps[i] + bitStreamReader.ReadBits(bitsPerComponent) * (cMaxComps[i] - cMinComps[i]) / maxComp;
			}

			byte[] color = new byte[3];

			//apply functions: a single function gives all components; otherwise each gives one
			if (functions.Length == 1)
				comps = functions[0].Calculate(comps);
			else if (functions.Length != 0)
			{
				// Every function gets the same decoded inputs, and the first output of function i
				// becomes component i.
				double[] input = comps;
				comps = new double[8];
				for (i = 0; i < functions.Length; i++)
					comps[i] = functions[i].Calculate(input)[0];
			}

			// Converted bytes 0 to 255 become fractions 0.0 to 1.0.
			colorSpace.ConvertToRgb(comps, 0, color, 0, _compCount);

			r = color[0] / 255.0;
			g = color[1] / 255.0;
			b = color[2] / 255.0;
		}

		internal int ReadVertex(MenuItemAttribute vertex, PdfMatrix matrix, int _compCount)
		{
			// The order of reads (flag, coordinate, color) follows the stream layout of each
			// vertex.
			int flag = ReadFlag();

			ReadCoordinate(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, _compCount);

			// Padding bits are skipped, so the next vertex starts on a byte boundary.
			bitStreamReader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Reads vertices without flags into existing elements in place. It returns false as soon
		/// as data runs out, leaving the remaining elements unchanged.
		/// </summary>
		internal bool ReadVertices(MenuItemAttribute[] vertices, int verticesStart, int verticesCount, PdfMatrix matrix, int _compCount)
		{
			for (int i = verticesStart; i < verticesStart + verticesCount; i++)
			{
				if (bitStreamReader.NoMoreData)
					return false;

				this.ReadCoordinate(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, _compCount);

				this.bitStreamReader.ByteAlign();
			}
			return true;
		}
	}
}

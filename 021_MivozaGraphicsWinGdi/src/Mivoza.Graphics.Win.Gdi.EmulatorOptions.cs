#if (WINDOWS_GDI || WINFX || WIN_UI)

using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace Mivoza.Graphics.Win.Gdi
{
	internal class MeshShadingReader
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

		private MivaFen.Graphics.PdfColorSpace colorSpace;

		private MivaFen.PdfFunctions.PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;

		internal MeshShadingReader()
		{
		}

		internal bool EndOfData { get { return reader.NoMoreData; } }


		internal bool Initialize(GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream shadingStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
			bitsPerComponent = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
			bitsPerFlag = (int)(shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));
			if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32 || bitsPerComponent < 1 || bitsPerComponent > 16)
			{
				return false;
			}
			if (bitsPerFlag < 0 || bitsPerFlag > 32)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
			{
				return false;
			}
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			MivaFen.Core.Cos.PdfCosArray decode = shadingStream[PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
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
			reader = new MivaFen.Core.BitStreamReader(shadingStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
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
					components[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		internal int ReadFlaggedVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
			reader.ByteAlign();
			return flag;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
		{
			int i;
			for (i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}
#endif

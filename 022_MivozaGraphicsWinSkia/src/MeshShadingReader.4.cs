using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Encryption;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;
using MivaFen.Graphics;

#if UWP
using Windows.UI;
using Mivoza.Graphics.Win.Skia;
#else
using Mivoza.Graphics.Win.Skia;
using MivaFen.PdfFunctions;
#endif

#if UWP
namespace Mivoza.Graphics.Win.Skia
#else
namespace Mivoza.Graphics.Win.Skia
#endif
{
	internal class MeshShadingReader
	{
		#region constructors

		internal MeshShadingReader()
		{
		}
		#endregion

		#region methods

		internal bool NoMoreData
		{
			get { return bitReader.NoMoreData; }
		}

		internal bool Init(GraphicShading shading)
		{
			var cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
				return false;

			this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;
			if (componentCount > 8)
				return false; // not updated for DeviceNChannels yet.

			if (shading.Functions.Length > 0)
				componentCount = 1; // reset to 1 since result of function is bound by range of function

			this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			var decodeArray = (cosStream[PdfNames.Decode] as PdfCosArray);
			// validate the decode array
			if ((decodeArray == null) || (decodeArray.Length != 4 + componentCount * 2))
				return false;

			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);

			// allocate decode array
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (var i = 0; i < componentCount; i++)
			{
				componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			bitReader = new BitStreamReader(cosStream.DecodedStream);
			bitReader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// read the flag data
			return bitReader.ReadBits(bitsPerFlag) & 3;
		}

		private void  ReadCoordinates(ref double x, ref double y)
		{
			// read the x, y coordinate
			x = xMin + ((uint)bitReader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue;
			y = yMin + ((uint)bitReader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue;
		}

		private void  ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			var components = new double[8];

			for (i = 0; i < this.componentCount; i++)
			{
				components[i] = this.componentMin[i] + (this.bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i])) / this.maxComponentValue;
			}

			var rgb = new byte[3];
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 0)
			{
				var input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
		{
			var result = ReadFlag();

			ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);

			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
			bitReader.ByteAlign();
			return result;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			var end = start + count;
			for (var i = start; i < end; i++)
			{
				if (bitReader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorCount);
				bitReader.ByteAlign();
			}

			return true;
		}
		#endregion

		#region fields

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
		private BitStreamReader bitReader;

		#endregion
	}
}

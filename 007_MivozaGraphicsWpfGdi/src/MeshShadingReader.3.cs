using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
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
		private PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private BitStreamReader reader;

		internal bool IsEndOfData { get { return reader.NoMoreData; } }

		/// <summary>
		/// Returns false and leaves the reader unset when the shading is not a stream or its
		/// parameters or Decode array are unusable.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}

			// The default of 0 means a missing BitsPerCoordinate rejects the shading at the check
			// below.
			this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.componentCount = shading.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one parametric value instead of full colour
			// components.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}

			// In C#, 1 << 32 wraps to 1, so 32 bits is special-cased; for 8 bits the maximum is
			// 255.
			this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
			var decode = shadingStream[PdfNames.Decode] as PdfCosArray;
			// Decode holds x and y ranges, then a min/max pair per component; three components
			// need 10 entries.
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(shadingStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the result is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear mapping: with 8 bits, xMin 0 and xMax 100, raw 255 gives 100 and raw 0 gives
			// 0.
			x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorConversion)
		{
			int i;
			// Sized 8 to match the component cap in Initialize.
			var components = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			if (functions.Length != 0)
			{
				// Only the last function is applied.
				components = functions[functions.Length - 1].Calculate(components);
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorConversion);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		internal int ReadVertex(MeshVertex vertex,
			PdfMatrix matrix, int colorConversion)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorConversion);
			// Each vertex record starts on a byte boundary.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads vertices without a flag; returns false when data runs out, leaving the remaining
		/// entries untouched.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count,
			PdfMatrix matrix, int colorConversion)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				MeshVertex data = vertices[i];
				ReadCoordinates(ref data.X, ref data.Y);
				matrix.TransformPoint(ref data.X, ref data.Y);
				ReadColor(ref data.Red, ref data.Green, ref data.Blue, colorConversion);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

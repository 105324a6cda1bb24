using Mivoza.Graphics.Wpf.Skia;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// Reads mesh-shading vertex data; UpdateDialog must succeed before any other member, since it
	/// creates the reader.
	/// </summary>
	internal class FileTree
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
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private BitStreamReader reader;

		internal FileTree()
		{ }
		internal bool UnregisterMenuItem
		{
			get { return reader.NoMoreData; }
		}
		internal bool UpdateDialog(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			
			if (stream == null)
				return false;

			this.bitsPerCoordinate = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
				return false;

			this.componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed buffer of eight values.
			if (this.componentCount > 8)
				return false;

			// With functions present, each vertex carries a single input value instead of colour
			// components.
			if (shading.Functions.Length > 0)
				this.componentCount = 1;

			// C# masks shift counts to five bits, so 1 << 32 would equal 1; 32 is special-cased.
			this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponent = (1 << this.bitsPerComponent) - 1;

			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

			// Needs x, y and one min/max pair per component, e.g. 10 entries for three components.
			if ((decode == null) || (decode.Length != 4 + this.componentCount * 2))
				return false;

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];

			for (int i = 0; i < this.componentCount; i += 1)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}
		private int ReadFlag()
		{
			// Only the low two bits are kept, so flags range from 0 to 3.
			return (reader.ReadBits(bitsPerFlag) & 0x03);
		}
		private void ReadPoint(ref double x, ref double y)
		{
			// Scales the raw value into the decode range, e.g. 16 bits with 0 to 100: raw 65535
			// gives 100.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}
		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] values = new double[8];

			for (i = 0; i < this.componentCount; i += 1)
			{
				values[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			}

			byte[] rgb = new byte[3];

			// The function output replaces the decoded values before conversion to RGB; an array
			// of functions gives one component each.
			if (functions.Length == 1)
				values = functions[0].Calculate(values);
			else if (functions.Length > 0)
			{
				double[] input = values;
				values = new double[8];
				for (i = 0; i < functions.Length; i += 1)
					values[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(values, 0, rgb, 0, colorCount);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}
		/// <summary>
		/// Stream order is flag, x, y, then colour; the reader is byte-aligned after each vertex.
		/// </summary>
		internal int ReduceAssembly(TreeNodeTree vertex, PdfMatrix matrix, int colorCount)
		{
			int edgeFlag = ReadFlag();
			ReadPoint(ref vertex.fontToken, ref vertex.nextNode);
			matrix.TransformPoint(ref vertex.fontToken, ref vertex.nextNode);
			ReadColor(ref vertex.currentData, ref vertex.parentId, ref vertex.syncObjectCache, colorCount);

			reader.ByteAlign();
			return edgeFlag;
		}
		/// <summary>
		/// Reads vertices without flags into indices start to start+count-1; stops with false when
		/// data runs out, keeping vertices already read.
		/// </summary>
		internal bool UncheckTextFile(TreeNodeTree[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i += 1)
			{
				if (reader.NoMoreData)
					return false;

				ReadPoint(ref vertices[i].fontToken, ref vertices[i].nextNode);
				matrix.TransformPoint(ref vertices[i].fontToken, ref vertices[i].nextNode);
				ReadColor(ref vertices[i].currentData, ref vertices[i].parentId, ref vertices[i].syncObjectCache, colorCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

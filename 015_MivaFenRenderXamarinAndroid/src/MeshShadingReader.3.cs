/*
 * Decodes packed vertex records from a mesh shading stream into transformed coordinates and RGB
 * colors. Initialize must succeed before any read. It reads the bit widths and Decode ranges from
 * the stream dictionary and opens a BitStreamReader over the decoded data, and the read methods
 * share all of that state. Each vertex is read as coordinates, then color components, then the
 * reader moves to the next byte boundary. ReadVertex also reads a leading flag, while ReadVertices
 * does not.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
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
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal MeshShadingReader()
		{
		}

		internal bool NoMoreData
		{
			get { return this.reader.NoMoreData; }
		}

		internal bool Initialize(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			// A missing BitsPerCoordinate gives 0, which fails the check below. A missing
			// BitsPerComponent falls back to 10 bits and a missing BitsPerFlag to 1.
			this.bitsPerCoordinate = (int)((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)((PdfCosDictionary) stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
				return false;

			this.componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor stores components in a fixed array of 8 slots, so a larger count could not
			// fit.
			if (this.componentCount > 8)
				return false;

			// With functions, each vertex carries one input value instead of one value per color
			// component. This also shrinks the Decode array expected below.
			if (shading.Functions.Length > 0)
				this.componentCount = 1;

			// 1 << 32 does not fit in an int, so 32 bits uses -1, which ReadCoordinates casts to
			// uint 4294967295. For 8 bits the maximum is 255.
			this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? - 1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			var decode = ((PdfCosDictionary) stream)[PdfNames.Decode] as PdfCosArray;

			// Decode holds the x range, the y range, then a min/max pair per component. Three
			// components need 10 entries and one needs 6.
			if (decode == null || decode.Length != 4 + this.componentCount*2)
				return false;

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];

			for (var i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i*2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i*2 + 5);
			}

			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 0x3;
		}

		/// <summary>
		/// Maps each raw value linearly onto its Decode range. With 8 bits and a range of 0..100, a
		/// raw 51 gives 51*100/255 = 20.
		/// </summary>
		private void ReadCoordinates(ref double x, ref double y)
		{
			x = this.xMin +
						 (uint)this.reader.ReadBits(this.bitsPerCoordinate)*(this.xMax - this.xMin)/(uint)this.maxCoordinateValue;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate)*(this.yMax - this.yMin)/(uint)this.maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
		{
			int i;
			var components = new double[8];

			for (i = 0; i < this.componentCount; i++)
			{
				components[i] = this.componentMin[i] +
					  this.reader.ReadBits(this.bitsPerComponent)*(this.componentMax[i] - this.componentMin[i])/this.maxComponentValue;
			}

			var rgb = new byte[3];

			if (this.functions.Length > 0)
				components = this.functions[this.functions.Length - 1].Calculate(components);

			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorComponentCount);

			// ConvertToRgb fills bytes of 0..255, which are scaled here to 0..1.
			red = rgb[0]/255.0;
			green = rgb[1]/255.0;
			blue = rgb[2]/255.0;
		}

		internal int ReadVertex(StreamManager vertex, PdfMatrix matrix, int colorComponentCount)
		{
			int flag = this.ReadFlag();

			this.ReadCoordinates(ref vertex.lastWrapper, ref vertex.managerID);

			matrix.TransformPoint(ref vertex.lastWrapper, ref vertex.managerID);

			this.ReadColor(ref vertex.versionID, ref vertex.handlerPosition, ref vertex.lastQuery, colorComponentCount);

			// Every vertex record starts on a byte boundary, so leftover bits are skipped.
			this.reader.ByteAlign();

			return flag;
		}

		internal bool ReadVertices(StreamManager[] vertices, int startIndex, int count, PdfMatrix matrix,
									int colorComponentCount)
		{
			for (int i = startIndex; i < startIndex + count; i++)
			{
				// Returns false once the data runs out. Vertices already read keep their values.
				if (this.reader.NoMoreData)
					return false;

				this.ReadCoordinates(ref vertices[i].lastWrapper, ref vertices[i].managerID);

				matrix.TransformPoint(ref vertices[i].lastWrapper, ref vertices[i].managerID);

				this.ReadColor(ref vertices[i].versionID, ref vertices[i].handlerPosition,
					ref vertices[i].lastQuery, colorComponentCount);

				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

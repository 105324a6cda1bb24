using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// PdfGraphicShading renderer.
	/// </summary>
	internal class MeshShadingReader
	{
		/// <summary>
		/// Reads the packed vertex data of a mesh shading stream: flag, coordinates and colour per
		/// vertex, each vertex starting on a byte boundary.
		/// </summary>
		int bitsPerCoordinate = 0;     // bits per coordinate
		int bitsPerComponent = 0;
		int bitsPerFlag = 0;     // flag
		int colorComponentCount = 0;	// number of color comps
		int maxCoordinate = 0;     // (1 << bitsPerCoordinate) - 1
		int maxComponent = 0;  // (1 << bitsPerComponent) - 1
		double xMin = 0;     // xMin
		double xMax = 0;    // xMax
		double yMin = 0;     // yMin
		double yMax = 0;    // yMax
		double[] cMin = null; // cMin
		double[] cMax = null; // cMax
		PdfColorSpace colorSpace = null;
		PdfFunction[] functions = null;
		BitStreamReader reader = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeshShadingReader"/> class.
		/// </summary>
		internal MeshShadingReader()
		{

		}

		/// <summary>
		/// Gets a value indicating whether the current Shading stream has no more data.
		/// </summary>
		internal bool NoMoreData
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		/// <summary>
		/// Initializes internal data needed to read Shading stream.
		/// Returns true if Shading stream has valid format.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			var shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			// If BitsPerCoordinate or BitsPerComponent is missing or zero, Init rejects the
			// stream.
			this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.colorComponentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor gathers the components into a fixed array of 8.
			if (this.colorComponentCount > 8)
			{
				return false;
			}

			if (shading.Functions.Length != 0)
			{
				// With a function, each vertex carries one parametric value in place of colour
				// components.
				this.colorComponentCount = 1;
			}

			// At 32 bits the shift would overflow, so -1 is stored; ReadCoordinates reads it as
			// unsigned, 2^32 - 1.
			this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponent = (1 << this.bitsPerComponent) - 1;

			var decode = shadingStream[PdfNames.Decode] as PdfCosArray;

			// Decode needs x and y ranges plus one min, max pair per colour component; 3
			// components need 10 entries.
			if (decode == null || decode.Length != 4 + this.colorComponentCount * 2)
			{
				return false;
			}

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.cMin = new double[this.colorComponentCount];
			this.cMax = new double[this.colorComponentCount];

			for (int i = 0; i < this.colorComponentCount; i++)
			{
				this.cMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.cMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(shadingStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the two low bits of the flag are kept, so its values are 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly onto the Decode range: with 8 bits and range 0 to 100, a
			// raw 255 gives 100 and 51 gives 20.
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinate;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			var components = new double[8];

			for (i = 0; i < this.colorComponentCount; i++)
			{
				components[i] = this.cMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.cMax[i] - this.cMin[i]) / this.maxComponent;
			}

			var rgb = new byte[3];

			if (this.functions.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one
				// component.
				if (this.functions.Length == 1)
				{
					components = this.functions[0].Calculate(components);
				}
				else
				{
					var outputs = new double[8];
					for (int j = 0; j < this.functions.Length; j++)
					{
						outputs[j] = this.functions[j].Calculate(components)[0];
					}
					components = outputs;
				}
			}

			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag, the transformed coordinates and the color of a vertex.
		/// </summary>
		/// <returns>Returns the vertex flag.</returns>
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
		{
			var flag = this.ReadFlag();

			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			// Vertex data always starts on a byte boundary, so padding bits after the colour are
			// skipped.
			this.reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Reads the transformed coordinates and the colors of a range of vertices.
		/// Returns false if the stream ends before all vertices are read.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			// Reads vertices without flags, for callers whose layout has none per vertex.
			for (int i = start; i < start + length; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

/*
 * Reads bit-packed mesh shading vertices into MeshVertex positions and RGB colors. Initialize must
 * succeed first: it takes the bit widths and Decode ranges from the shading stream's dictionary
 * and creates the bit reader that every other member uses. A vertex is an optional flag, then two
 * coordinates scaled into the Decode range and mapped through the caller's matrix, then color
 * components that may pass through the shading functions before conversion to RGB, followed by
 * byte alignment.
 */
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class MeshShadingReader
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int colorComponentCount;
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

		internal bool EndOfData
		{
			get { return this.reader.NoMoreData; }
		}

		internal bool Initialize(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream shadingStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate defaults to 0, which the check below turns into a failed
			// Initialize.
			this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.colorComponentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed eight-slot buffer, so wider color spaces are
			// rejected.
			if (this.colorComponentCount > 8)
			{
				return false;
			}

			// When functions are present, the stream holds a single input value per vertex instead
			// of full color components.
			if (shading.Functions.Length != 0)
			{
				this.colorComponentCount = 1;
			}

			// In C# an int shift count uses only its low five bits, so 1 << 32 would give 1 and a
			// maximum of 0. Using -1 instead yields 4294967295 once ReadCoordinates casts it to
			// uint. For 8 bits the maximum is 255.
			this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			MivaFen.Core.Cos.PdfCosArray decode = shadingStream[PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// Decode holds the x range, the y range, then a min/max pair per component: three RGB
			// components need 10 numbers, and one function input needs 6.
			if (decode == null || decode.Length != 4 + this.colorComponentCount * 2)
			{
				return false;
			}

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.componentMin = new double[this.colorComponentCount];
			this.componentMax = new double[this.colorComponentCount];

			for (int index = 0; index < this.colorComponentCount; index++)
			{
				this.componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
				this.componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
			}

			this.reader = new BitStreamReader(shadingStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values map linearly onto the range: with 8 bits, raw 128 and x from 0 to 100, x
			// = 128 * 100 / 255, about 50.2.
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)maxCoordinateValue;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int index;
			double[] components = new double[8];

			for (index = 0; index < this.colorComponentCount; index++)
			{
				components[index] = this.componentMin[index] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / this.maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (this.functions.Length != 0)
			{
				// A single function yields all components; an array yields one component per
				// function.
				if (this.functions.Length == 1)
				{
					components = this.functions[0].Calculate(components);
				}
				else
				{
					double[] outputs = new double[8];
					for (index = 0; index < this.functions.Length; index++)
					{
						outputs[index] = this.functions[index].Calculate(components)[0];
					}
					components = outputs;
				}
			}

			// ConvertToRgb yields bytes 0 to 255, and dividing by 255 stores each channel as 0 to
			// 1.
			this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}
		/// <summary>
		/// Reads one flagged vertex into an existing MeshVertex and returns its flag. The alignment
		/// drops padding bits so the next vertex starts on a byte.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
			this.reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + length - 1] without reading flags, and
		/// every slot must already hold a MeshVertex. Returns false as soon as the data runs out,
		/// leaving earlier slots filled.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			for (int index = start; index < start + length; index++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
				matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
				this.ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, count);
				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

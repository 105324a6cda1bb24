/*
 * Decodes the packed vertex records of a mesh shading into transformed points with RGB colours.
 * Init reads the bit widths and Decode ranges from the shading's stream and must return true
 * before any read, because it creates the bit reader that all later reads share. ReadVertex reads
 * a flag, coordinates and colour. ReadVertices fills a run of existing vertices without flags and
 * returns false once data runs out. Colour values go through the shading's functions when present,
 * then through the colour space to RGB in the range 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MeshVertex
	{
		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
	}

	//Decodes vertex data of type 4–7 shadings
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
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool Init(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;
			if(stream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if(bitsPerCoordinate < 1 || bitsPerCoordinate > 32 || bitsPerComponent < 1 || bitsPerComponent > 16 || bitsPerFlag < 1 || bitsPerFlag > 32)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if(componentCount > 8)
			{
				//not supported
				return false;
			}

			if(shading.Functions.Length > 0)
			{
				// With functions, each vertex carries one value, and the function, or one function
				// per colour component, maps it to the colour components.
				componentCount = 1;
			}

			// At 32 bits, -1 becomes 4294967295 when cast to uint in ReadCoordinates, which is the
			// full range. With 8 bits the maximum is 255, so a raw 255 maps to xMax.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;
			// Without functions an RGB shading needs 4 + 3 * 2 = 10 entries. With functions,
			// componentCount is 1, so 6 entries are needed.
			if(decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for(var i = 0; i < componentCount; i++)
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

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always between 0 and 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			var i = 0;
			// Eight slots are enough because Init rejects more than eight components.
			var output = new double[8];
			for(; i < componentCount; i++)
			{
				// With 8 bits, min 0 and max 1, a raw 128 gives 128 / 255, about 0.502.
				output[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			var rgbOutput = new byte[3];
			if(functions.Length == 1) {
				output = functions[0].Calculate(output);
			} else if(functions.Length > 1) {
				var input = output;
				// Every function gets the same input and contributes its first result as one
				// output component.
				output = new double[functions.Length < 8 ? 8 : functions.Length];
				for(var j = 0; j < functions.Length; j++) {
					output[j] = functions[j].Calculate(input)[0];
				}
			}

			colorSpace.ConvertToRgb(output, 0, rgbOutput, 0, count);
			// Converts the RGB bytes to fractions, so 255 becomes 1.0.
			red = rgbOutput[0] / 255d;
			green = rgbOutput[1] / 255d;
			blue = rgbOutput[2] / 255d;
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
		{
			var output = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			// The vertex is transformed at once, so callers only ever see transformed coordinates.
			matrix.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);
			// Each vertex record starts on a byte boundary; without this, leftover bits would
			// shift the next vertex.
			reader.ByteAlign();

			return output;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			// The array slots must already hold MeshVertex instances. No flag is read here, unlike
			// ReadVertex.
			for(var i = start; i < start + length; i++)
			{
				if(reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

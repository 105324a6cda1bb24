/*
 * Reads vertex data for mesh shadings from a PDF shading stream. Init must run first: it reads bit
 * widths and the Decode ranges from the stream dictionary and opens a bit reader on the decoded
 * stream. ReadVertex and ReadVertices then share that reader, reading packed coordinates and
 * colour components in sequence. They map each value into its Decode range, transform the point by
 * the given matrix and turn the colour into RGB values from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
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
		private PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;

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
		

		/// <summary>
		/// Returns false, with fields only partly set, if the shading is not a stream, either bit
		/// width is zero, the colour space has more than 8 components, or the Decode array has the
		/// wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading)
     	{
      		PdfCosStream cosObject = shading.CosShading as PdfCosStream;

      		if (cosObject == null)
      		{
       			return false;
      		}

      		bitsPerCoordinate = (int)cosObject.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
      		bitsPerComponent = (int)cosObject.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
      		bitsPerFlag = (int)cosObject.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

      		if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
      		{
       			return false;
      		}

      		componentCount = shading.ColorSpace.ColorComponentCount;

      		if (componentCount > 8)
      		{
       			return false;
      		}

	  		// With shading functions present, each vertex carries one parametric value that the
	  		// functions later turn into colour, so only one component is read.
	  		if (shading.Functions.Length > 0)
      		{
        		componentCount = 1;
      		}

      		// For 32 bits the shift would overflow, so -1 is stored; as a uint in ReadCoordinates
      		// it becomes uint.MaxValue, the largest 32-bit value.
      		maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
      		maxComponentValue = (1 << bitsPerComponent) - 1;

      		var decodePackage = cosObject[PdfNames.Decode] as PdfCosArray;

      		if (decodePackage == null || decodePackage.Length != 4 + (componentCount * 2))
      		{
       			return false;
      		}

      		xMin = decodePackage.GetElementAsNumber(0);
      		xMax = decodePackage.GetElementAsNumber(1);

      		yMin = decodePackage.GetElementAsNumber(2);
      		yMax = decodePackage.GetElementAsNumber(3);

      		componentMin = new double[componentCount];
      		componentMax = new double[componentCount];

      		for (var i = 0; i < componentCount; i++)
      		{
       			componentMin[i] = decodePackage.GetElementAsNumber((i * 2) + 4);
       			componentMax[i] = decodePackage.GetElementAsNumber((i * 2) + 5);
      		}

      		reader = new BitStreamReader(cosObject.DecodedStream);
      		reader.Init();

      		colorSpace = shading.ColorSpace;
      		functions = shading.Functions;

      		return true;
     	}
		
		private int ReadFlag()
		{
			// Only the low two bits of the flag are kept.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// A raw value r maps linearly into [min, max]. Example: 8 bits (max 255), xMin 0, xMax
			// 100, r = 51 gives x = 20.
			x = xMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue);
			y = yMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			// Eight slots match the limit Init places on the component count.
			var value = new double[8];

			for (var i = 0; i < componentCount; i++)
			{
				value[i] = componentMin[i] + ((reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponentValue);
			}

			var result = new byte[3];

			// A single function gets all the decoded values at once; with several, each is given
			// the same input and supplies one output component.
			if (functions.Length == 1)
			{
				value = functions[0].Calculate(value);
			}
			else if (functions.Length > 1)
			{
				var input = value;
				value = new double[8];

				for (var i = 0; i < functions.Length; i++)
				{
					value[i] = functions[i].Calculate(input)[0];
				}
			}

			// The colour space writes RGB bytes, which are scaled to the 0–1 range below.
			colorSpace.ConvertToRgb(value, 0, result, 0, colorCount);

			red = result[0] / 255.0;
			green = result[1] / 255.0;
			blue = result[2] / 255.0;
		}

		/// <summary>
		/// The order is flag, coordinates, colour, then byte alignment, so each vertex starts on a
		/// byte boundary. The point is transformed by the matrix before the colour is read, and the
		/// flag is returned to the caller.
		/// </summary>
		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount)
		{
			var flag = ReadFlag();

			ReadCoordinates(ref vertex.X, ref vertex.Y);

			matrix.TransformPoint(ref vertex.X, ref vertex.Y);

			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Unlike ReadVertex, no flag is read. Each vertices[i] must already be an object. On
		/// running out of data it returns false, leaving the vertices read so far filled in.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (var i = start; i < start + count; i++)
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

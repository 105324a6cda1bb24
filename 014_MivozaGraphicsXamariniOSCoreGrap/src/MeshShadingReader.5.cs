/*
 * Reads a PDF mesh-shading stream of packed bit fields and decodes each vertex into transformed
 * coordinates and an RGB color in the range 0 to 1. Init must return true before any read. It
 * takes the bit widths and Decode ranges from the stream dictionary and opens the BitStreamReader
 * that every later read shares. ReadVertex reads a flag followed by a vertex, while ReadVertices
 * reads a run of vertices without flags. Each vertex ends on a byte boundary.
 */
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class MeshShadingReader
	{
		private int bitsPerCoordinate;
		
		private int bitsPerComponent;
		
		private int bitsPerFlag;
		
		private int componentCount;
		
		/// <summary>
		/// The largest raw sample, used as the divisor that maps raw values onto the Decode ranges.
		/// </summary>
		private int maxCoordinateValue;
		
		private int maxComponentValue;
		
		private double minX, maxX, minY, maxY;
		
		private double[] minComponents;
		
		private double[] maxComponents;

		private PdfColorSpace colorSpace;
		
		private PdfFunction[] functions;
		
		private BitStreamReader reader;
		
		internal MeshShadingReader()
		{
		}
		
		internal bool EndOfData
		{
			get 
			{
				return reader.NoMoreData;
			}
		}
		
		/// <summary>
		/// Returns false, leaving the reader unusable, when the shading is not a stream, a bit
		/// width is zero, there are more than 8 color components, or Decode has the wrong length.
		/// </summary>
		internal bool Init(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			bitsPerCoordinate = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
				return false;

			// With functions, each vertex carries a single parametric value, so Decode has 6
			// entries: the x range, the y range and the parameter range.
			if (shading.Functions.Length > 0)
				componentCount = 1;

			// In C#, an int shift by 32 wraps to a shift by 0, so 32 bits is handled separately.
			// Here -1 becomes 4294967295 once it is cast to uint.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			PdfCosArray array = stream[PdfNames.Decode] as PdfCosArray;

			if (array == null || array.Length != 4 + componentCount * 2)
				return false;

			minX = array.GetElementAsNumber(0);
			maxX = array.GetElementAsNumber(1);
			minY = array.GetElementAsNumber(2);
			maxY = array.GetElementAsNumber(3);
			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];
			
			for (int i = 0; i < componentCount; i++)
			{
				minComponents[i] = array.GetElementAsNumber((i * 2) + 4);
				maxComponents[i] = array.GetElementAsNumber((i * 2) + 5);
			}

			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}
		
		private int ReadFlag()
		{
			// Keeps only the low two bits, so the flag is always between 0 and 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}
		
		private void ReadCoordinates(ref double x, ref double y)
		{
			// With 8 bits and an x range of 0 to 100, a raw value of 255 gives 100 and a raw value
			// of 0 gives minX. The uint casts keep 32-bit samples unsigned.
			x = minX + (uint) reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint) maxCoordinateValue;
			y = minY + (uint) reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint) maxCoordinateValue;
		}
		
		private void ReadColor(ref double red, ref double green, ref double blue, int colorOptions)
		{
			int i;
			// Eight slots match the component limit enforced by Init.
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
			}
			
			byte[] rgb = new byte[3];
			// A single function maps the parameter to every component; when there are several,
			// each function supplies one component.
			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length > 1)
			{
				double[] outputs = new double[8];
				for (i = 0; i < functions.Length; i++)
					outputs[i] = functions[i].Calculate(components)[0];
				components = outputs;
			}

			// ConvertToRgb yields bytes from 0 to 255, which are scaled here to the range 0 to 1.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
			red = rgb[0] / 255.0d;
			green = rgb[1] / 255.0d;
			blue = rgb[2] / 255.0d;
		}
		
		/// <summary>
		/// Returns the flag that precedes the vertex. The position is transformed by matrix before
		/// the color is read.
		/// </summary>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorOptions)
		{
			int returnValue = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorOptions);
			reader.ByteAlign();
			return returnValue;
		}
		
		/// <summary>
		/// Fills slots start through start+count-1 without reading flags. It returns false if the
		/// data ends first, leaving any earlier slots already filled. Every slot must hold a
		/// non-null MeshVertex.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorOptions)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
					return false;

				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorOptions);
				reader.ByteAlign();
			}
			
			return true;
		}
	}
}

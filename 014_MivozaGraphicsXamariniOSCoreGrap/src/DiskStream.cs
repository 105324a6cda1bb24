/*
 * Decodes the packed vertex stream of a mesh shading. Init reads the bit widths, the Decode
 * ranges, the color space and the functions from the shading's stream, then opens a bit reader. It
 * must return true before any read, because _input is null until then. DisposePane reads one
 * vertex that starts with an edge flag, and RebuildContext reads a run of vertices without flags.
 * Each vertex is transformed by the matrix and starts on a byte boundary.
 */
using MivaFen.PdfFunctions;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class DiskStream
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int colorComponents;
		int coordMaxValue;
		int compMaxValue;
		double xRangeMin;
		double xRangeMax;
		double yRangeMin;
		double yRangeMax;
		double[] compRangeMin;
		double[] compRangeMax;
		
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		
		BitStreamReader _input;
		
		internal bool NoMoreData {
			get {
				return _input.NoMoreData;
			}
		}
		
		internal bool Init (GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;
			
			// BitsPerCoordinate defaults to 0, which makes Init fail at the check below unless the
			// key is present.
			bitsPerCoordinate = (int) stream.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate,0);
			bitsPerComponent = (int) stream.GetKeyValueAsNumber (PdfNames.BitsPerComponent,10);
			bitsPerFlag = (int) stream.GetKeyValueAsNumber (PdfNames.BitsPerFlag,1);
			
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;
			
			colorComponents = shading.ColorSpace.ColorComponentCount;
			// ReadColor stores components in a fixed array of 8.
			if (colorComponents > 8)
				return false;
			
			
			// When functions are present, the stream carries a single parametric value per vertex
			// instead of the color-space components.
			if (shading.Functions.Length != 0)
				colorComponents = 1;
			// Setting the value to -1 at 32 bits avoids an overflowing shift. Cast to uint when
			// reading coordinates, it becomes 4294967295.
			coordMaxValue = bitsPerCoordinate == 32 ? - 1 : (1 << bitsPerCoordinate) - 1;
			compMaxValue = (1 << bitsPerComponent) - 1;
			
			PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;
			
			// The array needs x and y ranges plus a min/max pair per component. With 3 components
			// that is 4 + 6 = 10 entries.
			if (decodeArray == null || decodeArray.Length != 4 + colorComponents * 2)
				return false;
			
			xRangeMin = decodeArray.GetElementAsNumber (0);
			xRangeMax = decodeArray.GetElementAsNumber (1);
			yRangeMin = decodeArray.GetElementAsNumber (2);
			yRangeMax = decodeArray.GetElementAsNumber (3);
			
			compRangeMin = new double[colorComponents];
			compRangeMax = new double[colorComponents];
			
			for (int i = 0; i < colorComponents; i++) {
				compRangeMin [i] = decodeArray.GetElementAsNumber (i * 2 + 4);
				compRangeMax [i] = decodeArray.GetElementAsNumber (i * 2 + 5);
			}
			
			_input = new BitStreamReader (stream.DecodedStream);
			_input.Init ();
			
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			
			return true;
		}
		
		int ReadFlag ()
		{
			// Only the low two bits are kept, giving flag values 0 to 3.
			return _input.ReadBits (bitsPerFlag) & 3;
		}
		
		void ReadCoordinates (ref double x, ref double y)
		{
			// Scales the raw integer into its Decode range. With 8 bits, raw 255 gives xRangeMax
			// and raw 0 gives xRangeMin.
			x = xRangeMin + (uint)_input.ReadBits (bitsPerCoordinate) * (xRangeMax - xRangeMin) / (uint)coordMaxValue;
			y = yRangeMin + (uint)_input.ReadBits (bitsPerCoordinate) * (yRangeMax - yRangeMin) / (uint)coordMaxValue;
		}
		
		void ReadColor (ref double r, ref double g, ref double b, int count)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < colorComponents; i++)
				components [i] = compRangeMin [i] + _input.ReadBits (bitsPerComponent) * (compRangeMax [i] - compRangeMin [i]) / compMaxValue;
			
			byte[] rgb = new byte[3];
			// A single function returns all components at once. With several functions, each one
			// gives one output component from the same input.
			if (functions.Length == 1)
				components = functions [0].Calculate (components);
			else if (functions.Length > 1) {
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
					components [i] = functions [i].Calculate (input) [0];
			}
			
			colorSpace.ConvertToRgb (components, 0, rgb, 0, count);
			// The RGB bytes are rescaled to 0..1.
			r = rgb [0] / 255d;
			g = rgb [1] / 255d;
			b = rgb [2] / 255d;
		}
		
		internal int DisposePane (PageCollection vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag ();
			ReadCoordinates (ref vertex.x, ref vertex.y);
			matrix.TransformPoint (ref vertex.x, ref vertex.y);
			ReadColor (ref vertex.r, ref vertex.g, ref vertex.b, count);
			_input.ByteAlign ();
			return flag;
		}
		
		internal bool RebuildContext (PageCollection[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
		{
			// Returns false as soon as the data runs out, which leaves the vertices read so far in
			// place.
			for (int i = start; i < start + vertexCount; i++) {
				if (_input.NoMoreData)
					return false;
				
				ReadCoordinates (ref vertices [i].x, ref vertices [i].y);
				matrix.TransformPoint (ref vertices [i].x, ref vertices [i].y);
				ReadColor (ref vertices [i].r, ref vertices [i].g, ref vertices [i].b, count);
				_input.ByteAlign ();
			}
			return true;
		}
	}
}

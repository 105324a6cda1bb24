/*
 * Reads mesh-shading vertices from a PDF shading stream: each vertex has coordinates in the
 * shading space and a color turned into RGB. LoadDeployment must succeed first, because it reads
 * the bit widths and the Decode ranges and creates the bit reader that every other member uses.
 * HideDisk then reads one vertex that starts with a flag, and HideQueue fills a run of vertices
 * that have no flags. Points are mapped through the given matrix, and colors are decoded through
 * the optional functions and the color space before the RGB values are stored as 0..1 doubles.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp {
	internal class ReferenceEventArgs {
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;

		private double minX;
		private double maxX;
		private double minY;
		private double maxY;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		internal ReferenceEventArgs()
			{
			}

		/// <summary>
		/// True once the reader has no more data. It is only meaningful after a successful
		/// LoadDeployment, since the reader is created there.
		/// </summary>
		internal bool SplitTemplate
			{
			get {
				return reader.NoMoreData;
				}
			}

		/// <summary>
		/// Returns false if the shading is not a stream, a bit width is zero, there are more than 8
		/// components, or the Decode array has the wrong length. Fields set before such a failure
		/// are not rolled back.
		/// </summary>
		internal bool LoadDeployment(GraphicShading shading)
			{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
				return false;
			// Get the vertex data parameters
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			// BitsPerCoordinate defaults to 0 here, so a stream without that key is rejected.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
				return false;
			componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit of 8 matches the fixed 8-slot component buffer in ReadColor.
			if (componentCount > 8)
				return false;
			// With functions present, each vertex carries a single input value for the functions
			// instead of one value per color component.
			if (shading.Functions.Length != 0)
				componentCount = 1;
			// This is the largest raw coordinate: 16 bits gives 65535. For 32 bits, -1 is used
			// because 1 << 32 wraps in int; ReadCoordinates casts it to uint, which gives
			// 4294967295.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// The array holds x and y ranges followed by one min/max pair per component; e.g.
			// three components need 4 + 6 = 10 numbers, and the one-value function case needs 6.
			if (decode == null || decode.Length != 4 + componentCount * 2)
				return false;
			minX = decode.GetElementAsNumber(0);
			maxX = decode.GetElementAsNumber(1);
			minY = decode.GetElementAsNumber(2);
			maxY = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++) {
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
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
			}

		private void ReadCoordinates(ref double x, ref double y)
			{
			// Raw values are mapped linearly onto the Decode range; e.g. 16 bits, raw 32768 and a
			// range of 0..100 give about 50.0008. The uint casts keep 32-bit raw values and the
			// 32-bit maximum from being read as negative.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinate;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinate;
			}

		private void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
			{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
				{
				// A raw value of 0 maps to componentMin and maxComponent maps to componentMax;
				// e.g. 8 bits, raw 255 with range 0..1 gives 1.0.
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
				}
			byte[] rgb = new byte[3];
			// With one function, its whole output replaces the inputs. With several functions,
			// each one takes the same inputs and contributes only its first output to its own
			// slot.
			if (functions.Length == 1)
				{
				// A single function gives all components.
				components = functions[0].Calculate(components);
				}
			else if (functions.Length != 0)
				{
				// One function per component, each giving one output.
				double[] input = components;
				components = new double[8];
				for (i = 0; i < functions.Length; i++)
					{
					components[i] = functions[i].Calculate(input)[0];
					}
				}
			// pixelCount is passed through to the color space unchanged, and the resulting 0..255
			// bytes are scaled to 0..1.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, pixelCount);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
			}

		/// <summary>
		/// Reads in stream order: flag, x and y, then color. The point is transformed by the matrix
		/// before it is stored, and each vertex ends with ByteAlign. The return value is the flag.
		/// The vertex gets x and y in currentCaption and filterCount, and red, green and blue in
		/// filterInitialized, keywordsInstance and queryHeader.
		/// </summary>
		internal int HideDisk(TeltanexToken vertex, PdfMatrix matrix, int pixelCount)
			{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.currentCaption, ref vertex.filterCount);
			// Apply the transformation matrix
			matrix.TransformPoint(ref vertex.currentCaption, ref vertex.filterCount);
			ReadColor(ref vertex.filterInitialized, ref vertex.keywordsInstance, ref vertex.queryHeader, pixelCount);
			reader.ByteAlign();
			return flag;
			}

		/// <summary>
		/// Fills vertices start through start+count-1, each without a flag. Returns false as soon
		/// as data runs out, which leaves the vertices already read in place and the rest
		/// unchanged.
		/// </summary>
		internal bool HideQueue(TeltanexToken[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
			{
			for (int i = start; i < start + count; i++) {
				if (reader.NoMoreData)
					return false;
				ReadCoordinates(ref vertices[i].currentCaption, ref vertices[i].filterCount);
				// Apply the transformation matrix
				matrix.TransformPoint(ref vertices[i].currentCaption, ref vertices[i].filterCount);
				// Get the color
				ReadColor(ref vertices[i].filterInitialized, ref vertices[i].keywordsInstance, ref vertices[i].queryHeader, pixelCount);
				reader.ByteAlign();
				}
			return true;
			}
		}
	}

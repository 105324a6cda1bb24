/*
 * Decodes the vertices of a mesh shading from its PDF stream into transformed points with RGB
 * colors. DeployPage must succeed first. It reads the bit widths and Decode ranges from the stream
 * dictionary and opens the bit reader that every later read shares. PrintPage reads one vertex
 * preceded by its flag, and SearchDrive reads a run of vertices with no flags. Both scale the raw
 * values by the Decode ranges, map the point through the given matrix, and turn the color into RGB
 * from 0 to 1, going through the shading's functions when there are any.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds one decoded vertex: timerPosition and parentContainer get the transformed x and y, and
	/// uriCount, pathToken and messagePosition get red, green and blue from 0 to 1.
	/// </summary>
	internal class ProjectInfo
	{
		internal double timerPosition;
		internal double parentContainer;
		internal double uriCount;
		internal double pathToken;
		internal double messagePosition;
	}
	internal class PaneDictionary
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentCount;
		int maxCoordinateValue;
		int maxComponentValue;
		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] componentMin;
		double[] componentMax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader reader;
		/// <summary>
		/// Becomes true once the shared bit reader has no data left.
		/// </summary>
		internal bool GenerateSolution { get { return reader.NoMoreData; } }
		/// <summary>
		/// Returns false when the shading is not a stream, when a bit width is zero, when there are
		/// more than 8 components, or when the Decode array is missing or the wrong length.
		/// </summary>
		internal bool DeployPage(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null) { return false; }
			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor decodes into a fixed buffer of 8 entries, so larger color spaces are
			// refused here.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one input value instead of a full set of color
			// components.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// With 32 bits the shift would wrap, so -1 is kept here; ReadCoordinates reads it as
			// unsigned, which divides coordinates by 2^32-1.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
			// The array needs x and y ranges plus one min/max pair per component: 10 entries for
			// RGB without functions, 6 with functions.
			if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2) { return false; }
			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				componentMin[componentIndex] = decodeArray.GetElementAsNumber(componentIndex * 2 + 4);
				componentMax[componentIndex] = decodeArray.GetElementAsNumber(componentIndex * 2 + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}
		int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x03;
		}
		void ReadCoordinates(ref double x, ref double y)
		{
			// Example: with 8 bits the maximum is 255, so a raw 255 over a range of 0 to 100 gives
			// x = 100.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int componentIndex;
			double[] components = new double[8];
			for (componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				// Example: with 8 bits, a raw 51 over a range of 0 to 1 gives 51 * 1 / 255 = 0.2.
				components[componentIndex] = componentMin[componentIndex] + reader.ReadBits(bitsPerComponent) * (componentMax[componentIndex] - componentMin[componentIndex]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			if (functions.Length != 0)
			{
				// A single function yields all components; otherwise each function yields one
				// component. The output replaces the decoded components before the RGB conversion.
				if (functions.Length == 1)
				{
					components = functions[0].Calculate(components);
				}
				else
				{
					double[] outputs = new double[functions.Length];
					for (int functionIndex = 0; functionIndex < functions.Length; functionIndex++)
					{
						outputs[functionIndex] = functions[functionIndex].Calculate(components)[0];
					}
					components = outputs;
				}
			}

			// The count parameter is passed to the conversion unchanged.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int PrintPage(ProjectInfo vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.timerPosition, ref vertex.parentContainer);
			matrix.TransformPoint(ref vertex.timerPosition, ref vertex.parentContainer);
			ReadColor(ref vertex.uriCount, ref vertex.pathToken, ref vertex.messagePosition, count);
			// Drops any leftover bits so that the next vertex starts on a byte boundary.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads vertexCount flagless vertices into the array from startIndex, and the entries must
		/// already exist. Returns false as soon as the data runs out, leaving the earlier entries
		/// filled.
		/// </summary>
		internal bool SearchDrive(ProjectInfo[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int vertexIndex = startIndex; vertexIndex < startIndex + vertexCount; vertexIndex++)
			{
				if (reader.NoMoreData) { return false; }
				ReadCoordinates(ref vertices[vertexIndex].timerPosition, ref vertices[vertexIndex].parentContainer);
				matrix.TransformPoint(ref vertices[vertexIndex].timerPosition, ref vertices[vertexIndex].parentContainer);
				ReadColor(ref vertices[vertexIndex].uriCount, ref vertices[vertexIndex].pathToken, ref vertices[vertexIndex].messagePosition, count);
				reader.ByteAlign();
			}
			return true;
		}

	}
}

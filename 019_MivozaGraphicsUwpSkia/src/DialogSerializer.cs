using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// Unpacks a mesh shading's encoded bit stream for rendering by a drawing surface.
	/// </summary>
	internal
	#if MIVOZA_INTERNALS_VISIBLE
	public
	#endif
	class
	MeshShadingDecoder
	{
		// These values are from the current shading object
		private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, maxComponentValue, componentCount;
		private int maxCoordinateValue;
		private double xMin, xMax, yMin, yMax;
		private double[] componentMin, componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader bitReader;

		/// <summary>
		/// Gets a <see cref="bool"/> which indicates that we have reached the end of bit stream.
		/// </summary>
		internal bool IsEndOfStream
		{
			get
			{
				return bitReader.NoMoreData;
			}
		}

		/// <summary>
		/// Retrieves values from the Shading's owning object.
		/// </summary>
		/// <param name="shading">The <see cref="GraphicShading"/> which contains the mesh</param>
		/// <returns>A <see cref="bool"/> value which indicates whether method successfully retrives mesh values.</returns>
		internal bool Initialize(GraphicShading shading)
		{
			if (!(shading.CosShading is PdfCosStream meshStream))
			{
				return false;
			}

			bitsPerCoordinate = (int) meshStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) meshStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) meshStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			if (componentCount > 8)
			{
				return false;
			}
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// 2^bits_per_coordinate - 1
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : ~(-1 << bitsPerCoordinate);

			// 2^bits_per_component - 1
			maxComponentValue = ~(-1 << bitsPerComponent);

			// Read decode array from Mesh shading Stream Dictionary.
			PdfCosArray decodeArray = meshStream[PdfNames.Decode] as PdfCosArray;
			if (decodeArray == null || decodeArray.Length != (4 + componentCount * 2))
			{
				return false;
			}

			// Get decode values from the Mesh shading Stream Dictionary.
			xMin = decodeArray.GetElementAsNumber(0);
			xMax = decodeArray.GetElementAsNumber(1);
			yMin = decodeArray.GetElementAsNumber(2);
			yMax = decodeArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			// Create the Bit Stream Reader on the decoded Stream of the Mesh shading.
			bitReader = new BitStreamReader(meshStream.DecodedStream);
			bitReader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		// Get the next flag from the mesh shading
		private int ReadFlag()
		{
			var value = bitReader.ReadBits(bitsPerFlag) & 0x03;
			return value;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			x = xMin + ((uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
			y = yMin + ((uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
		}

		private void ReadColor(ref double r, ref double g, ref double b, int count)
		{
			// Get Values from bit Stream
			double[] values = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				values[i] = componentMin[i] + (bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
			}

			byte[] rgb = new byte[3];

			// A single function gives all components; otherwise each function gives one component.
			if (functions.Length == 1)
			{
				values = functions[0].Calculate(values);
			}
			else if (functions.Length > 1)
			{
				double[] outputs = new double[functions.Length];
				for (int i = 0; i < functions.Length; i++)
				{
					outputs[i] = functions[i].Calculate(values)[0];
				}
				values = outputs;
			}

			colorSpace.ConvertToRgb(values, 0, rgb, 0, count);

			r = rgb[0] / (double) 255;
			g = rgb[1] / (double) 255;
			b = rgb[2] / (double) 255;
		}

		/// <summary>
		/// Decodes a vertex from the mesh.
		/// </summary>
		/// <param name="vertex">Returns a <see cref="MeshVertex"/> which contains x and y coordinates of the vertex in DeviceSpace and its RGB color.</param>
		/// <param name="baseMatrix">Current Coordinate Transformation Matrix</param>
		/// <param name="count"></param>
		/// <returns>int: the number of the next flag in the mesh.</returns>
		internal int ReadVertex(MeshVertex vertex, PdfMatrix baseMatrix, int count)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			baseMatrix.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, count);
			bitReader.ByteAlign();
			return flag;
		}

		internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int vertexCount, PdfMatrix baseMatrix, int count)
		{
			for (int i = startIndex; i < startIndex + vertexCount; ++i)
			{
				if (bitReader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				baseMatrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, count);
				bitReader.ByteAlign();
			}
			return true;
		}
	}
}

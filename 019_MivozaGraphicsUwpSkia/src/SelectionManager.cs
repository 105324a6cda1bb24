using MivaFen.Graphics;
using MivaFen.Graphics.Colorspaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// Mesh shading vertex data reader.
	/// </summary>
	internal class SelectionManager
	{
		#region private fields

		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int colorComponentCount;

		private int maxCoordinate;

		private int maxComponent;

		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;

		#endregion

		#region internal methods

		internal SelectionManager()
		{ }

		#endregion

		#region internal properties

		/// <summary>
		/// Gets a value indicating whether the shading data stream is exhausted.
		/// </summary>
		internal bool PrintDrive
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Initializes the reader from the mesh shading stream.
		/// </summary>
		/// <param name="shading">The mesh shading.</param>
		/// <returns>True, if the shading parameters are valid.</returns>
		internal bool CopyStream(GraphicShading shading)
		{
			// Unpack Type 4 shading information //Type 6, Type7
			// parameters

			PdfCosStream stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0) return false;

			colorComponentCount = shading.ColorSpace.ColorComponentCount;
			if (colorComponentCount > 8) return false;

			// With a function, each vertex carries a single parametric value t instead of a full
			// colour.
			if (shading.Functions.Length != 0)
				colorComponentCount = 1;

			// At 32 bits, 1 << 32 wraps to 1 in C#, so the shift cannot be used to get the
			// maximum. -1 is stored instead; ReadCoordinates reads it unsigned, as 2^32 - 1.
			maxCoordinate = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
			maxComponent = (1 << this.bitsPerComponent) - 1;

			// Construct an input data stream
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

			// Decode holds xmin, xmax, ymin and ymax, followed by a min/max pair for each
			// component. For example, 3 components need 4 + 6 = 10 entries.
			if (decode == null || decode.Length != 4 + colorComponentCount * 2)
				return false;

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);

			componentMin = new double[colorComponentCount];
			componentMax = new double[colorComponentCount];

			for (int i = 0; i < colorComponentCount; i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;

			functions = shading.Functions;

			return true;
		}

		/// <summary>
		/// Reads the edge flag.
		/// </summary>
		/// <returns>The edge flag.</returns>
		private int ReadFlag()
		{
			// Get edge flag
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		/// <summary>
		/// Reads the vertex coordinates.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		private void ReadCoordinates(ref double x, ref double y)
		{
			// Get coordinates
			x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}

		/// <summary>
		/// Reads the vertex color and converts it to RGB.
		/// </summary>
		/// <param name="red">The red component.</param>
		/// <param name="green">The green component.</param>
		/// <param name="blue">The blue component.</param>
		/// <param name="count">The count passed to the color conversion.</param>
		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			// Sized 8 to match the component limit checked in CopyStream.
			double[] components = new double[8];

			// Get color components
			for (i = 0; i < this.colorComponentCount; i++)
			{
				components[i] = componentMin[i] + (double)reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			}

			byte[] rgb = new byte[3];

			if (functions.Length == 1)
				components = functions[0].Calculate(components);
			else if (functions.Length > 1)
			{
				double[] input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
					components[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

			// rescale into 0 .. 1 range
			red = (double)rgb[0] / 255.0;
			green = (double)rgb[1] / 255.0;
			blue = (double)rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the vertex.
		/// </summary>
		/// <param name="vertex">The vertex to fill.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="count">The count passed to the color conversion.</param>
		/// <returns>The edge flag.</returns>
		internal int EditSelection(AspectQueue vertex, PdfMatrix matrix, int count)
		{
			int edgeFlag = ReadFlag();

			ReadCoordinates(ref vertex.nameMap, ref vertex.currentHandler);
			matrix.TransformPoint(ref vertex.nameMap, ref vertex.currentHandler);

			ReadColor(ref vertex.containerInstance, ref vertex.pathMap, ref vertex.handlerList, count);

			reader.ByteAlign();

			return edgeFlag;
		}

		/// <summary>
		/// Reads a sequence of vertices without edge flags.
		/// </summary>
		/// <param name="vertices">The vertices.</param>
		/// <param name="startIndex">The start vertex.</param>
		/// <param name="vertexCount">The vertex count.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="count">The count passed to the color conversion.</param>
		/// <returns>True, if read data correctly.</returns>
		internal bool ShowStub(AspectQueue[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
		{
			for (int index = startIndex; index < startIndex + vertexCount; index++)
			{
				if (reader.NoMoreData) return false;

				ReadCoordinates(ref vertices[index].nameMap, ref vertices[index].currentHandler);
				matrix.TransformPoint(ref vertices[index].nameMap, ref vertices[index].currentHandler);

				ReadColor(ref vertices[index].containerInstance, ref vertices[index].pathMap, ref vertices[index].handlerList, count);

				reader.ByteAlign();
			}

			return true;
		}

		#endregion
	}
}

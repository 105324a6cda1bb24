/*
 * Decodes a PDF shading stream of per-vertex records into device-space points with RGB colours.
 * BatchBuildSolution must succeed first: it reads the bit widths and the Decode ranges, and opens
 * the bit reader whose position every later read shares. SearchSelection then reads one vertex
 * preceded by its flag, and CloseStore reads a run of vertices without flags. Coordinates pass
 * through the matrix, and colour values go through any functions and then the colour space.
 */
namespace MivaFen.Render.Xamarin.Mac {
	
	internal class BuilderFactory 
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
		/// <summary>
		/// Hold one range per colour value read from the stream, taken from the Decode array after
		/// the four coordinate entries.
		/// </summary>
		double[] componentMin;
		double[] componentMax;

		MivaFen.Graphics.PdfColorSpace colorSpace;
		MivaFen.PdfFunctions.PdfFunction[] functions;

		MivaFen.Core.BitStreamReader bitReader;

		internal BuilderFactory()
		{
		}

		internal bool ShowComponent
		{
			get { return bitReader.NoMoreData; }
		}

		/// <summary>
		/// Returns false when the shading is not a stream, a coordinate or component width is zero,
		/// there are more than 8 components, or the Decode array has the wrong length. In those
		/// cases the bit reader stays unset.
		/// </summary>
		internal bool BatchBuildSolution(MivaFen.Rendering.Core.GraphicShading graphicShading)
		{
			var cosStream = graphicShading.CosShading as MivaFen.Core.Cos.PdfCosStream;

			if(cosStream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = graphicShading.ColorSpace.ColorComponentCount;

			if(componentCount > 8)
			{
				return false;
			}

			// With functions, the stream carries a single parametric value per vertex instead of
			// one value per colour component.
			if (graphicShading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// A 32-bit width gives -1, which the uint cast in ReadCoordinates turns into
			// 4294967295. For 8 bits the result is 255.
			maxCoordinateValue = (bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : -1;
			maxComponentValue = (1 << bitsPerComponent) - 1;

			var cosDecodeArray = cosStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

			// For example, 3 components need 4 + 3 * 2 = 10 entries: x range, y range, then a
			// min/max pair per component.
			if(cosDecodeArray == null || cosDecodeArray.Length != (4 + componentCount * 2))
			{
				return false;
			}

			xMin = cosDecodeArray.GetElementAsNumber(0);
			xMax = cosDecodeArray.GetElementAsNumber(1);
			yMin = cosDecodeArray.GetElementAsNumber(2);
			yMax = cosDecodeArray.GetElementAsNumber(3);
			
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = cosDecodeArray.GetElementAsNumber((i * 2) + 4);
				componentMax[i] = cosDecodeArray.GetElementAsNumber((i * 2) + 5);
			}

			bitReader = new MivaFen.Core.BitStreamReader(cosStream.DecodedStream);
			bitReader.Init();
			colorSpace = graphicShading.ColorSpace;
			functions = graphicShading.Functions;

			return true;
		}

		int ReadFlag()
		{
			return bitReader.ReadBits(bitsPerFlag) & 0x03;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly into the decode range. With 8 bits, a raw 128 and an x
			// range of 0 to 100 gives 128 * 100 / 255 ≈ 50.2.
			x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			// Sized 8 to match the component limit checked in BatchBuildSolution.
			double[] components = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (functions.Length > 0)
			{
				// A single function turns the decoded value into colour components; otherwise
				// each function yields one colour component.
				if (functions.Length == 1)
				{
					components = functions[0].Calculate(components);
				}
				else
				{
					double[] outputs = new double[functions.Length];
					for (int j = 0; j < functions.Length; j++)
					{
						outputs[j] = functions[j].Calculate(components)[0];
					}
					components = outputs;
				}
			}

			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

			red = (rgb[0]) / 255.0;
			green = (rgb[1]) / 255.0;
			blue = (rgb[2]) / 255.0;
		}
		
		internal int SearchSelection(PackageDesigner vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			var flag = ReadFlag();

			ReadCoordinates(ref vertex.firstFilter, ref vertex.activeUrl);
			matrix.TransformPoint(ref vertex.firstFilter, ref vertex.activeUrl);

			ReadColor(ref vertex.variableSet, ref vertex.valuesInitialized, ref vertex.propStoreList, count);

			// Each vertex record starts on a byte boundary, so the bits left over after the colour
			// are skipped.
			bitReader.ByteAlign();

			return flag;
		}

		internal bool CloseStore(PackageDesigner[] vertices, int startIndex, int vertexCount, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			for (var i = startIndex; i < startIndex + vertexCount; i++)
			{
				// Stops with false as soon as the data runs out. Vertices already read keep their
				// values.
				if (bitReader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].firstFilter, ref vertices[i].activeUrl);
				matrix.TransformPoint(ref vertices[i].firstFilter, ref vertices[i].activeUrl);

				ReadColor(ref vertices[i].variableSet, ref vertices[i].valuesInitialized, ref vertices[i].propStoreList, count);

				bitReader.ByteAlign();
			}

			return true;
		}
	}
}

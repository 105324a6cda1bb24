/*
 * Reads shading vertices packed as bit fields in a PDF shading stream. OpenTextFile must return
 * true before anything else is read. It takes the bit widths, Decode ranges, color space and
 * functions from the shading and opens a bit reader on the decoded stream. OrderDatabase then
 * reads one vertex preceded by an edge flag, and FindAspect reads a run of vertices without flags.
 * Both map the raw values through the Decode ranges, transform the point by the matrix, convert
 * the color to RGB in 0–1 and byte-align after each vertex. AttachPartition reports when the
 * stream has no more data.
 */
namespace Mivoza.Graphics.Win.Aurora

{
	internal class MenuEventArgs

	{

		private int coordinateBits;

		private int componentBits;

		private int flagBits;

		private int componentCount;

		private int maxCoordinate;

		private int maxComponent;

		private double minX;

		private double maxX;

		private double minY;

		private double maxY;

		private double[] componentMin;

		private double[] componentMax;

		private MivaFen.Graphics.PdfColorSpace colorSpace;

		private MivaFen.PdfFunctions.PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;



		internal bool AttachPartition => reader.NoMoreData;



		internal bool OpenTextFile(MivaFen.Rendering.Core.GraphicShading graphicShading)

		{

			var shading = graphicShading.CosShading as MivaFen.Core.Cos.PdfCosStream;



			if (shading == null)

			{

				return false;

			}



			// The coordinate width defaults to 0, which the next check rejects, so a shading
			// without BitsPerCoordinate fails.
			coordinateBits = (int) shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);

			componentBits = (int) shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);

			flagBits = (int) shading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);



			if (coordinateBits == 0 || componentBits == 0)

			{

				return false;

			}



			componentCount = graphicShading.ColorSpace.ColorComponentCount;



			if (componentCount > 8)

			{

				return false;

			}



			// With functions present, each vertex carries a single input value, so Decode holds
			// only one component pair.
			if (graphicShading.Functions.Length != 0)

			{

				componentCount = 1;

			}



			// In C#, 1 << 32 shifts by 0 and yields 1, so 32 bits is special-cased to -1. Cast to
			// uint in ReadPoint, this becomes 4294967295.
			maxCoordinate = coordinateBits == 32 ? -1 : (1 << coordinateBits) - 1;

			maxComponent = (1 << componentBits) - 1;



			var decode = shading[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;



			// Two x/y pairs plus one pair per component, so three components need 4 + 6 = 10
			// entries.
			if (decode == null || decode.Length != 4 + componentCount * 2)

			{

				return false;

			}



			minX = decode.GetElementAsNumber(0);

			maxX = decode.GetElementAsNumber(1);

			minY = decode.GetElementAsNumber(2);

			maxY = decode.GetElementAsNumber(3);



			componentMin = new double[componentCount];

			componentMax = new double[componentCount];



			for (var index = 0; index < componentCount; index++)

			{

				componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);

				componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);

			}



			reader = new MivaFen.Core.BitStreamReader(shading.DecodedStream);

			reader.Init();

			colorSpace = graphicShading.ColorSpace;

			functions = graphicShading.Functions;



			return true;

		}



		private int ReadFlag()

		{

			// Only the low two bits are kept, giving flag values 0–3.
			return reader.ReadBits(flagBits) & 0x3;

		}



		private void ReadPoint(ref double x, ref double y)

		{

			// With 8 coordinate bits, maxCoordinate is 255. With an x range of 0..100, a raw value
			// of 51 gives 51 * 100 / 255 = 20.
			x = minX + (uint)reader.ReadBits(coordinateBits) * (maxX - minX) / (uint)maxCoordinate;

			y = minY + (uint)reader.ReadBits(coordinateBits) * (maxY - minY) / (uint)maxCoordinate;

		}



		private void ReadColor(ref double red, ref double green, ref double blue, int count)

		{

			int index;

			// Eight slots match the componentCount cap enforced in OpenTextFile.
			double[] values = new double[8];



			for (index = 0; index < componentCount; index++)

			{

				values[index] = componentMin[index] + reader.ReadBits(componentBits) * (componentMax[index] - componentMin[index]) / maxComponent;

			}



			var color = new byte[3];



			if (functions.Length == 1)

			{

				values = functions[0].Calculate(values);

			}

			else if (functions.Length > 1)

			{

				// Each function gives one component from the values.
				var input = values;

				values = new double[functions.Length];

				for (index = 0; index < functions.Length; index++)

				{

					// Only the first output of each function is used.
					values[index] = functions[index].Calculate(input)[0];

				}

			}



			colorSpace.ConvertToRgb(values, 0, color, 0, count);



			red = color[0] / 255.0;

			green = color[1] / 255.0;

			blue = color[2] / 255.0;

		}



		internal int OrderDatabase(MethodEditor vertex, MivaFen.Graphics.PdfMatrix matrix, int count)

		{

			int edgeFlag;

			edgeFlag = ReadFlag();



			ReadPoint(ref vertex.previousWindow, ref vertex.childManager);

			matrix.TransformPoint(ref vertex.previousWindow, ref vertex.childManager);



			ReadColor(ref vertex.firstId, ref vertex.categoryToken, ref vertex.activeFont, count);



			// Each vertex starts on a byte boundary, so leftover bits are skipped.
			reader.ByteAlign();

			return edgeFlag;

		}



		internal bool FindAspect(MethodEditor[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)

		{

			for (int index = start; index < start + length; index++)

			{

				// Stops early if the stream ends mid-run; vertices already read keep their values.
				if (reader.NoMoreData)

				{

					return false;

				}



				ReadPoint(ref vertices[index].previousWindow, ref vertices[index].childManager);

				matrix.TransformPoint(ref vertices[index].previousWindow, ref vertices[index].childManager);



				ReadColor(ref vertices[index].firstId, ref vertices[index].categoryToken, ref vertices[index].activeFont, count);



				reader.ByteAlign();

			}



			return true;

		}

	}



}

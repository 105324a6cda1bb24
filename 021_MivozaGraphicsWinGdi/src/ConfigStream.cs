/*
 * Decodes the vertices of a PDF mesh shading from its stream. UncheckImage must succeed first: it
 * reads the bit widths, component count and Decode ranges from the stream dictionary, and it opens
 * a bit reader on the decoded data. UpdateClient then reads one vertex preceded by a flag, and
 * HideConnection reads a run of vertices without flags. Each vertex's coordinates are scaled into
 * the Decode range and transformed by the matrix. Its colour is converted to RGB fractions, and
 * the reader is byte-aligned before the next vertex. DisableTextFile reports when the data is used
 * up.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.ContentParser;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.ColorSpace;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class ConfigStream
	{
		#region private members

		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double minX;
		private double maxX;
		private double minY;
		private double maxY;
		private double[] minComponents;
		private double[] maxComponents;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

		#endregion
		
		#region methods

		internal bool DisableTextFile
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false when the shading is not a stream, a bit width is zero, there are more than
		/// eight components, or Decode has the wrong length; the other members rely on the state
		/// set by a true result.
		/// </summary>
		internal bool UncheckImage(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor works in a fixed buffer of eight components.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries a single value that ReadColor feeds to
			// the functions.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}
			
			// At 32 bits the shift would wrap, so -1 is stored instead; it is read back as the
			// unsigned 32-bit maximum when scaling.
			maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			// For example, 8 bits per component gives a maximum of 255.
			maxComponentValue = (1 << bitsPerComponent) - 1;
			
			PdfCosArray decArray = shadingStream[PdfNames.Decode] as PdfCosArray;

			// Decode holds x and y ranges and then one min/max pair per component, so three
			// components need 4 + 3 * 2 = 10 entries.
			if (decArray == null || decArray.Length != 4 + componentCount * 2)
			{
				return false;
			}

			minX = decArray.GetElementAsNumber(0);
			maxX = decArray.GetElementAsNumber(1);
			minY = decArray.GetElementAsNumber(2);
			maxY = decArray.GetElementAsNumber(3);

			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				minComponents[i] = decArray.GetElementAsNumber(i * 2 + 4);
				maxComponents[i] = decArray.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(shadingStream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// For example, 8-bit coordinates with minX 0 and maxX 100 map a raw 128 to about 50.2.
			// The unsigned casts turn the stored -1 into the 32-bit maximum.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
		    int i;
			double[] colorComponents = new double[8];

			for (i = 0; i < componentCount; i++)
			{
				// Each raw component is scaled into its Decode pair in the same way as the
				// coordinates.
				colorComponents[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
			}

			byte[] bytes = new byte[3];

			// One function gives all components; an array gives one function per component.
			if (functions.Length == 1)
			{
				colorComponents = functions[0].Calculate(colorComponents);
			}
			else if (functions.Length > 0)
			{
				double[] input = colorComponents;
				colorComponents = new double[8];
				for (i = 0; i < functions.Length; i++)
					colorComponents[i] = functions[i].Calculate(input)[0];
			}

			colorSpace.ConvertToRgb(colorComponents, 0, bytes, 0, count);

			// ConvertToRgb writes bytes, and these are turned into fractions from 0 to 1.
			red = bytes[0] / 255.0;
			green = bytes[1] / 255.0;
			blue = bytes[2] / 255.0;
		}

		internal int UpdateClient(MenuItemLayout vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();

			// The x and y values land in nextWrapper and lockList, and the colour goes into the
			// other three fields.
			ReadCoordinates(ref vertex.nextWrapper, ref vertex.lockList);
			
			matrix.TransformPoint(ref vertex.nextWrapper, ref vertex.lockList);

			ReadColor(ref vertex.optionsHandle, ref vertex.wrapperDisposed, ref vertex.currentAddress, count);

			// The next vertex starts on a byte boundary, whatever the bits left over.
			reader.ByteAlign();

			return flag;
		}

		internal bool HideConnection(MenuItemLayout[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				// When the data runs out partway through, false is returned, and the vertices
				// already read keep their values.
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].nextWrapper, ref vertices[i].lockList);

				matrix.TransformPoint(ref vertices[i].nextWrapper, ref vertices[i].lockList);

				ReadColor(ref vertices[i].optionsHandle, ref vertices[i].wrapperDisposed, ref vertices[i].currentAddress, count);

				reader.ByteAlign();
			}

			return true;
		}

		#endregion
	}
}

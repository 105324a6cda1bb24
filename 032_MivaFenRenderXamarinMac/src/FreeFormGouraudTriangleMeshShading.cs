/*
 * Decodes vertex records from a mesh-shading stream into positioned, RGB-colored vertices.
 * AllocateResource must succeed first: it checks the stream dictionary, caches bit widths, decode
 * ranges, color space and functions, and opens the bit reader that every other member uses.
 * NavigateConnection reads one vertex preceded by its flag, while CloseResource fills a run of
 * vertices that carry no flags. Each vertex is mapped through its Decode range, transformed by the
 * given matrix, converted to RGB, and then the reader is realigned to a byte boundary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyInfoAttribute : System.Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}

	internal class SymbolContext
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private uint maxCoordinateValue;
		private uint maxComponentValue;

		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentDecodeMin;
		private double[] componentDecodeMax;

		private PdfColorSpace colorSpace;
		private PdfFunctions.PdfFunction[] functions;

		private BitStreamReader reader;

		internal SymbolContext()
		{
		}

		internal bool ToggleForm
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false if the shading is not a stream, a bit width is zero, there are more than 8
		/// components, or Decode has the wrong length; fields set before such a failure stay set.
		/// </summary>
		internal bool AllocateResource(GraphicShading shading)
		{
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;
			if (cosStream == null)
			{
				return false;
			}

			bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			// The limit of 8 matches the fixed 8-slot buffer in ReadColor.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries one parametric value that the function
			// maps to a color.
			if (shading.Functions.Length > 0)
			{
				componentCount = 1;
			}

			// 32 is handled apart because C# masks the shift count, so 1u << 32 gives 1 and the
			// maximum would become 0; with 8 bits the maximum is 255.
			maxCoordinateValue = (uint)(bitsPerCoordinate == 32 ? uint.MaxValue : ((1u << bitsPerCoordinate) - 1u));
			maxComponentValue = (1u << bitsPerComponent) - 1u;

			PdfCosArray decode = cosStream[PdfNames.Decode] as PdfCosArray;
			// For example, RGB with no function needs 4 + 3*2 = 10 entries.
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentDecodeMin = new double[componentCount];
			componentDecodeMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentDecodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentDecodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// With 8 bits and an x range of 0 to 100, raw 255 gives 100 and raw 0 gives 0.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			double[] color = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				color[i] = componentDecodeMin[i] + reader.ReadBits(bitsPerComponent) * (componentDecodeMax[i] - componentDecodeMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];
			if (functions.Length > 0)
			{
				// Only the last function in the array is applied.
				color = functions[functions.Length - 1].Calculate(color);
			}

			// RGB comes back as bytes and is scaled to the 0 to 1 range.
			colorSpace.ConvertToRgb(color, 0, rgb, 0, colorCount);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int NavigateConnection(PartitionCollection vertex, PdfMatrix matrix, int colorCount)
		{
			int flags = ReadFlag();
			ReadCoordinates(ref vertex.addressInstance, ref vertex.queryHeader);
			matrix.TransformPoint(ref vertex.addressInstance, ref vertex.queryHeader);
			ReadColor(ref vertex.currentCategory, ref vertex.urlHandle, ref vertex.lockHeader, colorCount);
			// Each vertex record starts on a byte boundary.
			reader.ByteAlign();

			return flags;
		}


		/// <summary>
		/// Fills vertices[start] through vertices[start + count - 1] and returns false as soon as
		/// data runs out, leaving the vertices already read in place.
		/// </summary>
		internal bool CloseResource(PartitionCollection[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].addressInstance, ref vertices[i].queryHeader);
				matrix.TransformPoint(ref vertices[i].addressInstance, ref vertices[i].queryHeader);
				ReadColor(ref vertices[i].currentCategory, ref vertices[i].urlHandle, ref vertices[i].lockHeader, colorCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}

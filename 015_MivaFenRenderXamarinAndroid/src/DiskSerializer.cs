/*
 * Decodes the vertex data of a stream-based mesh shading into vertices that hold transformed
 * positions and RGB colours from 0 to 1. BatchBuildPane must be called first and must return true.
 * It reads the bit widths and Decode ranges from the shading's stream dictionary and opens a bit
 * reader over the decoded stream, which every other member shares. After that, FreeDomain reads
 * one vertex preceded by a flag, RemoveFunction fills a run of vertices that carry no flag, and
 * ToggleDisk reports when the stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DiskSerializer
	{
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

		private BitStreamReader reader;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		internal bool ToggleDisk
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal DiskSerializer()
		{
		}

		/// <summary>
		/// Returns false and leaves the reader unset when the shading is not a stream, a coordinate
		/// or component width is zero, there are more than 8 colour components, or the Decode array
		/// has the wrong length.
		/// </summary>
		internal bool BatchBuildPane(GraphicShading shading)
		{
			PdfCosStream cosShading = shading.CosShading as PdfCosStream;
			if (cosShading == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = shading.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8)
			{
				return false;
			}
			// With functions, each vertex carries a single parametric value, and the functions map
			// it to colour components in ReadColor.
			if (shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// At 32 bits the shift count wraps to 0 in C#, so 1 << 32 would give 1; -1 is used
			// instead, which read as unsigned is the 32-bit maximum.
			this.maxCoordinate = (this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1);
			this.maxComponent = (1 << this.bitsPerComponent) - 1;
			PdfCosArray decode = cosShading[PdfNames.Decode] as PdfCosArray;
			// Decode holds the x and y ranges, then one min/max pair per component. RGB without
			// functions needs 10 entries, and any shading with functions needs 6.
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.minX = decode.GetElementAsNumber(0);
			this.maxX = decode.GetElementAsNumber(1);
			this.minY = decode.GetElementAsNumber(2);
			this.maxY = decode.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(cosShading.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always between 0 and 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values map linearly onto the Decode range. With 8 bits, raw 0 gives minX and raw
			// 255 gives maxX. The uint casts keep 32-bit values from turning negative.
			x = this.minX + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (double)(uint)this.maxCoordinate;
			y = this.minY + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (double)(uint)this.maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int num;
			// Eight slots match the component limit checked in BatchBuildPane.
			double[] components = new double[8];
			for (num = 0; num < this.componentCount; num++)
			{
				components[num] = this.componentMin[num] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[num] - this.componentMin[num]) / (double)this.maxComponent;
			}
			byte[] destination = new byte[3];
			if (this.functions.Length != 0)
			{
				// A single function yields all components; otherwise each function yields one.
				if (this.functions.Length == 1)
				{
					components = this.functions[0].Calculate(components);
				}
				else
				{
					double[] results = new double[8];
					for (int f = 0; f < this.functions.Length; f++)
					{
						// The first output of each function becomes one component, in function
						// order.
						results[f] = this.functions[f].Calculate(components)[0];
					}
					components = results;
				}
			}
			this.colorSpace.ConvertToRgb(components, 0, destination, 0, colorCount);
			// Scales the converted 0–255 bytes to the 0–1 range.
			red = destination[0] / 255d;
			green = destination[1] / 255d;
			blue = destination[2] / 255d;
		}

		internal int FreeDomain(AssemblyInfo vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.handlerID, ref vertex.wrapperHandle);
			matrix.TransformPoint(ref vertex.handlerID, ref vertex.wrapperHandle);
			this.ReadColor(ref vertex.previousReason, ref vertex.fontHeader, ref vertex.pathCount, colorCount);
			// Drops leftover bits so the next vertex starts on a byte boundary.
			this.reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Writes vertices[start] through vertices[start + count - 1], which must already exist.
		/// Returns false as soon as the data runs out, and vertices read before that stay written.
		/// </summary>
		internal bool RemoveFunction(AssemblyInfo[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			int num = start;
			while (num < start + count)
			{
				if (!this.reader.NoMoreData)
				{
					this.ReadCoordinates(ref vertices[num].handlerID, ref vertices[num].wrapperHandle);
					matrix.TransformPoint(ref vertices[num].handlerID, ref vertices[num].wrapperHandle);
					this.ReadColor(ref vertices[num].previousReason, ref vertices[num].fontHeader, ref vertices[num].pathCount, colorCount);
					this.reader.ByteAlign();
					num++;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
	}
}

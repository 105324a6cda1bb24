/*
 * Decodes vertices from a PDF mesh shading stream. GenerateOptions must succeed first: it reads
 * bit widths and the Decode array, stores the color space and functions, and opens a
 * BitStreamReader on the decoded stream. ResolveTreeNode then reads one flagged vertex, and
 * BatchBuildTemplate reads a run of unflagged ones. Both map raw bits through the decode ranges,
 * transform the point by the given matrix, turn the color into RGB fractions and byte-align the
 * reader after each vertex. ProcessClient reports when the reader has run out.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;




namespace MivaFen.Render.Xamarin.Android
{
	class LineSet
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int maxVertexValue;
		int maxColorValue;

		int vertexDecodeCount;

		double xDecodeMin;
		double xDecodeMax;
		double yDecodeMin;
		double yDecodeMax;
		double[] componentDecodeMins;
		double[] componentDecodeMaxs;

		PdfColorSpace colorSpace;
		PdfFunctions.PdfFunction[] functions;

		BitStreamReader reader;

		internal LineSet()
		{
		}

		/// <summary>
		/// Requires a successful GenerateOptions, which is what creates the reader.
		/// </summary>
		internal bool ProcessClient
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
		/// is zero, the color space has more than 8 components, or the Decode array length is not 4
		/// plus 2 per decoded component.
		/// </summary>
		internal bool GenerateOptions(GraphicShading graphicShading)
		{
			PdfCosStream gradientStream = graphicShading.CosShading as PdfCosStream;

			if (gradientStream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)gradientStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)gradientStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)gradientStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
 
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.vertexDecodeCount = graphicShading.ColorSpace.ColorComponentCount;

			// ExtractBuilder decodes into a fixed array of 8 slots.
			if (this.vertexDecodeCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one parametric value instead of one value per
			// color component.
			if (graphicShading.Functions.Length > 0)
			{
				this.vertexDecodeCount = 1;
			}

			// C# masks int shift counts to five bits, so 1 << 32 would give 1; the 32-bit case
			// uses -1, which DisconnectNode reads as uint 4294967295.
			this.maxVertexValue = bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
			this.maxColorValue = (1 << this.bitsPerComponent) - 1;

			PdfCosArray decodeArray = gradientStream[PdfNames.Decode] as PdfCosArray;

			// Example: an RGB space without functions needs 4 + 3*2 = 10 entries.
			if (decodeArray == null ||
				decodeArray.Length != (4 + this.vertexDecodeCount * 2))
			{
				return false;
			}

			this.xDecodeMin = decodeArray.GetElementAsNumber(0);
			this.xDecodeMax = decodeArray.GetElementAsNumber(1);

			this.yDecodeMin = decodeArray.GetElementAsNumber(2);
			this.yDecodeMax = decodeArray.GetElementAsNumber(3);

			this.componentDecodeMins = new double[this.vertexDecodeCount];
			this.componentDecodeMaxs = new double[this.vertexDecodeCount];

			for (int i = 0; i < this.vertexDecodeCount; i++)
			{
				this.componentDecodeMins[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				this.componentDecodeMaxs[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(gradientStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = graphicShading.ColorSpace;
			this.functions = graphicShading.Functions;

			return true;
		}

		int ResolveDirectory()
		{
			// Keeps the low two bits, so the flag is 0 to 3 whatever bitsPerFlag is.
			return this.reader.ReadBits(this.bitsPerFlag) & 0x03;
		}

		void DisconnectNode(ref double x, ref double y)
		{
			// Linear map from 0..maxVertexValue onto the decode range; with 8 bits and range
			// 0..100, raw 51 gives 20. The uint casts keep 32-bit values from turning negative.
			x = this.xDecodeMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xDecodeMax - this.xDecodeMin) / (uint)this.maxVertexValue);
			y = this.yDecodeMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yDecodeMax - this.yDecodeMin) / (uint)this.maxVertexValue);
		}

		void ExtractBuilder(ref double r, ref double g, ref double b, int colorComponents)
		{
			int i;

			double[] components = new double[8];
			for (i = 0; i < this.vertexDecodeCount; i++)
			{
				// Same linear mapping per component, scaled against maxColorValue.
				components[i] = this.componentDecodeMins[i] + (this.reader.ReadBits(this.bitsPerComponent) * (this.componentDecodeMaxs[i] - this.componentDecodeMins[i]) / this.maxColorValue);
			}

			byte[] colorRgb = new byte[3];

			if (this.functions.Length > 0)
			{
				// A single function yields all components; otherwise each function yields one
				// component.
				if (this.functions.Length == 1)
				{
					components = this.functions[0].Calculate(components);
				}
				else
				{
					double[] input = components;
					components = new double[8];
					for (i = 0; i < this.functions.Length; i++)
					{
						// Each function gets the whole input and only its first output is kept.
						components[i] = this.functions[i].Calculate(input)[0];
					}
				}
			}

			this.colorSpace.ConvertToRgb(components, 0, colorRgb, 0, colorComponents);

			// Dividing by 255 gives r, g and b in the 0..1 range.
			r = colorRgb[0] / 255d;
			g = colorRgb[1] / 255d;
			b = colorRgb[2] / 255d;
		}

		/// <summary>
		/// Reads one vertex in stream order: flag, x, y, then color, and returns the flag. The
		/// point is transformed by ctm in place, and ByteAlign makes the next vertex start at a
		/// byte boundary.
		/// </summary>
		internal int ResolveTreeNode(ConditionLayout Condition, PdfMatrix ctm, int colorComponents)
		{
			int edgeFlag = this.ResolveDirectory();

			this.DisconnectNode(ref Condition.x, ref Condition.y);
			ctm.TransformPoint(ref Condition.x, ref Condition.y);

			this.ExtractBuilder(ref Condition.r, ref Condition.g, ref Condition.b, colorComponents);

			this.reader.ByteAlign();

			return edgeFlag;
		}

		/// <summary>
		/// Fills count entries from offset the same way but reads no flags. Returns false as soon
		/// as the reader is empty before a vertex; entries filled earlier keep their new values.
		/// </summary>
		internal bool BatchBuildTemplate(ConditionLayout[] ConditionList, int offset, int count, PdfMatrix ctm, int colorComponents)
		{
			for (int i = offset; i < offset + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.DisconnectNode(ref ConditionList[i].x, ref ConditionList[i].y);
				ctm.TransformPoint(ref ConditionList[i].x, ref ConditionList[i].y);

				this.ExtractBuilder(ref ConditionList[i].r, ref ConditionList[i].g, ref ConditionList[i].b, colorComponents);

				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

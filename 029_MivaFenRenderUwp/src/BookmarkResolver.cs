/*
 * Decodes the vertex data of a PDF mesh shading stream. ExtractContext must succeed first: it
 * reads the bit widths and Decode ranges from the shading dictionary and opens a bit reader on the
 * decoded stream. After that, JoinPackage reads one flagged vertex and DeployTemplate reads a run
 * of unflagged vertices. Both map raw coordinates through the Decode ranges and the given matrix,
 * and turn colour values into RGB fractions through the shading's functions and colour space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class BookmarkResolver
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int numComponents;
		int maxCoord;
		int maxColor;
		double x0, x1;
		double y0, y1;
		double[] c0;
		double[] c1;
		MivaFen.Graphics.PdfColorSpace colorSpace;
		MivaFen.PdfFunctions.PdfFunction[] functions;
		BitStreamReader reader;

		internal BookmarkResolver()
		{
		}

		/// <summary>
		/// True once the bit reader has run out of data; valid only after a successful
		/// ExtractContext, since the reader is created there.
		/// </summary>
		internal bool IncreaseDatabase
		{
			get { return reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false, leaving earlier state in place, when the shading is not a stream, a bit
		/// width is zero, there are more than eight components, or Decode has the wrong length.
		/// </summary>
		internal bool ExtractContext(GraphicShading sh)
		{
			var stream = sh.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
			this.bitsPerComponent = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
			this.bitsPerFlag = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			numComponents = sh.ColorSpace.ColorComponentCount;
			if (numComponents > 8)
			{
				return false;
			}
			// With functions, each vertex carries a single parametric value that the function, or one
			// function per component, expands into colour components.
			if (sh.Functions.Length > 0)
			{
				numComponents = 1;
			}
			// A 32-bit width would overflow the shift, so -1 is stored; cast to uint it becomes
			// 4294967295, the 32-bit maximum.
			maxCoord = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxColor = (1 << bitsPerComponent) - 1;
			var decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode holds an x pair, a y pair, then one pair per component: RGB without functions
			// needs 4 + 3*2 = 10 numbers, and any shading with functions needs 6.
			if (decode == null || decode.Length != 4 + numComponents * 2)
			{
				return false;
			}
			x0 = decode.GetElementAsNumber(0);
			x1 = decode.GetElementAsNumber(1);
			y0 = decode.GetElementAsNumber(2);
			y1 = decode.GetElementAsNumber(3);
			c0 = new double[numComponents];
			c1 = new double[numComponents];
			for (int i = 0; i < numComponents; i++)
			{
				c0[i] = decode.GetElementAsNumber(i * 2 + 4);
				c1[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = sh.ColorSpace;
			functions = sh.Functions;
			return true;
		}

		int ExtractControl()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 0x3;
		}

		void BatchBuildFile(ref double dataDisposed, ref double generatorToken)
		{
			// Scales the raw value linearly into the Decode range: with 8 bits, maxCoord is 255,
			// so raw 0 gives x0 and raw 255 gives x1.
			dataDisposed = x0 + ((uint)reader.ReadBits(bitsPerCoordinate) * (x1 - x0)) / (uint)maxCoord;
			generatorToken = y0 + ((uint)reader.ReadBits(bitsPerCoordinate) * (y1 - y0)) / (uint)maxCoord;
		}

		void AddXmlFile(ref double dataDisposed, ref double generatorToken, ref double messageEnabled, int lockList)
		{
			// Eight slots match the component limit checked in ExtractContext.
			double[] color = new double[8];
			int i;
			for (i = 0; i < numComponents; i++)
			{
				color[i] = c0[i] + (reader.ReadBits(bitsPerComponent) * (c1[i] - c0[i])) / maxColor;
			}
			byte[] outc = new byte[3];
			if (functions.Length == 1)
			{
				// A single function gives all components, and its result replaces the decoded
				// components before RGB conversion.
				color = functions[0].Calculate(color);
			}
			else if (functions.Length > 1)
			{
				// One function per component, each giving one output.
				double[] input = color;
				// A fresh array keeps the decoded input unchanged while each function reads it;
				// only each function's first output is used.
				color = new double[8];
				for (i = 0; i < functions.Length; i++)
				{
					color[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(color, 0, outc, 0, lockList);
			// The colour space yields 0–255 bytes, which are scaled back to 0–1.
			dataDisposed = outc[0] / 255d;
			generatorToken = outc[1] / 255d;
			messageEnabled = outc[2] / 255d;
		}

		internal int JoinPackage(DiskSerializer  dataDisposed, PdfMatrix generatorToken, int messageEnabled)
		{
			// The order must match the stream layout: flag, then coordinates, then colour, then
			// padding to the next byte.
			int flag = ExtractControl();
			BatchBuildFile(ref dataDisposed.dataDisposed, ref dataDisposed.generatorToken);
			generatorToken.TransformPoint(ref dataDisposed.dataDisposed, ref dataDisposed.generatorToken);
			AddXmlFile(ref dataDisposed.messageEnabled, ref dataDisposed.lockList, ref dataDisposed.generatorPosition, messageEnabled);
			reader.ByteAlign();
			return flag;
		}

		internal bool DeployTemplate(DiskSerializer[] dataDisposed, int generatorToken, int messageEnabled, PdfMatrix lockList, int generatorPosition)
		{
			// Fills entries from the start index for the given count; returns false as soon as
			// data runs out, and entries already filled stay filled.
			for (int i = generatorToken; i < generatorToken + messageEnabled; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				BatchBuildFile(ref dataDisposed[i].dataDisposed, ref dataDisposed[i].generatorToken);
				lockList.TransformPoint(ref dataDisposed[i].dataDisposed, ref dataDisposed[i].generatorToken);
				AddXmlFile(ref dataDisposed[i].messageEnabled, ref dataDisposed[i].lockList, ref dataDisposed[i].generatorPosition, generatorPosition);
				reader.ByteAlign();
			}
			return true;
		}
	}

	/// <summary>
	/// Callback signature for drawing a form XObject with a graphics state, flagged when it serves
	/// as a Type 3 glyph.
	/// </summary>
	internal delegate void DeviceAttribute(PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);

	internal delegate void DialogResolver(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal delegate void FunctionConverter(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal delegate void IconEditor(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Callback signature for filling a path with a fill mode, flagged when the path comes from
	/// text.
	/// </summary>
	internal delegate void QueueInfo(GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs,
		PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Callback signature for painting a shading with a graphics state.
	/// </summary>
	internal delegate void XmlFileContext(GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}

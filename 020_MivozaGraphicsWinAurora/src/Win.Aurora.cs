/*
 * Reads mesh shading vertices into points with RGB colours, and reads length-prefixed UTF-16
 * strings from an embedded byte table. UpdateMenuItem must succeed first: it reads bit widths and
 * Decode ranges from the shading dictionary and opens a bit reader on the decoded stream.
 * RegisterPage then reads one flagged vertex, and DeleteOptions reads a run of unflagged ones,
 * both filling MenuItemHelper records.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Vertex record: dataSet and keywordsList hold the transformed x and y, and lineList,
	/// valuesHandle and previousQuery hold red, green and blue in 0 to 1.
	/// </summary>
	internal class MenuItemHelper
	{
		internal double dataSet;

		internal double keywordsList;

		internal double lineList;

		internal double valuesHandle;

		internal double previousQuery;
	}

	internal class ViewInvoker
	{
		internal static readonly byte[] dataSet;

		/// <summary>
		/// Builds the table once. The resource name is stored Base64-encoded and decoded as UTF-8
		/// before lookup, and the stream goes with the constant 97 to TextFileSite.JoinBuilder.
		/// </summary>
		static ViewInvoker()
		{
			if (ViewInvoker.dataSet == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] buff = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(buff, 0, (int)buff.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				ViewInvoker.dataSet = TextFileSite.JoinBuilder((long)97, stream);
			}
		}

		public ViewInvoker()
		{
		}

		/// <summary>
		/// The byte length is prefixed at index. A first byte with the top bit clear is the length
		/// itself, top bits 10 give a 14-bit length over two bytes, and top bits 11 give a 30-bit
		/// length over four bytes. For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258
		/// bytes, which are read as UTF-16 and interned.
		/// </summary>
		internal static string NavigateActivity(int index)
		{
			int length = 0;
			if ((ViewInvoker.dataSet[index] & 128) == 0)
			{
				byte[] fileBase = ViewInvoker.dataSet;
				int num = index;
				index = num + 1;
				length = fileBase[num];
			}
			else if ((ViewInvoker.dataSet[index] & 64) == 0)
			{
				length = (ViewInvoker.dataSet[index] & -129) << 8;
				length = length | ViewInvoker.dataSet[index + 1];
				index = index + 2;
			}
			else
			{
				length = (ViewInvoker.dataSet[index] & -193) << 24;
				length = length | ViewInvoker.dataSet[index + 1] << 16;
				length = length | ViewInvoker.dataSet[index + 2] << 8;
				length = length | ViewInvoker.dataSet[index + 3];
				index = index + 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string str = Encoding.Unicode.GetString(ViewInvoker.dataSet, index, length);
			return string.Intern(str);
		}
	}

	internal class ActivitySerializer
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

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

		private BitStreamReader reader;

		/// <summary>
		/// True once the reader has used all its data; the reader is only set by a successful
		/// UpdateMenuItem.
		/// </summary>
		internal bool BuildTreeNode
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal ActivitySerializer()
		{
		}

		/// <summary>
		/// Returns false if the shading is not a stream, if BitsPerCoordinate (default 0) or
		/// BitsPerComponent (default 10) is zero, if there are more than eight components, or if
		/// Decode lacks exactly four coordinate bounds plus a pair per component.
		/// </summary>
		internal bool UpdateMenuItem(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			this.bitsPerCoordinate = (int)((stream as PdfCosDictionary).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
			this.bitsPerComponent = (int)((stream as PdfCosDictionary).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
			this.bitsPerFlag = (int)((stream as PdfCosDictionary).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}
			this.componentCount = (int)shading.ColorSpace.ColorComponentCount;
			if (this.componentCount > 8)
			{
				return false;
			}
			// With functions, each sample holds one parametric value, so Decode needs six entries.
			if ((int)shading.Functions.Length != 0)
			{
				this.componentCount = 1;
			}
			// Gives 255 for 8 bits. For 32 bits -1 is used instead, which ReadCoordinates reads as
			// uint 4294967295.
			this.maxCoordinate = (this.bitsPerCoordinate == 32 ? -1 : (1 << (this.bitsPerCoordinate & 31)) - 1);
			this.maxComponent = (1 << (this.bitsPerComponent & 31)) - 1;
			PdfCosArray decode = (stream as PdfCosDictionary)[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + this.componentCount * 2)
			{
				return false;
			}
			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);
			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);
			this.componentMin = new double[this.componentCount];
			this.componentMax = new double[this.componentCount];
			for (int i = 0; i < this.componentCount; i++)
			{
				this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			this.reader = new BitStreamReader(stream.DecodedStream);
			this.reader.Init();
			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return this.reader.ReadBits(this.bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Linear mapping: with 8 bits, xMin 0, xMax 10 and raw 51, x = 51 * 10 / 255 = 2.
			x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)(uint)this.maxCoordinate;
			y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)(uint)this.maxCoordinate;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
		{
			int i;
			double[] colors = new double[8];
			for (i = 0; i < this.componentCount; i++)
			{
				colors[i] = this.componentMin[i] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponent;
			}
			byte[] buffer = new byte[3];
			if ((int)this.functions.Length == 1)
			{
				colors = this.functions[0].Calculate(colors);
			}
			else if ((int)this.functions.Length != 0)
			{
				// Each function of an array gives one component, and the outputs replace the decoded inputs.
				double[] outputs = new double[(int)this.functions.Length];
				for (i = 0; i < (int)this.functions.Length; i++)
				{
					outputs[i] = this.functions[i].Calculate(colors)[0];
				}
				colors = outputs;
			}
			// The colour space writes 8-bit RGB into buffer, which is scaled back to 0 to 1.
			this.colorSpace.ConvertToRgb(colors, 0, buffer, 0, colorCount);
			red = (double)buffer[0] / 255;
			green = (double)buffer[1] / 255;
			blue = (double)buffer[2] / 255;
		}

		/// <summary>
		/// The point is transformed in place, and ByteAlign makes the next vertex start on a byte
		/// boundary.
		/// </summary>
		internal int RegisterPage(MenuItemHelper vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.dataSet, ref vertex.keywordsList);
			matrix.TransformPoint(ref vertex.dataSet, ref vertex.keywordsList);
			this.ReadColor(ref vertex.lineList, ref vertex.valuesHandle, ref vertex.previousQuery, colorCount);
			this.reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices[start] to vertices[start + count - 1], which must already exist. It
		/// returns false when data runs out before a vertex, and entries read before that stay
		/// written.
		/// </summary>
		internal bool DeleteOptions(MenuItemHelper[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}
				this.ReadCoordinates(ref vertices[i].dataSet, ref vertices[i].keywordsList);
				matrix.TransformPoint(ref vertices[i].dataSet, ref vertices[i].keywordsList);
				this.ReadColor(ref vertices[i].lineList, ref vertices[i].valuesHandle, ref vertices[i].previousQuery, colorCount);
				this.reader.ByteAlign();
			}
			return true;
		}
	}
}

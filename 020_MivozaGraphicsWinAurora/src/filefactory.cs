/*
 * Decodes the vertex records of a mesh shading stream into transformed, RGB-coloured vertices.
 * AttachBuilder must run first: it validates the bit widths and Decode ranges and opens a bit
 * reader over the decoded stream. ResolveSelection reads one record with its flag, and
 * ClearTemplate reads a run of records without flags. Each record is read as coordinates, then
 * colour, then the reader skips to the next byte.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class FileFactory
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

		internal FileFactory()
		{
		}

		/// <summary>
		/// True once the reader has no data left; the reader exists only after AttachBuilder has
		/// succeeded.
		/// </summary>
		internal bool DisconnectImage
		{
			get
			{
				return this.reader.NoMoreData;
			}
		}

		internal bool AttachBuilder(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

			if (shadingStream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			// A zero width, including a missing BitsPerCoordinate key, is rejected.
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			this.componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into a fixed 8-element buffer, so wider colour spaces are refused.
			if (this.componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one input value instead of colour-space
			// components.
			if (shading.Functions.Length > 0)
			{
				this.componentCount = 1;
			}

			// In C#, 1 << 32 wraps to 1 and would give 0, so 32 bits uses -1, which the uint cast
			// in ReadCoordinates reads as 4294967295; for 8 bits the maximum is 255.
			this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : ((1 << this.bitsPerCoordinate) - 1);
			this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

			PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

			// Decode needs x and y ranges plus a min/max pair per component, e.g. 3 components
			// give 4 + 6 = 10 numbers.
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

			this.reader = new MivaFen.Core.BitStreamReader(shadingStream.DecodedStream);
			this.reader.Init();

			this.colorSpace = shading.ColorSpace;
			this.functions = shading.Functions;

			return true;
		}

		/// <summary>
		/// Masking keeps the flag in 0 to 3.
		/// </summary>
		private int ReadFlag()
		{
			int flag = this.reader.ReadBits(this.bitsPerFlag);
			return flag & 3;
		}

		/// <summary>
		/// Maps each raw value linearly onto its Decode range: with 8 bits and x from 0 to 100, raw
		/// 51 gives 51 * 100 / 255 = 20.
		/// </summary>
		private void ReadCoordinates(ref double x, ref double y)
		{
			x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
			y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
		}

		/// <summary>
		/// Components are scaled like coordinates and then passed through the functions, if any,
		/// before conversion; the RGB bytes come back scaled to 0..1.
		/// </summary>
		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			double[] components = new double[8];

			for (int i = 0; i < this.componentCount; i++)
			{
				components[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (this.functions.Length == 0)
			{
				this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			}
			else if (this.functions.Length == 1)
			{
				this.colorSpace.ConvertToRgb(this.functions[0].Calculate(components), 0, rgb, 0, count);
			}
			else
			{
				// An array of functions gives one component each.
				double[] outputs = new double[this.functions.Length];
				for (int i = 0; i < this.functions.Length; i++)
				{
					outputs[i] = this.functions[i].Calculate(components)[0];
				}
				this.colorSpace.ConvertToRgb(outputs, 0, rgb, 0, count);
			}

			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		/// <summary>
		/// Reads the flag, then the point, which is transformed by the matrix, then the colour,
		/// then byte-aligns for the next record; the flag is returned to the caller.
		/// </summary>
		internal int ResolveSelection(FileProvider vertex, PdfMatrix matrix, int count)
		{
			int flag = this.ReadFlag();
			this.ReadCoordinates(ref vertex.valuesCount, ref vertex.handlerCollection);
			matrix.TransformPoint(ref vertex.valuesCount, ref vertex.handlerCollection);
			this.ReadColor(ref vertex.userDataLength, ref vertex.keywordsID, ref vertex.lastCaption, count);
			this.reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices from start up to start + length; returns false when data runs out,
		/// leaving the earlier vertices filled.
		/// </summary>
		internal bool ClearTemplate(FileProvider[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (this.reader.NoMoreData)
				{
					return false;
				}

				this.ReadCoordinates(ref vertices[i].valuesCount, ref vertices[i].handlerCollection);

				matrix.TransformPoint(ref vertices[i].valuesCount, ref vertices[i].handlerCollection);

				this.ReadColor(ref vertices[i].userDataLength, ref vertices[i].keywordsID, ref vertices[i].lastCaption, count);

				this.reader.ByteAlign();
			}

			return true;
		}
	}
}

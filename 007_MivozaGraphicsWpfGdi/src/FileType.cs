using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class FileType
	{
		private int _bitsPerCoordinate;
		private int _bitsPerComponent;
		private int _bitsPerFlag;
		private int _coordinateMask;
		private int _componentMask;
		private int _colorComponentCount;
		private double _decodeXMin;
		private double _decodeXMax;
		private double _decodeYMin;
		private double _decodeYMax;
		private double[] _decodeMins;
		private double[] _decodeMaxs;
		private PdfColorSpace _colorSpace;
		private PdfFunction[] _functions;
		private BitStreamReader _reader;

		internal FileType()
		{ }

		internal bool ListCondition
		{
			get
			{
				return this._reader.NoMoreData;
			}
		}

		internal bool ProcessPane(GraphicShading shading)
		{

			var stream = shading.CosShading as PdfCosStream;

			if (stream == null)
				return false;

			this._bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			this._bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			this._bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this._bitsPerCoordinate < 1 || this._bitsPerCoordinate > 32 ||
				this._bitsPerComponent < 1 || this._bitsPerComponent > 31 ||
				this._bitsPerFlag < 1 || this._bitsPerFlag > 32)
				return false;

			this._colorComponentCount = shading.ColorSpace.ColorComponentCount;

			if (this._colorComponentCount > 8)
				return false;

			// When functions are present, each vertex carries a single parametric value instead of
			// full colour components.
			if (shading.Functions.Length > 0)
				this._colorComponentCount = 1;

			// C# masks shift counts to 5 bits, so 1 << 32 would equal 1. A width of 32 therefore
			// needs its own case.
			this._coordinateMask = (this._bitsPerCoordinate != 32) ? (1 << this._bitsPerCoordinate) - 1 : -1;
			// The component width is capped at 31, so this shift cannot wrap. With 8 bits the mask
			// is 255, and a raw 255 decodes to the Decode maximum.
			this._componentMask = (1 << this._bitsPerComponent) - 1;

			var decode = stream[PdfNames.Decode] as PdfCosArray;

			// The array needs an x pair, a y pair, and one pair per component. For example, 3
			// components give 4 + 6 = 10 entries.
			if (decode == null || decode.Length != 4 + this._colorComponentCount * 2)
				return false;

			this._decodeXMin = decode.GetElementAsNumber(0);
			this._decodeXMax = decode.GetElementAsNumber(1);
			this._decodeYMin = decode.GetElementAsNumber(2);
			this._decodeYMax = decode.GetElementAsNumber(3);

			this._decodeMins = new double[this._colorComponentCount];
			this._decodeMaxs = new double[this._colorComponentCount];

			for (int i = 0; i < this._colorComponentCount; i++)
			{
				this._decodeMins[i] = decode.GetElementAsNumber(i * 2 + 4);
				this._decodeMaxs[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this._reader = new BitStreamReader(stream.DecodedStream);
			this._reader.Init();
			this._colorSpace = shading.ColorSpace;
			this._functions = shading.Functions;

			return true;
		}

		private int DetachDomain()
		{
			// Only the low two bits are kept, so the flag is always between 0 and 3.
			return this._reader.ReadBits(this._bitsPerFlag) & 3;
		}

		private void ExitLine(ref double x, ref double y)
		{
			x = this._decodeXMin +
				(uint)this._reader.ReadBits(this._bitsPerCoordinate) * (this._decodeXMax - this._decodeXMin) / (uint)this._coordinateMask;

			y = this._decodeYMin +
				(uint)this._reader.ReadBits(this._bitsPerCoordinate) * (this._decodeYMax - this._decodeYMin) / (uint)this._coordinateMask;
		}

		private void ExtractPath(ref double r, ref double g, ref double b, int colorComponentCount)
		{
			// Eight slots match the component cap checked in ProcessPane.
			double[] values = new double[8];

			for (int i = 0; i < this._colorComponentCount; i++)
				values[i] = this._decodeMins[i] + this._reader.ReadBits(this._bitsPerComponent) * (this._decodeMaxs[i] - this._decodeMins[i]) / this._componentMask;

			byte[] colors = new byte[3];

			if (this._functions.Length > 0)
				values = this._functions[this._functions.Length - 1].Calculate(values);

			this._colorSpace.ConvertToRgb(values, 0, colors, 0, colorComponentCount);
			r = colors[0] / 255.0;
			g = colors[1] / 255.0;
			b = colors[2] / 255.0;
		}

		internal int SortBuilder(VectorDesigner data, PdfMatrix targetMatrix, int colorComponentCount)
		{
			int verticesFlag = DetachDomain();
			ExitLine(ref data.X, ref data.Y);
			targetMatrix.TransformPoint(ref data.X, ref data.Y);
			ExtractPath(ref data.Red, ref data.Green, ref data.Blue, colorComponentCount);
			// Each vertex record begins on a byte boundary, so any leftover bits are dropped
			// before the next read.
			this._reader.ByteAlign();
			return verticesFlag;
		}

		internal bool ShowLine(VectorDesigner[] verts, int cornerCount, int vertexCount, PdfMatrix targetMatrix, int colorComponentCount)
		{
			// Fills verts[cornerCount] up to, but not including, verts[cornerCount + vertexCount].
			// If the data runs out part way through, it returns false and leaves the earlier slots
			// already written.
			for (int i = cornerCount; i < cornerCount + vertexCount; i++)
			{
				if (this._reader.NoMoreData)
					return false;

				ExitLine(ref verts[i].X, ref verts[i].Y);
				targetMatrix.TransformPoint(ref verts[i].X, ref verts[i].Y);
				ExtractPath(ref verts[i].Red, ref verts[i].Green, ref verts[i].Blue, colorComponentCount);
				this._reader.ByteAlign();
			}

			return true;
		}
	}
}

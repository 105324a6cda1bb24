/*
 * Decodes vertices from a bit-packed shading stream. Each vertex can carry a flag, an x/y pair
 * mapped through the Decode ranges and a matrix, and colour components mapped the same way, run
 * through any shading functions and converted to RGB in 0..1. BuildAspect must succeed first,
 * because it reads the bit widths and the Decode array and creates the reader every other member
 * uses. ProcessFunction reads one flagged vertex, and FreeDeployment fills a run of unflagged
 * ones.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class SelectionToken
	{
		private int _bitsPerCoordinate;
		private int _bitsPerComponent;
		private int _bitsPerFlag;
		private int _componentCount;
		private int _maxCoordinate;
		private int _maxComponent;
		private double _xMin;
		private double _xMax;
		private double _yMin;
		private double _yMax;
		private double[] _decodeMin;
		private double[] _decodeMax;
		private PdfColorSpace _colorSpace;
		private PdfFunction[] _functions;
		private BitStreamReader _reader;
		internal SelectionToken()
		{
		}

		internal bool ResolveDeployment
		{
			get { return _reader.NoMoreData; }
		}

		/// <summary>
		/// Returns false when the shading is not a stream, BitsPerCoordinate is missing or zero,
		/// BitsPerComponent is zero, there are more than 8 colour components, or Decode does not
		/// hold 4 values plus 2 per component (10 for three components).
		/// </summary>
		internal bool BuildAspect(GraphicShading shading)
		{
			PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null)
				return false;
			_bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			_bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			_bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (_bitsPerCoordinate == 0 || _bitsPerComponent == 0)
				return false;
			_componentCount = shading.ColorSpace.ColorComponentCount;
			if (_componentCount > 8)
				return false;
			// With functions present, each vertex carries one input value instead of one value per
			// colour component.
			if (shading.Functions.Length > 0)
				_componentCount = 1;
			// A 32-bit width is handled separately because C# masks the shift count, so 1 << 32
			// yields 1. The stored -1 read as uint is 0xFFFFFFFF.
			_maxCoordinate = _bitsPerCoordinate == 32 ? -1 : (1 << _bitsPerCoordinate) - 1;
			_maxComponent = (1 << _bitsPerComponent) - 1;
			PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
			if (decode == null || decode.Length != 4 + _componentCount * 2)
				return false;
			_xMin = decode.GetElementAsNumber(0);
			_xMax = decode.GetElementAsNumber(1);
			_yMin = decode.GetElementAsNumber(2);
			_yMax = decode.GetElementAsNumber(3);
			_decodeMin = new double[_componentCount];
			_decodeMax = new double[_componentCount];
			for (int i = 0; i < _componentCount; i++)
			{
				_decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				_decodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			_reader = new BitStreamReader(shadingStream.DecodedStream);
			_reader.Init();
			_colorSpace = shading.ColorSpace;
			_functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the two low bits of the flag are kept, giving 0 to 3.
			return _reader.ReadBits(_bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps a raw value linearly onto the Decode range. With 8 bits, a raw 128 gives xMin +
			// 128*(xMax-xMin)/255. The uint casts keep 32-bit values unsigned.
			x = _xMin + (uint)_reader.ReadBits(_bitsPerCoordinate) * (_xMax - _xMin) / (uint)_maxCoordinate;
			y = _yMin + (uint)_reader.ReadBits(_bitsPerCoordinate) * (_yMax - _yMin) / (uint)_maxCoordinate;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int componentCount)
		{
			// Sized 8 to match the component limit checked in BuildAspect.
			double[] components = new double[8];
			for (int i = 0; i < _componentCount; i++)
			{
				components[i] = _decodeMin[i] + _reader.ReadBits(_bitsPerComponent) * (_decodeMax[i] - _decodeMin[i]) / _maxComponent;
			}
			byte[] rgb = new byte[3];
			// A single function maps all inputs to all outputs, whereas several functions each
			// supply one output component from the same inputs.
			if (_functions.Length == 1)
				components = _functions[0].Calculate(components);
			else if (_functions.Length > 1)
			{
				double[] input = components;
				components = new double[8];
				for (int i = 0; i < _functions.Length; i++)
					components[i] = _functions[i].Calculate(input)[0];
			}
			// The componentCount argument, not the field, tells the conversion how many components
			// to read.
			_colorSpace.ConvertToRgb(components, 0, rgb, 0, componentCount);
			r = rgb[0] / 255.0;
			g = rgb[1] / 255.0;
			b = rgb[2] / 255.0;
		}

		internal int ProcessFunction(SolutionSerializer vertex, PdfMatrix matrix, int componentCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.x, ref vertex.y);
			matrix.TransformPoint(ref vertex.x, ref vertex.y);
			ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, componentCount);
			// Skips the leftover bits, so the next vertex starts on a byte boundary.
			_reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads count unflagged vertices into vertices[start..start+count). It returns false when
		/// the data ends first, and entries filled before that point stay written. The array
		/// entries must already exist.
		/// </summary>
		internal bool FreeDeployment(SolutionSerializer[] vertices, int start, int count, PdfMatrix matrix, int componentCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (_reader.NoMoreData)
					return false;
				ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
				matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
				ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, componentCount);
				_reader.ByteAlign();
			}
			return true;
		}
	}
}

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Reads vertices from a mesh shading stream using its BitsPerCoordinate, BitsPerComponent,
    /// BitsPerFlag and Decode entries.
    /// </summary>
    internal class DirectoryStream
    {
        private int _bitsPositionCoordinate;
        private int _bitsPositionColorComponent;
        private int _bitsPositionFlag;
        private int _colorComponentCount;
        private int _coordinateMaxValue;
        private int _colorComponentMaxValue;
        private double _xmin, _xmax, _ymin, _ymax;
        private double[] _cmpmin;
        private double[] _cmpmax;
        private PdfColorSpace _colorSpace;
        private PdfFunction[] _functions;
        private BitStreamReader _bitStreamReader;
        
        internal DirectoryStream()
        {
        }

        internal bool EndOfCommnads
        {
            get
            {
                return _bitStreamReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, when the shading is not a stream, a bit
        /// width is 0, there are more than 8 colour components, or the Decode array length does not
        /// match.
        /// </summary>
        internal bool InitShading(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }

            _bitsPositionCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            _bitsPositionColorComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            _bitsPositionFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if( _bitsPositionCoordinate == 0 || _bitsPositionColorComponent == 0)
            {
                return false;
            }

            _colorComponentCount = shading.ColorSpace.ColorComponentCount;
            if (_colorComponentCount > 8)
            {
                //don't support
                return false;
            }

            // With functions, each vertex carries a single parametric value instead of full colour
            // components.
            if(shading.Functions.Length > 0)
            {
                _colorComponentCount = 1;
            }

            _coordinateMaxValue = _bitsPositionCoordinate == 32 ? -1 : (1 << _bitsPositionCoordinate) - 1;
            _colorComponentMaxValue = (1 << _bitsPositionColorComponent) - 1;

            PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds xmin, xmax, ymin, ymax and then a min/max pair per component. Example:
            // 3 components need 10 entries.
            if (decodeArray == null ||  decodeArray.Length != 4 + _colorComponentCount * 2)
            {
                return false;
            }

            _xmin = decodeArray.GetElementAsNumber(0);
            _xmax = decodeArray.GetElementAsNumber(1);
            _ymin = decodeArray.GetElementAsNumber(2);
            _ymax = decodeArray.GetElementAsNumber(3);

            _cmpmin = new double[_colorComponentCount];
            _cmpmax = new double[_colorComponentCount];

            for (int i = 0; i < _colorComponentCount; i++)
            {
                _cmpmin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                _cmpmax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            _bitStreamReader = new BitStreamReader(cosStream.DecodedStream);
            _bitStreamReader.Init();

            _colorSpace = shading.ColorSpace;
            _functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, giving a value of 0 to 3.
            return _bitStreamReader.ReadBits(_bitsPositionFlag) & 3;
        }

        private void ReadCoordinate(ref double x, ref double y)
        {
            // Maps a raw sample linearly into the decode range. Example: 8 bits with a raw value
            // of 255 gives xmax, and 0 gives xmin.
            x = _xmin + (uint)_bitStreamReader.ReadBits(_bitsPositionCoordinate) * (_xmax - _xmin) / (uint)_coordinateMaxValue;
            y = _ymin + (uint)_bitStreamReader.ReadBits(_bitsPositionCoordinate) * (_ymax - _ymin) / (uint)_coordinateMaxValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int patchInterpolateColorComponent)
        {
            int i;
            // Sized 8 to match the component limit enforced in InitShading.
            double[] cmp = new double[8];
            for (i = 0; i < _colorComponentCount; i++)
            {
                cmp[i] = _cmpmin[i] + _bitStreamReader.ReadBits(_bitsPositionColorComponent) * (_cmpmax[i] - _cmpmin[i]) / _colorComponentMaxValue;
            }
            byte[] rgb = new byte[3];
            // One function gives all components; an array gives one function per component.
            if (_functions.Length == 1)
                cmp = _functions[0].Calculate(cmp);
            else if (_functions.Length > 0)
            {
                double[] input = cmp;
                cmp = new double[8];
                for (i = 0; i < _functions.Length; i++)
                    cmp[i] = _functions[i].Calculate(input)[0];
            }

            _colorSpace.ConvertToRgb(cmp, 0, rgb, 0, patchInterpolateColorComponent);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex that is preceded by its flag and returns that flag. The reader is then
        /// aligned to the next byte.
        /// </summary>
        internal int ReadVertexData(CommandStack data, PdfMatrix matrix, int patchInterpolateColorComponent)
        {
            int flag = ReadFlag();
            ReadCoordinate(ref data.x, ref data.y);
            matrix.TransformPoint(ref data.x, ref data.y);
            ReadColor(ref data.r, ref data.g, ref data.b, patchInterpolateColorComponent);
            _bitStreamReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads vertices without flags into datas[position .. position+length). Returns false as
        /// soon as the stream is exhausted, and entries filled before that point are already
        /// overwritten.
        /// </summary>
        internal bool ReadVertexDatas(CommandStack[] datas, int position, int length, PdfMatrix matrix, int patchInterpolateColorComponent)
        {
            for (int i = position; i < position + length; i++)
            {
                if (_bitStreamReader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinate(ref datas[i].x, ref datas[i].y);
                matrix.TransformPoint(ref datas[i].x, ref datas[i].y);
                ReadColor(ref datas[i].r, ref datas[i].g, ref datas[i].b, patchInterpolateColorComponent);
                _bitStreamReader.ByteAlign();
            }
            return true;
        }
    }
}

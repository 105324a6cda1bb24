#region namespaces

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion 

namespace MivaFen.Render.Xamarin.Mac
{
    internal class NetworkContext
    {
        internal const int lineMap = 256;

        private static PdfMatrix GetShadingMatrix(GraphicShading _Shading, PdfMatrix _Ctm)
        {
            PdfMatrix _Result = new PdfMatrix();

            PdfCosArray _Matrix = _Shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (_Matrix != null)
            {
                _Result = new PdfMatrix(_Matrix.GetElementAsNumber(0), _Matrix.GetElementAsNumber(1), _Matrix.GetElementAsNumber(2), _Matrix.GetElementAsNumber(3), _Matrix.GetElementAsNumber(4), _Matrix.GetElementAsNumber(5));
            }

            PdfMatrix _ResultMatrix = new PdfMatrix(_Ctm);

            _ResultMatrix.Invert();

            PdfMatrix _Tmp = new PdfMatrix(_Result);

            _Tmp.Invert();

            _ResultMatrix.Multiply(_Tmp, true);

            return _ResultMatrix;
        }

        private static bool IntersectScanline(int _Y, double _X0, double _Y0, double _X1, double _Y1, ref double _X)
        {
            if (_Y1 != _Y0)
            {
                if (_Y1 < _Y0)
                {
                    if (_Y < _Y1)
                    {
                        return false;
                    }
                    if (_Y > _Y0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (_Y < _Y0)
                    {
                        return false;
                    }
                    if (_Y > _Y1)
                    {
                        return false;
                    }
                }

                _X = _X0 + (_X1 - _X0) * (_Y - _Y0) / (_Y1 - _Y0);

                return true;
            }

            return false;
        }

        internal static void SaveMethod(GraphicShading _Shading, PdfStripRenderingSurface<int> _RenderingSurface, PdfMatrix _CTM, int _Alpha, int gp_Id)
        {
            PdfMatrix _DefaultMatrix = GetShadingMatrix(_Shading, _CTM);

            if (_DefaultMatrix == null)
            {
                return;
            }

            PdfCosArray _Domain = _Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain == null)
            {
                return;
            }

            if (_Domain.Length < 4)
            {
                return;
            }

            double _X0 = _Domain.GetElementAsNumber(0);
            double _X1 = _Domain.GetElementAsNumber(1);
            double _Y0 = _Domain.GetElementAsNumber(2);
            double _Y1 = _Domain.GetElementAsNumber(3);

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            double[] _Position = new double[2];
            double[] _Color;
            byte[] _BackdropColor = new byte[4];

            _BackdropColor[3] = (byte)_Alpha;

            int[][] _RenderingSurfaceBitmap = _RenderingSurface.Bitmap;

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _DefaultMatrix.TransformPoint(ref x, ref y);

                    if (x < _X0 || x > _X1 || y < _Y0 || y > _Y1)
                    {
                        continue;
                    }

                    _Position[0] = x;
                    _Position[1] = y;

                    _Color = _Shading.CalculateColor(_Position);

                    _Shading.ColorSpace.ConvertToRgb(_Color, 0, _BackdropColor, 0, gp_Id);

                    _RenderingSurfaceBitmap[_Y][_X] = (_Alpha << 24) + (_BackdropColor[0] << 16) + (_BackdropColor[1] << 8) + _BackdropColor[2];
                }
            }
        }

        internal static void SaveMethod(GraphicShading _Shading, PdfStripRenderingSurface<byte> _RenderingSurface, PdfMatrix _CTM, int _Alpha, int gp_Id)
        {
            PdfMatrix _DefaultMatrix = GetShadingMatrix(_Shading, _CTM);

            if (_DefaultMatrix == null)
            {
                return;
            }

            PdfCosArray _Domain = _Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain == null)
            {
                return;
            }

            if (_Domain.Length < 4)
            {
                return;
            }

            double _X0 = _Domain.GetElementAsNumber(0);
            double _X1 = _Domain.GetElementAsNumber(1);
            double _Y0 = _Domain.GetElementAsNumber(2);
            double _Y1 = _Domain.GetElementAsNumber(3);

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            double[] _Position = new double[2];
            double[] _Color;
            byte[] _BackdropColor = new byte[4];

            _BackdropColor[3] = (byte)_Alpha;

            byte[][] _RenderingSurfaceBitmap = _RenderingSurface.Bitmap;

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _DefaultMatrix.TransformPoint(ref x, ref y);

                    if (x < _X0 || x > _X1 || y < _Y0 || y > _Y1)
                    {
                        continue;
                    }

                    _Position[0] = x;
                    _Position[1] = y;

                    _Color = _Shading.CalculateColor(_Position);

                    _Shading.ColorSpace.ConvertToRgb(_Color, 0, _BackdropColor, 0, gp_Id);

                    Buffer.BlockCopy(_BackdropColor, 0, _RenderingSurfaceBitmap[_Y], _X * 4, 4);
                }
            }
        }

        internal static void DisableForm(GraphicShading gp_Shading, PdfStripRenderingSurface<int> gp_StripRenderingSurface, PdfMatrix gp_Ctm, int gi_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 4)
            {
                return;
            }

            double _StartX = _Coords.GetElementAsNumber(0);
            double _StartY = _Coords.GetElementAsNumber(1);
            double _EndX = _Coords.GetElementAsNumber(2);
            double _EndY = _Coords.GetElementAsNumber(3);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            int _Width = gp_StripRenderingSurface.Width;
            int _Height = gp_StripRenderingSurface.Height;

            double _XD = _EndX - _StartX;
            double _YD = _EndY - _StartY;

            double _DD = _XD * _XD + _YD * _YD;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            int[][] _RenderingSurfaceBitmap = gp_StripRenderingSurface.Bitmap;

            int _BandeColorAlphaIndex = 3;
            int _BandeColorRIndex = 2;
            int _BandeColorGIndex = 1;
            int _BandeColorBIndex = 0;

            double[] _Position = new double[1];
            double[] _Color;

            byte[] _BandeColors = new byte[1024];
            byte[] _TmpColor = new byte[3];

            for (int _B = 0; _B < 256; _B++)
            {
                _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                _Color = gp_Shading.CalculateColor(_Position);

                gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gi_BB;
                _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
            }

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _CtmClone.TransformPoint(ref x, ref y);

                    int _B = (int)((((x - _StartX) * _XD + (y - _StartY) * _YD)) / _DD * 255);

                    if (_B < 0)
                    {
                        if (!gp_Shading.Extend[0])
                        {
                            continue;
                        }

                        _B = 0;
                    }
                    else if (_B >= 256)
                    {
                        if (!gp_Shading.Extend[1])
                        {
                            continue;
                        }

                        _B = 255;
                    }

                    Buffer.BlockCopy(_BandeColors, _B * 4, _RenderingSurfaceBitmap[_Y], _X * 4, 4);
                }
            }
        }

        internal static void DisableForm(GraphicShading gp_Shading, PdfStripRenderingSurface<byte> gp_StripRenderingSurface, PdfMatrix gp_Ctm, int gi_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 4)
            {
                return;
            }

            double _StartX = _Coords.GetElementAsNumber(0);
            double _StartY = _Coords.GetElementAsNumber(1);
            double _EndX = _Coords.GetElementAsNumber(2);
            double _EndY = _Coords.GetElementAsNumber(3);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            int _Width = gp_StripRenderingSurface.Width;
            int _Height = gp_StripRenderingSurface.Height;

            double _XD = _EndX - _StartX;
            double _YD = _EndY - _StartY;

            double _DD = _XD * _XD + _YD * _YD;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            int _BandeColorRIndex = 0;
            int _BandeColorGIndex = 1;
            int _BandeColorBIndex = 2;
            int _BandeColorAlphaIndex = 3;

            byte[][] _RenderingSurfaceBitmap = gp_StripRenderingSurface.Bitmap;

            double[] _Position = new double[1];
            double[] _Color;

            byte[] _BandeColors = new byte[1024];
            byte[] _TmpColor = new byte[3];

            for (int _B = 0; _B < 256; _B++)
            {
                _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                _Color = gp_Shading.CalculateColor(_Position);

                gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gi_BB;
                _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
            }

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _CtmClone.TransformPoint(ref x, ref y);

                    int _B = (int)((((x - _StartX) * _XD + (y - _StartY) * _YD)) / _DD * 255);

                    if (_B < 0)
                    {
                        if (!gp_Shading.Extend[0])
                        {
                            continue;
                        }

                        _B = 0;
                    }
                    else if (_B >= 256)
                    {
                        if (!gp_Shading.Extend[1])
                        {
                            continue;
                        }

                        _B = 255;
                    }

                    Buffer.BlockCopy(_BandeColors, _B * 4, _RenderingSurfaceBitmap[_Y], _X * 4, 4);
                }
            }
        }

        internal static void RebuildNode(GraphicShading gp_Shading, PdfStripRenderingSurface<int> gp_StripRenderingSurface, PdfMatrix gp_Ctm, int gp_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 6)
            {
                return;
            }

            double _X0 = _Coords.GetElementAsNumber(0);
            double _Y0 = _Coords.GetElementAsNumber(1);
            double _R0 = _Coords.GetElementAsNumber(2);
            double _X1 = _Coords.GetElementAsNumber(3);
            double _Y1 = _Coords.GetElementAsNumber(4);
            double _R1 = _Coords.GetElementAsNumber(5);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            double _A = (_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1) - (_R0 - _R1) * (_R0 - _R1);

            int _Width = gp_StripRenderingSurface.Width;
            int _Height = gp_StripRenderingSurface.Height;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            bool _ExtredSphere = false;

            if (_R0 > _R1)
            {
                if ((int)Math.Sqrt((_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1)) < (_R0 - _R1))
                {
                    _ExtredSphere = true;
                }
            }

            int[][] _BitmapData = gp_StripRenderingSurface.Bitmap;

            int _BandeColorAlphaIndex = 3;
            int _BandeColorRIndex = 2;
            int _BandeColorGIndex = 1;
            int _BandeColorBIndex = 0;

            double[] _Position = new double[1];
            double[] _Color;

            byte[] _BandeColors = new byte[1024];
            byte[] _TmpColor = new byte[3];

            for (int _B = 0; _B < 256; _B++)
            {
                _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                _Color = gp_Shading.CalculateColor(_Position);

                gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gp_BB;
                _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
            }

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _CtmClone.TransformPoint(ref x, ref y);

                    double _Bq = -2 * ((x - _X0) * (_X1 - _X0) + (y - _Y0) * (_Y1 - _Y0) + _R0 * (_R1 - _R0));

                    double _C = (x - _X0) * (x - _X0) + (y - _Y0) * (y - _Y0) - _R0 * _R0;

                    double _S;

                    if (_A == 0)
                    {
                        _S = -_C / _Bq;
                    }
                    else
                    {
                        double _D = _Bq * _Bq - 4 * _A * _C;

                        if (_D < 0)
                        {
                            continue;
                        }

                        double _T = Math.Sqrt(_D);

                        double _Sa;
                        double _Sb;

                        if (_A > 0)
                        {
                            _Sa = (-_Bq - _T) / (2.0 * _A);
                            _Sb = (-_Bq + _T) / (2.0 * _A);
                        }
                        else
                        {
                            _Sb = (-_Bq - _T) / (2.0 * _A);
                            _Sa = (-_Bq + _T) / (2.0 * _A);
                        }

                        if (_ExtredSphere)
                        {
                            if (_Sa >= 0 || gp_Shading.Extend[0])
                            {
                                _S = _Sa;
                            }
                            else
                            {
                                _S = _Sb;
                            }
                        }
                        else
                        {
                            if (_Sb <= 1 || gp_Shading.Extend[1])
                            {
                                _S = _Sb;
                            }
                            else
                            {
                                _S = _Sa;
                            }
                        }

                        if (_R0 + _S * (_R1 - _R0) < 0)
                        {
                            continue;
                        }
                    }

                    int _B = (int)(_S * 255);

                    if (_B < 0)
                    {
                        if (!gp_Shading.Extend[0])
                        {
                            continue;
                        }

                        _B = 0;
                    }

                    if (_B >= 256)
                    {
                        if (!gp_Shading.Extend[1])
                        {
                            continue;
                        }

                        _B = 255;
                    }

                    Buffer.BlockCopy(_BandeColors, _B * 4, _BitmapData[_Y], _X * 4, 4);
                }
            }
        }

        internal static void RebuildNode(GraphicShading gp_Shading, PdfStripRenderingSurface<byte> gp_StripRenderingSurface, PdfMatrix gp_Ctm, int gp_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 6)
            {
                return;
            }

            double _X0 = _Coords.GetElementAsNumber(0);
            double _Y0 = _Coords.GetElementAsNumber(1);
            double _R0 = _Coords.GetElementAsNumber(2);
            double _X1 = _Coords.GetElementAsNumber(3);
            double _Y1 = _Coords.GetElementAsNumber(4);
            double _R1 = _Coords.GetElementAsNumber(5);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            double _A = (_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1) - (_R0 - _R1) * (_R0 - _R1);

            int _Width = gp_StripRenderingSurface.Width;
            int _Height = gp_StripRenderingSurface.Height;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            bool _ExtredSphere = false;

            if (_R0 > _R1)
            {
                if ((int)Math.Sqrt((_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1)) < (_R0 - _R1))
                {
                    _ExtredSphere = true;
                }
            }

            int _BandeColorRIndex = 0;
            int _BandeColorGIndex = 1;
            int _BandeColorBIndex = 2;
            int _BandeColorAlphaIndex = 3;

            byte[][] _BitmapData = gp_StripRenderingSurface.Bitmap;

            double[] _Position = new double[1];
            double[] _Color;

            byte[] _BandeColors = new byte[1024];
            byte[] _TmpColor = new byte[3];

            for (int _B = 0; _B < 256; _B++)
            {
                _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                _Color = gp_Shading.CalculateColor(_Position);

                gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gp_BB;
                _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
            }

            for (int _Y = 0; _Y < _Height; _Y++)
            {
                for (int _X = 0; _X < _Width; _X++)
                {
                    double x = _X;
                    double y = _Y;

                    _CtmClone.TransformPoint(ref x, ref y);

                    double _Bq = -2 * ((x - _X0) * (_X1 - _X0) + (y - _Y0) * (_Y1 - _Y0) + _R0 * (_R1 - _R0));

                    double _C = (x - _X0) * (x - _X0) + (y - _Y0) * (y - _Y0) - _R0 * _R0;

                    double _S;

                    if (_A == 0)
                    {
                        _S = -_C / _Bq;
                    }
                    else
                    {
                        double _D = _Bq * _Bq - 4 * _A * _C;

                        if (_D < 0)
                        {
                            continue;
                        }

                        double _T = Math.Sqrt(_D);

                        double _Sa;
                        double _Sb;

                        if (_A > 0)
                        {
                            _Sa = (-_Bq - _T) / (2.0 * _A);
                            _Sb = (-_Bq + _T) / (2.0 * _A);
                        }
                        else
                        {
                            _Sb = (-_Bq - _T) / (2.0 * _A);
                            _Sa = (-_Bq + _T) / (2.0 * _A);
                        }

                        if (_ExtredSphere)
                        {
                            if (_Sa >= 0 || gp_Shading.Extend[0])
                            {
                                _S = _Sa;
                            }
                            else
                            {
                                _S = _Sb;
                            }
                        }
                        else
                        {
                            if (_Sb <= 1 || gp_Shading.Extend[1])
                            {
                                _S = _Sb;
                            }
                            else
                            {
                                _S = _Sa;
                            }
                        }

                        if (_R0 + _S * (_R1 - _R0) < 0)
                        {
                            continue;
                        }
                    }

                    int _B = (int)(_S * 255);

                    if (_B < 0)
                    {
                        if (!gp_Shading.Extend[0])
                        {
                            continue;
                        }

                        _B = 0;
                    }

                    if (_B >= 256)
                    {
                        if (!gp_Shading.Extend[1])
                        {
                            continue;
                        }

                        _B = 255;
                    }

                    Buffer.BlockCopy(_BandeColors, _B * 4, _BitmapData[_Y], _X * 4, 4);
                }
            }
        }

        internal static void NavigateBitmap(GraphicShading _Shading, PdfStripRenderingSurface<int> _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[] {new ViewResolver(), new ViewResolver(), new ViewResolver()};

            while (!_Flags.JoinAspect)
            {
                ViewResolver _Corner = new ViewResolver();

                int _Flag = _Flags.DisableDisk(_Corner, _Ctm, gp_Id);

                if (_Flag == 0)
                {
                    _Corners[0] = _Corner;

                    for (int _I = 1; _I < 3; _I++)
                    {
                        _Flags.DisableDisk(_Corners[_I], _Ctm, gp_Id);
                    }
                }
                else
                {
                    if (_Flag == 1)
                    {
                        _Corners[0] = _Corners[1];
                    }

                    _Corners[1] = _Corners[2];
                    _Corners[2] = _Corner;
                }

                TriangleFill(_RenderingSurface, _Alpha, _Corners);
            }
        }

        internal static void NavigateBitmap(GraphicShading _Shading, PdfStripRenderingSurface<byte> _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[] { new ViewResolver(), new ViewResolver(), new ViewResolver() };

            while (!_Flags.JoinAspect)
            {
                ViewResolver _Corner = new ViewResolver();

                int _Flag = _Flags.DisableDisk(_Corner, _Ctm, gp_Id);

                if (_Flag == 0)
                {
                    _Corners[0] = _Corner;

                    for (int _I = 1; _I < 3; _I++)
                    {
                        _Flags.DisableDisk(_Corners[_I], _Ctm, gp_Id);
                    }
                }
                else
                {
                    if (_Flag == 1)
                    {
                        _Corners[0] = _Corners[1];
                    }

                    _Corners[1] = _Corners[2];
                    _Corners[2] = _Corner;
                }

                TriangleFill(_RenderingSurface, _Alpha, _Corners);
            }
        }

        internal static void DisconnectQueue(GraphicShading _Shading, PdfStripRenderingSurface<int> _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            int _Verticles = (int)_Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (_Verticles < 2 || _Verticles > int.MaxValue / 2)
            {
                return;
            }

            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[_Verticles * 2];

            for (int _I = 0; _I < _Corners.Length; _I++)
            {
                _Corners[_I] = new ViewResolver();
            }

            if (!_Flags.ChangeStub(_Corners, 0, _Verticles, _Ctm, gp_Id))
            {
                return;
            }

            int _Strat = 0;

            while (true)
            {
                int _StartQueueIndex = _Strat * _Verticles;
                int _NextQueueIndex = (1 - _Strat) * _Verticles;

                if (!_Flags.ChangeStub(_Corners, _NextQueueIndex, _Verticles, _Ctm, gp_Id))
                {
                    return;
                }

                ViewResolver[] _TmpCorners = new ViewResolver[3];

                for (int _Vertex = 1; _Vertex < _Verticles; _Vertex++)
                {
                    _TmpCorners[0] = _Corners[_StartQueueIndex + _Vertex];
                    _TmpCorners[1] = _Corners[_NextQueueIndex + _Vertex - 1];
                    _TmpCorners[2] = _Corners[_StartQueueIndex + _Vertex - 1];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);

                    _TmpCorners[2] = _Corners[_NextQueueIndex + _Vertex];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);
                }

                _Strat = 1 - _Strat;
            }
        }

        internal static void DisconnectQueue(GraphicShading _Shading, PdfStripRenderingSurface<byte> _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            int _Verticles = (int)_Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (_Verticles < 2 || _Verticles > int.MaxValue / 2)
            {
                return;
            }

            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[_Verticles * 2];

            for (int _I = 0; _I < _Corners.Length; _I++)
            {
                _Corners[_I] = new ViewResolver();
            }

            if (!_Flags.ChangeStub(_Corners, 0, _Verticles, _Ctm, gp_Id))
            {
                return;
            }

            int _Strat = 0;

            while (true)
            {
                int _StartQueueIndex = _Strat * _Verticles;
                int _NextQueueIndex = (1 - _Strat) * _Verticles;

                if (!_Flags.ChangeStub(_Corners, _NextQueueIndex, _Verticles, _Ctm, gp_Id))
                {
                    return;
                }

                ViewResolver[] _TmpCorners = new ViewResolver[3];

                for (int _Vertex = 1; _Vertex < _Verticles; _Vertex++)
                {
                    _TmpCorners[0] = _Corners[_StartQueueIndex + _Vertex];
                    _TmpCorners[1] = _Corners[_NextQueueIndex + _Vertex - 1];
                    _TmpCorners[2] = _Corners[_StartQueueIndex + _Vertex - 1];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);

                    _TmpCorners[2] = _Corners[_NextQueueIndex + _Vertex];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);
                }

                _Strat = 1 - _Strat;
            }
        }

        private static void TriangleFill(PdfStripRenderingSurface<int> _RenderingSurface, int _Alpha, ViewResolver[] _Corners)
        {
            double _Y0 = _Corners[0].nextSession;
            double _Y1 = _Corners[0].nextSession;

            for (int _C = 1; _C < 3; _C++)
            {
                if (_Y0 > _Corners[_C].nextSession)
                {
                    _Y0 = _Corners[_C].nextSession;
                }

                if (_Y1 < _Corners[_C].nextSession)
                {
                    _Y1 = _Corners[_C].nextSession;
                }
            }

            if (_Y0 == _Y1)
            {
                return;
            }

            int _YMin = (int)Math.Floor(_Y0);
            int _YMax = (int)Math.Ceiling(_Y1);

            if (_YMin < 0)
            {
                _YMin = 0;
            }

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            byte[] _Color = new byte[4];

            double[] _SplittedXes = new double[3];
            double[] _SplittedR = new double[3];
            double[] _SplittedG = new double[3];
            double[] _SplittedB = new double[3];

            int _ColorBIndex = 0;
            int _ColorGIndex = 1;
            int _ColorRIndex = 2;
            int _ColorAlphaIndex = 3;

            int[][] _Bitmap = _RenderingSurface.Bitmap;

            _Color[_ColorAlphaIndex] = (byte)_Alpha;

            if (_YMax >= _Height)
            {
                _YMax = _Height - 1;
            }

            for (int _Y = _YMin; _Y <= _YMax; _Y++)
            {
                int _SplitCount = 0;

                for (int _CornerIndex = 0; _CornerIndex < 3; _CornerIndex++)
                {
                    var C0 = _Corners[_CornerIndex];
                    var C1 = _Corners[(_CornerIndex + 1) % 3];

                    if (IntersectScanline(_Y, C0.lineMap, C0.nextSession, C1.lineMap, C1.nextSession, ref _SplittedXes[_SplitCount]))
                    {
                        _SplittedR[_SplitCount] = C0.nextAddress + (C1.nextAddress - C0.nextAddress) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedG[_SplitCount] = C0.rootOutput + (C1.rootOutput - C0.rootOutput) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedB[_SplitCount] = C0.querySet + (C1.querySet - C0.querySet) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);

                        _SplitCount++;
                    }
                }

                if (_SplitCount == 2)
                {
                    int _Ax;
                    int _Bx;
                    int _A_Id;
                    int _B_Id;

                    if (_SplittedXes[0] < _SplittedXes[1])
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[0]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[1]);
                        _A_Id = 0;
                        _B_Id = 1;
                    }
                    else
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[1]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[0]);
                        _A_Id = 1;
                        _B_Id = 0;
                    }

                    int _FillStart = _Ax;
                    int _FillEnd = _Bx;

                    if (_FillStart < 0)
                    {
                        _FillStart = 0;
                    }

                    if (_FillEnd > _Width)
                    {
                        _FillEnd = _Width;
                    }

                    double _NextR = (_SplittedR[_B_Id] - _SplittedR[_A_Id]) / (_Bx - _Ax);
                    double _NextG = (_SplittedG[_B_Id] - _SplittedG[_A_Id]) / (_Bx - _Ax);
                    double _NextB = (_SplittedB[_B_Id] - _SplittedB[_A_Id]) / (_Bx - _Ax);

                    double _R = _SplittedR[_A_Id] + (_FillStart - _Ax) * _NextR;
                    double _G = _SplittedG[_A_Id] + (_FillStart - _Ax) * _NextG;
                    double _B = _SplittedB[_A_Id] + (_FillStart - _Ax) * _NextB;

                    for (int _X = _FillStart; _X < _FillEnd; _X++)
                    {
                        _R += _NextR;
                        _G += _NextG;
                        _B += _NextB;

                        _Color[_ColorRIndex] = (byte)(_R * 255 + 0.5);
                        _Color[_ColorGIndex] = (byte)(_G * 255 + 0.5);
                        _Color[_ColorBIndex] = (byte)(_B * 255 + 0.5);

                        Buffer.BlockCopy(_Color, 0, _Bitmap[_Y], _X * 4, 4);
                    }
                }
            }
        }

        private static void TriangleFill(PdfStripRenderingSurface<byte> _RenderingSurface, int _Alpha, ViewResolver[] _Corners)
        {
            double _Y0 = _Corners[0].nextSession;
            double _Y1 = _Corners[0].nextSession;

            for (int _C = 1; _C < 3; _C++)
            {
                if (_Y0 > _Corners[_C].nextSession)
                {
                    _Y0 = _Corners[_C].nextSession;
                }

                if (_Y1 < _Corners[_C].nextSession)
                {
                    _Y1 = _Corners[_C].nextSession;
                }
            }

            if (_Y0 == _Y1)
            {
                return;
            }

            int _YMin = (int)Math.Floor(_Y0);
            int _YMax = (int)Math.Ceiling(_Y1);

            if (_YMin < 0)
            {
                _YMin = 0;
            }

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            byte[] _Color = new byte[4];

            double[] _SplittedXes = new double[3];
            double[] _SplittedR = new double[3];
            double[] _SplittedG = new double[3];
            double[] _SplittedB = new double[3];

            int _ColorRIndex = 0;
            int _ColorGIndex = 1;
            int _ColorBIndex = 2;
            int _ColorAlphaIndex = 3;

            byte[][] _Bitmap = _RenderingSurface.Bitmap;

            _Color[_ColorAlphaIndex] = (byte)_Alpha;

            if (_YMax >= _Height)
            {
                _YMax = _Height - 1;
            }

            for (int _Y = _YMin; _Y <= _YMax; _Y++)
            {
                int _SplitCount = 0;

                for (int _CornerIndex = 0; _CornerIndex < 3; _CornerIndex++)
                {
                    var C0 = _Corners[_CornerIndex];
                    var C1 = _Corners[(_CornerIndex + 1) % 3];

                    if (IntersectScanline(_Y, C0.lineMap, C0.nextSession, C1.lineMap, C1.nextSession, ref _SplittedXes[_SplitCount]))
                    {
                        _SplittedR[_SplitCount] = C0.nextAddress + (C1.nextAddress - C0.nextAddress) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedG[_SplitCount] = C0.rootOutput + (C1.rootOutput - C0.rootOutput) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedB[_SplitCount] = C0.querySet + (C1.querySet - C0.querySet) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);

                        _SplitCount++;
                    }
                }

                if (_SplitCount == 2)
                {
                    int _Ax;
                    int _Bx;
                    int _A_Id;
                    int _B_Id;

                    if (_SplittedXes[0] < _SplittedXes[1])
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[0]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[1]);
                        _A_Id = 0;
                        _B_Id = 1;
                    }
                    else
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[1]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[0]);
                        _A_Id = 1;
                        _B_Id = 0;
                    }

                    int _FillStart = _Ax;
                    int _FillEnd = _Bx;

                    if (_FillStart < 0)
                    {
                        _FillStart = 0;
                    }

                    if (_FillEnd > _Width)
                    {
                        _FillEnd = _Width;
                    }

                    double _NextR = (_SplittedR[_B_Id] - _SplittedR[_A_Id]) / (_Bx - _Ax);
                    double _NextG = (_SplittedG[_B_Id] - _SplittedG[_A_Id]) / (_Bx - _Ax);
                    double _NextB = (_SplittedB[_B_Id] - _SplittedB[_A_Id]) / (_Bx - _Ax);

                    double _R = _SplittedR[_A_Id] + (_FillStart - _Ax) * _NextR;
                    double _G = _SplittedG[_A_Id] + (_FillStart - _Ax) * _NextG;
                    double _B = _SplittedB[_A_Id] + (_FillStart - _Ax) * _NextB;

                    for (int _X = _FillStart; _X < _FillEnd; _X++)
                    {
                        _R += _NextR;
                        _G += _NextG;
                        _B += _NextB;

                        _Color[_ColorRIndex] = (byte)(_R * 255 + 0.5);
                        _Color[_ColorGIndex] = (byte)(_G * 255 + 0.5);
                        _Color[_ColorBIndex] = (byte)(_B * 255 + 0.5);

                        Buffer.BlockCopy(_Color, 0, _Bitmap[_Y], _X * 4, 4);
                    }
                }
            }
        }

        internal static void SaveMethod(GraphicShading _Shading, PdfRenderingSurface _RenderingSurface, PdfMatrix _CTM, int _Alpha, int gp_Id)
        {
            PdfMatrix _DefaultMatrix = GetShadingMatrix(_Shading, _CTM);

            if (_DefaultMatrix == null)
            {
                return;
            }

            PdfCosArray _Domain = _Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain == null)
            {
                return;
            }

            if (_Domain.Length < 4)
            {
                return;
            }

            double _X0 = _Domain.GetElementAsNumber(0);
            double _X1 = _Domain.GetElementAsNumber(1);
            double _Y0 = _Domain.GetElementAsNumber(2);
            double _Y1 = _Domain.GetElementAsNumber(3);

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            double[] _Position = new double[2];
            double[] _Color;
            byte[] _BackdropColor = new byte[4];

            _BackdropColor[3] = (byte)_Alpha;

            PdfIntRenderingSurface _IntRenderingSurface = _RenderingSurface as PdfIntRenderingSurface;

            int[] _RenderingSurfaceBitmap;

            if (_IntRenderingSurface != null)
            {
                _RenderingSurfaceBitmap = _IntRenderingSurface.Bitmap;

                for (int _Y = 0; _Y < _Height; _Y++)
                {
                    for (int _X = 0; _X < _Width; _X++)
                    {
                        double x = _X;
                        double y = _Y;

                        _DefaultMatrix.TransformPoint(ref x, ref y);

                        if (x < _X0 || x > _X1 || y < _Y0 || y > _Y1)
                        {
                            continue;
                        }

                        _Position[0] = x;
                        _Position[1] = y;

                        _Color = _Shading.CalculateColor(_Position);

                        _Shading.ColorSpace.ConvertToRgb(_Color, 0, _BackdropColor, 0, gp_Id);

                        _RenderingSurfaceBitmap[_Y * _Width + _X] = (_Alpha << 24) + (_BackdropColor[0] << 16) + (_BackdropColor[1] << 8) + _BackdropColor[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface _ByteRenderingSurface = _RenderingSurface as PdfByteRenderingSurface;

                if (_ByteRenderingSurface != null)
                {
                    byte[] _Bitmap = _ByteRenderingSurface.Bitmap;

                    for (int _Y = 0; _Y < _Height; _Y++)
                    {
                        for (int _X = 0; _X < _Width; _X++)
                        {
                            double x = _X;
                            double y = _Y;

                            _DefaultMatrix.TransformPoint(ref x, ref y);

                            if (x < _X0 || x > _X1 || y < _Y0 || y > _Y1)
                            {
                                continue;
                            }

                            _Position[0] = x;
                            _Position[1] = y;

                            _Color = _Shading.CalculateColor(_Position);

                            _Shading.ColorSpace.ConvertToRgb(_Color, 0, _BackdropColor, 0, gp_Id);

                            Buffer.BlockCopy(_BackdropColor, 0, _Bitmap, (_Y * _Width + _X) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void DisableForm(GraphicShading gp_Shading, PdfRenderingSurface gp_StripRenderingSurface, PdfMatrix gp_Ctm, int gi_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 4)
            {
                return;
            }

            double _StartX = _Coords.GetElementAsNumber(0);
            double _StartY = _Coords.GetElementAsNumber(1);
            double _EndX = _Coords.GetElementAsNumber(2);
            double _EndY = _Coords.GetElementAsNumber(3);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            int _Width = gp_StripRenderingSurface.Width;
            int _Height = gp_StripRenderingSurface.Height;

            double _XD = _EndX - _StartX;
            double _YD = _EndY - _StartY;

            double _DD = _XD * _XD + _YD * _YD;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            Array _RenderingSurfaceBitmap = null;

            int _BandeColorAlphaIndex = 0;
            int _BandeColorRIndex = 0;
            int _BandeColorGIndex = 0;
            int _BandeColorBIndex = 0;

            PdfIntRenderingSurface _IntRenderingSurface = gp_StripRenderingSurface as PdfIntRenderingSurface;

            if (_IntRenderingSurface != null)
            {
                _RenderingSurfaceBitmap = _IntRenderingSurface.Bitmap;
                _BandeColorAlphaIndex = 3;
                _BandeColorRIndex = 2;
                _BandeColorGIndex = 1;
                _BandeColorBIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface _ByteRenderingSurface = gp_StripRenderingSurface as PdfByteRenderingSurface;

                if (_ByteRenderingSurface != null)
                {
                    _BandeColorRIndex = 0;
                    _BandeColorGIndex = 1;
                    _BandeColorBIndex = 2;
                    _BandeColorAlphaIndex = 3;

                    _RenderingSurfaceBitmap = _ByteRenderingSurface.Bitmap;
                }
            }

            if (_RenderingSurfaceBitmap != null)
            {
                double[] _Position = new double[1];
                double[] _Color;

                byte[] _BandeColors = new byte[1024];
                byte[] _TmpColor = new byte[3];

                for (int _B = 0; _B < 256; _B++)
                {
                    _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                    _Color = gp_Shading.CalculateColor(_Position);

                    gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                    _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gi_BB;
                    _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                    _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                    _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
                }

                for (int _Y = 0; _Y < _Height; _Y++)
                {
                    for (int _X = 0; _X < _Width; _X++)
                    {
                        double x = _X;
                        double y = _Y;

                        _CtmClone.TransformPoint(ref x, ref y);

                        int _B = (int)((((x - _StartX) * _XD + (y - _StartY) * _YD)) / _DD * 255);

                        if (_B < 0)
                        {
                            if (!gp_Shading.Extend[0])
                            {
                                continue;
                            }

                            _B = 0;
                        }
                        else if (_B >= 256)
                        {
                            if (!gp_Shading.Extend[1])
                            {
                                continue;
                            }

                            _B = 255;
                        }

                        Buffer.BlockCopy(_BandeColors, _B * 4, _RenderingSurfaceBitmap, (_Y * _Width + _X) * 4, 4);
                    }
                }
            }
        }

        internal static void RebuildNode(GraphicShading gp_Shading, PdfRenderingSurface gp_RenderingSurface, PdfMatrix gp_Ctm, int gp_BB, int gp_ColorWidth)
        {
            PdfCosArray _Coords = gp_Shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (_Coords == null)
            {
                return;
            }

            if (_Coords.Length < 6)
            {
                return;
            }

            double _X0 = _Coords.GetElementAsNumber(0);
            double _Y0 = _Coords.GetElementAsNumber(1);
            double _R0 = _Coords.GetElementAsNumber(2);
            double _X1 = _Coords.GetElementAsNumber(3);
            double _Y1 = _Coords.GetElementAsNumber(4);
            double _R1 = _Coords.GetElementAsNumber(5);

            double _D0 = 0;
            double _D1 = 1;

            PdfCosArray _Domain = gp_Shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (_Domain != null)
            {
                if (_Domain.Length > 1)
                {
                    _D0 = _Domain.GetElementAsNumber(0);
                    _D1 = _Domain.GetElementAsNumber(1);
                }
            }

            double _A = (_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1) - (_R0 - _R1) * (_R0 - _R1);

            int _Width = gp_RenderingSurface.Width;
            int _Height = gp_RenderingSurface.Height;

            PdfMatrix _CtmClone = new PdfMatrix(gp_Ctm);

            _CtmClone.Invert();

            bool _ExtredSphere = false;

            if (_R0 > _R1)
            {
                if ((int)Math.Sqrt((_X0 - _X1) * (_X0 - _X1) + (_Y0 - _Y1) * (_Y0 - _Y1)) < (_R0 - _R1))
                {
                    _ExtredSphere = true;
                }
            }

            Array _BitmapData = null;

            int _BandeColorRIndex = 0;
            int _BandeColorGIndex = 0;
            int _BandeColorBIndex = 0;
            int _BandeColorAlphaIndex = 0;

            PdfIntRenderingSurface _IntRenderingSurface = gp_RenderingSurface as PdfIntRenderingSurface;

            if (_IntRenderingSurface != null)
            {
                _BitmapData = _IntRenderingSurface.Bitmap;

                _BandeColorAlphaIndex = 3;
                _BandeColorRIndex = 2;
                _BandeColorGIndex = 1;
                _BandeColorBIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface _ByteRenderingSurface = gp_RenderingSurface as PdfByteRenderingSurface;

                if (_ByteRenderingSurface != null)
                {
                    _BandeColorRIndex = 0;
                    _BandeColorGIndex = 1;
                    _BandeColorBIndex = 2;
                    _BandeColorAlphaIndex = 3;

                    _BitmapData = _ByteRenderingSurface.Bitmap;
                }
            }

            if (_BitmapData != null)
            {
                double[] _Position = new double[1];
                double[] _Color;

                byte[] _BandeColors = new byte[1024];
                byte[] _TmpColor = new byte[3];

                for (int _B = 0; _B < 256; _B++)
                {
                    _Position[0] = (_D1 - _D0) * _B / 256.0 + _D0;
                    _Color = gp_Shading.CalculateColor(_Position);

                    gp_Shading.ColorSpace.ConvertToRgb(_Color, 0, _TmpColor, 0, gp_ColorWidth);

                    _BandeColors[_B * 4 + _BandeColorAlphaIndex] = (byte)gp_BB;
                    _BandeColors[_B * 4 + _BandeColorRIndex] = _TmpColor[0];
                    _BandeColors[_B * 4 + _BandeColorGIndex] = _TmpColor[1];
                    _BandeColors[_B * 4 + _BandeColorBIndex] = _TmpColor[2];
                }

                for (int _Y = 0; _Y < _Height; _Y++)
                {
                    for (int _X = 0; _X < _Width; _X++)
                    {
                        double x = _X;
                        double y = _Y;

                        _CtmClone.TransformPoint(ref x, ref y);

                        double _Bq = -2 * ((x - _X0) * (_X1 - _X0) + (y - _Y0) * (_Y1 - _Y0) + _R0 * (_R1 - _R0));

                        double _C = (x - _X0) * (x - _X0) + (y - _Y0) * (y - _Y0) - _R0 * _R0;

                        double _S;

                        if (_A == 0)
                        {
                            _S = -_C / _Bq;
                        }
                        else
                        {
                            double _D = _Bq * _Bq - 4 * _A * _C;

                            if (_D < 0)
                            {
                                continue;
                            }

                            double _T = Math.Sqrt(_D);

                            double _Sa;
                            double _Sb;

                            if (_A > 0)
                            {
                                _Sa = (-_Bq - _T) / (2.0 * _A);
                                _Sb = (-_Bq + _T) / (2.0 * _A);
                            }
                            else
                            {
                                _Sb = (-_Bq - _T) / (2.0 * _A);
                                _Sa = (-_Bq + _T) / (2.0 * _A);
                            }

                            if (_ExtredSphere)
                            {
                                if (_Sa >= 0 || gp_Shading.Extend[0])
                                {
                                    _S = _Sa;
                                }
                                else
                                {
                                    _S = _Sb;
                                }
                            }
                            else
                            {
                                if (_Sb <= 1 || gp_Shading.Extend[1])
                                {
                                    _S = _Sb;
                                }
                                else
                                {
                                    _S = _Sa;
                                }
                            }

                            if (_R0 + _S * (_R1 - _R0) < 0)
                            {
                                continue;
                            }
                        }

                        int _B = (int)(_S * 255);

                        if (_B < 0)
                        {
                            if (!gp_Shading.Extend[0])
                            {
                                continue;
                            }

                            _B = 0;
                        }

                        if (_B >= 256)
                        {
                            if (!gp_Shading.Extend[1])
                            {
                                continue;
                            }

                            _B = 255;
                        }

                        Buffer.BlockCopy(_BandeColors, _B * 4, _BitmapData, (_Y * _Width + _X) * 4, 4);
                    }
                }
            }
        }

        internal static void NavigateBitmap(GraphicShading _Shading, PdfRenderingSurface _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[] { new ViewResolver(), new ViewResolver(), new ViewResolver() };

            while (!_Flags.JoinAspect)
            {
                ViewResolver _Corner = new ViewResolver();

                int _Flag = _Flags.DisableDisk(_Corner, _Ctm, gp_Id);

                if (_Flag == 0)
                {
                    _Corners[0] = _Corner;

                    for (int _I = 1; _I < 3; _I++)
                    {
                        _Flags.DisableDisk(_Corners[_I], _Ctm, gp_Id);
                    }
                }
                else
                {
                    if (_Flag == 1)
                    {
                        _Corners[0] = _Corners[1];
                    }

                    _Corners[1] = _Corners[2];
                    _Corners[2] = _Corner;
                }

                TriangleFill(_RenderingSurface, _Alpha, _Corners);
            }
        }

        internal static void DisconnectQueue(GraphicShading _Shading, PdfRenderingSurface _RenderingSurface, PdfMatrix _Ctm, int _Alpha, int gp_Id)
        {
            int _Verticles = (int)_Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (_Verticles < 2 || _Verticles > int.MaxValue / 2)
            {
                return;
            }

            ActivitySettings _Flags = new ActivitySettings();

            if (!_Flags.ToggleCommand(_Shading))
            {
                return;
            }

            ViewResolver[] _Corners = new ViewResolver[_Verticles * 2];

            for (int _I = 0; _I < _Corners.Length; _I++)
            {
                _Corners[_I] = new ViewResolver();
            }

            if (!_Flags.ChangeStub(_Corners, 0, _Verticles, _Ctm, gp_Id))
            {
                return;
            }

            int _Strat = 0;

            while (true)
            {
                int _StartQueueIndex = _Strat * _Verticles;
                int _NextQueueIndex = (1 - _Strat) * _Verticles;

                if (!_Flags.ChangeStub(_Corners, _NextQueueIndex, _Verticles, _Ctm, gp_Id))
                {
                    return;
                }

                ViewResolver[] _TmpCorners = new ViewResolver[3];

                for (int _Vertex = 1; _Vertex < _Verticles; _Vertex++)
                {
                    _TmpCorners[0] = _Corners[_StartQueueIndex + _Vertex];
                    _TmpCorners[1] = _Corners[_NextQueueIndex + _Vertex - 1];
                    _TmpCorners[2] = _Corners[_StartQueueIndex + _Vertex - 1];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);

                    _TmpCorners[2] = _Corners[_NextQueueIndex + _Vertex];

                    TriangleFill(_RenderingSurface, _Alpha, _TmpCorners);
                }

                _Strat = 1 - _Strat;
            }
        }

        private static void TriangleFill(PdfRenderingSurface _RenderingSurface, int _Alpha, ViewResolver[] _Corners)
        {
            double _Y0 = _Corners[0].nextSession;
            double _Y1 = _Corners[0].nextSession;

            for (int _C = 1; _C < 3; _C++)
            {
                if (_Y0 > _Corners[_C].nextSession)
                {
                    _Y0 = _Corners[_C].nextSession;
                }

                if (_Y1 < _Corners[_C].nextSession)
                {
                    _Y1 = _Corners[_C].nextSession;
                }
            }

            if (_Y0 == _Y1)
            {
                return;
            }

            int _YMin = (int)Math.Floor(_Y0);
            int _YMax = (int)Math.Ceiling(_Y1);

            if (_YMin < 0)
            {
                _YMin = 0;
            }

            int _Width = _RenderingSurface.Width;
            int _Height = _RenderingSurface.Height;

            Array _Bitmap = null;

            int _ColorRIndex = 0;
            int _ColorGIndex = 0;
            int _ColorBIndex = 0;
            int _ColorAlphaIndex = 0;

            PdfIntRenderingSurface _IntRenderingSurface = _RenderingSurface as PdfIntRenderingSurface;

            if (_IntRenderingSurface != null)
            {
                _Bitmap = _IntRenderingSurface.Bitmap;

                _ColorAlphaIndex = 3;
                _ColorRIndex = 2;
                _ColorGIndex = 1;
                _ColorBIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface _ByteRenderingSurface = _RenderingSurface as PdfByteRenderingSurface;

                if (_ByteRenderingSurface != null)
                {
                    _ColorRIndex = 0;
                    _ColorGIndex = 1;
                    _ColorBIndex = 2;
                    _ColorAlphaIndex = 3;

                    _Bitmap = _ByteRenderingSurface.Bitmap;
                }
            }

            byte[] _Color = new byte[4];

            double[] _SplittedXes = new double[3];
            double[] _SplittedR = new double[3];
            double[] _SplittedG = new double[3];
            double[] _SplittedB = new double[3];

            _Color[_ColorAlphaIndex] = (byte)_Alpha;

            if (_YMax >= _Height)
            {
                _YMax = _Height - 1;
            }

            for (int _Y = _YMin; _Y <= _YMax; _Y++)
            {
                int _SplitCount = 0;

                for (int _CornerIndex = 0; _CornerIndex < 3; _CornerIndex++)
                {
                    var C0 = _Corners[_CornerIndex];
                    var C1 = _Corners[(_CornerIndex + 1) % 3];

                    if (IntersectScanline(_Y, C0.lineMap, C0.nextSession, C1.lineMap, C1.nextSession, ref _SplittedXes[_SplitCount]))
                    {
                        _SplittedR[_SplitCount] = C0.nextAddress + (C1.nextAddress - C0.nextAddress) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedG[_SplitCount] = C0.rootOutput + (C1.rootOutput - C0.rootOutput) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);
                        _SplittedB[_SplitCount] = C0.querySet + (C1.querySet - C0.querySet) * (_Y - C0.nextSession) / (C1.nextSession - C0.nextSession);

                        _SplitCount++;
                    }
                }

                if (_SplitCount == 2)
                {
                    int _Ax;
                    int _Bx;
                    int _A_Id;
                    int _B_Id;

                    if (_SplittedXes[0] < _SplittedXes[1])
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[0]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[1]);
                        _A_Id = 0;
                        _B_Id = 1;
                    }
                    else
                    {
                        _Ax = (int)Math.Floor(_SplittedXes[1]);
                        _Bx = (int)Math.Ceiling(_SplittedXes[0]);
                        _A_Id = 1;
                        _B_Id = 0;
                    }

                    int _FillStart = _Ax;
                    int _FillEnd = _Bx;

                    if (_FillStart < 0)
                    {
                        _FillStart = 0;
                    }

                    if (_FillEnd > _Width)
                    {
                        _FillEnd = _Width;
                    }

                    double _NextR = (_SplittedR[_B_Id] - _SplittedR[_A_Id]) / (_Bx - _Ax);
                    double _NextG = (_SplittedG[_B_Id] - _SplittedG[_A_Id]) / (_Bx - _Ax);
                    double _NextB = (_SplittedB[_B_Id] - _SplittedB[_A_Id]) / (_Bx - _Ax);

                    double _R = _SplittedR[_A_Id] + (_FillStart - _Ax) * _NextR;
                    double _G = _SplittedG[_A_Id] + (_FillStart - _Ax) * _NextG;
                    double _B = _SplittedB[_A_Id] + (_FillStart - _Ax) * _NextB;

                    for (int _X = _FillStart; _X < _FillEnd; _X++)
                    {
                        _R += _NextR;
                        _G += _NextG;
                        _B += _NextB;

                        _Color[_ColorRIndex] = (byte)(_R * 255 + 0.5);
                        _Color[_ColorGIndex] = (byte)(_G * 255 + 0.5);
                        _Color[_ColorBIndex] = (byte)(_B * 255 + 0.5);

                        Buffer.BlockCopy(_Color, 0, _Bitmap, (_Y * _Width + _X) * 4, 4);
                    }
                }
            }
        }
    }
}

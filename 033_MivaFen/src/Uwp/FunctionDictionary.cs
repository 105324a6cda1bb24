/*
 * Builds a PDF form object with a rounded, shaded border around one string, and computes a size
 * for such an object. CloseConnection measures the string through a PageType resolver and sizes
 * the form around that width. It then draws the border and a clipped diagonal shading, and writes
 * the string centred through a raw content stream. HideRegistry repeats the measurement to return
 * a size without drawing anything.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class FunctionDictionary
    {

        /// <summary>
        /// Shared constants: versionID (24) is passed to DisablePane and BatchBuildDatabase and is
        /// the base height, lastData (10) sets the margin and corner size, and colorInitialized (1)
        /// is the border inset.
        /// </summary>
        private static Double versionID = 24;
        private static Double lastData = 10;
        private static Double colorInitialized = 1;

        /// <summary>
        /// The parameters shadow the static fields, so the statics are reached through the class
        /// name. A colorInitialized below 1 is used as opacity.
        /// </summary>
        internal static PdfFormXObject CloseConnection(String versionID, PdfRgbColor lastData, Double colorInitialized)
        {
            ConditionResolver _parentResolver = new PageType();

            Double _queryHeader = _parentResolver.DisablePane(versionID, FunctionDictionary.versionID);

            // Example: a measured width of 100 gives a form of 100 + 2*(10+1) = 122 by 24 + 22 =
            // 46.
            PdfFormXObject _stream = new PdfFormXObject(_queryHeader + 2 * (FunctionDictionary.lastData + FunctionDictionary.colorInitialized),
                                                        FunctionDictionary.versionID + 2 * (FunctionDictionary.lastData + FunctionDictionary.colorInitialized));

            // Values of 1 or more leave the default opacity.
            if (colorInitialized < 1)
            {
                /* add transparency */
                PdfExtendedGraphicState _cell = new PdfExtendedGraphicState();
                _cell.StrokeAlpha = colorInitialized;
                _cell.FillAlpha = colorInitialized;

                _stream.Graphics.SetExtendedGraphicState(_cell);
            }

            /* draw border */
            PdfPen _isCollapsed = new PdfPen(lastData, 2);
            PdfPath _packetType = new PdfPath();

            // The inset of 1 plus half the pen width (1) places the rectangle at 2,2 with size
            // Width-4 by Height-4 and corner size 20.
            _packetType.AddRoundRectangle(FunctionDictionary.colorInitialized + _isCollapsed.Width / 2, 
                                          FunctionDictionary.colorInitialized + _isCollapsed.Width / 2, 
                                          _stream.Width - _isCollapsed.Width - 2 * FunctionDictionary.colorInitialized, 
                                          _stream.Height - _isCollapsed.Width - 2 * FunctionDictionary.colorInitialized, 
                                          FunctionDictionary.lastData * 2, FunctionDictionary.lastData * 2);

            _stream.Graphics.DrawPath(_isCollapsed, _packetType);

            /* clip to round rect */
            _stream.Graphics.SaveGraphicsState();
            _stream.Graphics.SetClip(_packetType);

            /* create shading */
            PdfAxialShading _bindings = new PdfAxialShading();

            _bindings.StartPoint = new PdfPoint(0, 0);
            // The shading spans the whole form diagonally, and the clip limits it to the rounded
            // rectangle.
            _bindings.EndPoint = new PdfPoint(_stream.Width, _stream.Height);

            _bindings.StartColor = lastData.GenerateServer(0.9);
            _bindings.EndColor = lastData.GenerateServer(0.7);

            _stream.Graphics.DrawShading(_bindings);

            _stream.Graphics.RestoreGraphicsState();

            // These run after the restore, so the flip stays in effect for the content stream that
            // follows.
            _stream.Graphics.TranslateTransform(0, _stream.Height);
            _stream.Graphics.ScaleTransform(1, -1);

            PdfContentStream _processorUseFastColorFill = new PdfContentStream(_stream.Graphics);

            Double[] _responseMimeType = lastData.RebuildAssembly;

            String _profile = _parentResolver.BatchBuildDatabase(versionID, FunctionDictionary.versionID, "f");

            _processorUseFastColorFill.SetRgbFillColor(_responseMimeType[0], _responseMimeType[1], _responseMimeType[2]);
            // Centres the string horizontally, for example (122 - 100) / 2 = 11.
            _processorUseFastColorFill.ConcatenateMatrix(1, 0, 0, 1, (_stream.Width - _queryHeader) / 2, (_stream.Height - _parentResolver.ConnectDrive * 0.000488 * FunctionDictionary.versionID) / 2);
            // The string goes out as raw bytes in the system default encoding.
            _processorUseFastColorFill.WriteBytes(System.Text.Encoding.Default.GetBytes(_profile));

            _stream.Graphics.CompressAndClose();

            return _stream;
        }

        internal static PdfSize HideRegistry(String versionID)
        {
            PageType _parentResolver = new PageType();
            // A measured width of 100 gives 120 by 44. This omits the colorInitialized inset that
            // CloseConnection adds to each side.
            return new PdfSize(_parentResolver.DisablePane(versionID, FunctionDictionary.versionID) + 2 * lastData, FunctionDictionary.versionID + 2 * lastData);
        }

    }
}

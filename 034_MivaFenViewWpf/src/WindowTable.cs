/*
 * Carries one render job from the requester to the CommandSerializer worker and back. It holds the
 * context to post callbacks to, the tiles to fill, the rectangle to render, scale factors, a
 * cancel state, the render list and the pixel buffer. Constructor values are read-only, while
 * RequestId, TileRenderingFlags and WasFullRendering keep their defaults until assigned through
 * their setters.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class WindowTable
    {
        private SynchronizationContext _syncContext;
        /// <summary>
        /// The worker reads tile 0 for its checks, so the list must not be empty.
        /// </summary>
        private List<ConfigEventArgs> _tiles;
        private uint _requestId;
        /// <summary>
        /// Read by the worker as left, top, right, bottom; the width is right minus left.
        /// </summary>
        private int[] _pdfRenderRectangle;
        private ProcessSite _cancelState;
        private PdfRenderList _pdfRenderList;
        /// <summary>
        /// Rendered into as one block whose row stride is the rectangle's width, then copied into
        /// the tiles.
        /// </summary>
        private int[] _pixels;
        private int _tileRenderingFlags;
        private bool _wasFullRendering;
        private double _scaleX;
        private double _scaleY;

        internal WindowTable(SynchronizationContext syncContext, List<ConfigEventArgs> tiles, int[] pdfRenderRectangle, double scaleX, double scaleY, ProcessSite cancelState, PdfRenderList pdfRenderList, int[] pixels)
        {
            _syncContext = syncContext;
            _tiles = tiles;
            _pdfRenderRectangle = pdfRenderRectangle;
            _scaleX = scaleX;
            _scaleY = scaleY;
            _cancelState = cancelState;
            _pdfRenderList = pdfRenderList;
            _pixels = pixels;
        }

        internal SynchronizationContext SyncContext => _syncContext;
        internal List<ConfigEventArgs> Tiles => _tiles;

        internal uint RequestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }

        internal int[] PdfRenderRectangle => _pdfRenderRectangle;

        internal ProcessSite CancelState => _cancelState;

        internal PdfRenderList PdfRenderList => _pdfRenderList;

        internal int[] Pixels => _pixels;

        internal int TileRenderingFlags
        {
            get { return _tileRenderingFlags; }
            set { _tileRenderingFlags = value; }
        }
        internal bool WasFullRendering
        {
            get { return _wasFullRendering; }
            set { _wasFullRendering = value; }
        }

        internal double ScaleX => _scaleX;
        internal double ScaleY => _scaleY;
    }
}

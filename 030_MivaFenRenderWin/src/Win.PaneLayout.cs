/*
 * Carries a page layout's flags, vertex points, bounding boxes and device resolver. CreateMemory
 * builds a layout from a configuration stream, and DomainToken reads its resolver to remap tile
 * indexes.
 */
using System.IO;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class PaneLayout
    {
        private DeviceResolver _storeManagerResolver;
        private bool _isRetry;
        private bool _isMenuRetry;
        private bool _isMemoryBased;
        private double[] _requestVertexPoints;
        private bool _isClientConfigSource;
        private BoundingBox[] _mapDataList;
        private int[] _persistRequestsSet;


        public PaneLayout()
        {
        }

        internal DeviceResolver StoreManagerResolver
        {
            get { return _storeManagerResolver; }
            set { _storeManagerResolver = value; }
        }

        internal bool IsRetry
        {
            get { return _isRetry; }
            set { _isRetry = value; }
        }

        internal bool IsMenuRetry
        {
            get { return _isMenuRetry; }
            set { _isMenuRetry = value; }
        }

        internal bool IsMemoryBased
        {
            get { return _isMemoryBased; }
            set { _isMemoryBased = value; }
        }

        internal double[] RequestVertexPoints
        {
            get { return _requestVertexPoints; }
            set { _requestVertexPoints = value; }
        }

        internal bool IsClientConfigSource
        {
            get { return _isClientConfigSource; }
            set { _isClientConfigSource = value; }
        }


        internal BoundingBox[] MapDataList
        {
            get { return _mapDataList; }
            set { _mapDataList = value; }
        }

        internal int[] PersistRequestsSet
        {
            get { return _persistRequestsSet; }
            set { _persistRequestsSet = value; }
        }

        /// <summary>
        /// Clones the stored vertex points so the matrix is applied to the copy, and
        /// _requestVertexPoints keeps its untransformed values across calls. The stored array must
        /// be set, or Clone throws.
        /// </summary>
        internal double[] GetRequestVertexPointsForMatrix(int index, PdfMatrix matrix, double[] coordinates)
        {
            coordinates = (double[])_requestVertexPoints.Clone();
            matrix.TransformPoints(coordinates);
            return coordinates;
        }
        

        /// <summary>
        /// Takes the resolver from DeviceResolver.RegisterConfig and catches any exception from
        /// that call, which leaves StoreManagerResolver null. The layout is still returned, and
        /// GetTilesetScanlineIndex then passes indexes through unchanged.
        /// </summary>
        internal static PaneLayout CreateMemory(Stream stream, string paperSource, string printerName, int paperSize, bool setupClientCacheFromDeviceConfig, bool flipPageOver, bool showWarnings)
        {
            var res = new PaneLayout();
            try
            {
                res.StoreManagerResolver = DeviceResolver.RegisterConfig(stream, paperSource, printerName, paperSize, flipPageOver,showWarnings);
            }
            catch
            {
            }
            // Set whether or not the resolver was created.
            res.IsClientConfigSource = setupClientCacheFromDeviceConfig;

            return res;
        }
    }
}

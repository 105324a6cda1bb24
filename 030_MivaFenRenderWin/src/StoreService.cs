/*
 * Holds the state for one loaded item: an ImageType built from a stream, several flags, a
 * coordinate array, bounding boxes and an int array, each exposed through a plain get/set
 * property. AddDomain builds an instance, and if HideMethod throws, the exception is swallowed and
 * EnableEmulator keeps its default value. SaveNode transforms a copy of the stored coordinates, so
 * the stored array is never changed by the matrix.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Render.Win
{
    internal class StoreService
    {
        private ImageType _cmd;
        private bool _matchCase;
        private bool _storageManager;
        private bool _isHandling;
        private double[] _converter;
        private bool _ctrlHeld;
        private BoundingBox[] _selection;
        private int[] _selectionHistory;

        public StoreService()
        {
        }

        internal ImageType EnableEmulator
        {
            get { return _cmd; }
            set { _cmd = value; }
        }

        internal bool CloseTextFile
        {
            get { return _matchCase; }
            set { _matchCase = value; }
        }

        internal bool UncheckConnection
        {
            get { return _storageManager; }
            set { _storageManager = value; }
        }

        internal bool DeployDirectory
        {
            get { return _isHandling; }
            set { _isHandling = value; }
        }

        internal double[] CheckSelection
        {
            get { return _converter; }
            set { _converter = value; }
        }

        internal bool EnableWindow
        {
            get { return _ctrlHeld; }
            set { _ctrlHeld = value; }
        }

        internal BoundingBox[] ViewSelection
        {
            get { return _selection; }
            set { _selection = value; }
        }

        internal int[] InsertStream
        {
            get { return _selectionHistory; }
            set { _selectionHistory = value; }
        }

        /// <summary>
        /// CheckSelection must be set before this call, or the Clone call on a null array throws.
        /// </summary>
        internal double[] SaveNode(int propertyQueue, PdfMatrix matrix, double[] bounds)
        {
            bounds = (double[])_converter.Clone();
            matrix.TransformPoints(bounds);

            return bounds;
        }

        /// <summary>
        /// Always returns a new instance, even when loading fails, so a failed load shows only as
        /// EnableEmulator keeping its default value.
        /// </summary>
        internal static StoreService AddDomain(Stream stream, string password, string name, int renderScale, bool loadThumbnails, bool loadLocation, bool exportSelectionOnly)
        {
            StoreService storage = new StoreService();
            try
            {
                storage.EnableEmulator = ImageType.HideMethod(stream, password, name, renderScale, loadLocation, exportSelectionOnly);
            }
            catch
            {
            }
            // Set after the try block, so the flag is stored whether or not loading succeeded.
            storage.EnableWindow = loadThumbnails;
            return storage;
        }
    }
}

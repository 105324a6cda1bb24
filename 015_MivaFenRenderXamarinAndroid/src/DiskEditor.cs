/*
 * Holds per-font render state: the reader picked by PackageDictionary.EnableTeltanex, several
 * flags, a coordinate array, bounding boxes and an int array. FreeActivator is the factory that
 * fills it from a stream and name. ListPartition returns a matrix-transformed copy of the stored
 * coordinates.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DiskEditor
    {
        private PackageDictionary activeOptions;

        private bool sessionHeader;

        private bool managerLength;

        private bool childWrapper;

        /// <summary>
        /// Coordinates read by ListPartition; each call transforms a clone, so this array itself
        /// keeps its values.
        /// </summary>
        private double[] childData;

        private bool lockCount;

        private MivaFen.Rendering.Core.BoundingBox[] idLength;

        private int[] nameCollection;

        public DiskEditor()
        {
        }

        internal PackageDictionary SortRegistry
        {
            get { return activeOptions; }
            set { activeOptions = value; }
        }

        internal bool JoinControl
        {
            get { return sessionHeader; }
            set { sessionHeader = value; }
        }

        internal bool ReplaceConfig
        {
            get { return managerLength; }
            set { managerLength = value; }
        }

        internal bool InsertToolbox
        {
            get { return childWrapper; }
            set { childWrapper = value; }
        }

        internal double[] CheckFunction
        {
            get { return childData; }
            set { childData = value; }
        }

        internal bool SaveBookmark
        {
            get { return lockCount; }
            set { lockCount = value; }
        }

        internal MivaFen.Rendering.Core.BoundingBox[] CloneDeployment
        {
            get { return idLength; }
            set { idLength = value; }
        }

        internal int[] HideXmlFile
        {
            get { return nameCollection; }
            set { nameCollection = value; }
        }

        /// <summary>
        /// Clones CheckFunction before TransformPoints so the stored array keeps its values and the
        /// caller gets the transformed copy. CheckFunction must be set first, or Clone throws on
        /// null.
        /// </summary>
        internal double[] ListPartition(int activeOptions, MivaFen.Graphics.PdfMatrix sessionHeader, double[] managerLength)
        {
            managerLength = (double[])childData.Clone();
            sessionHeader.TransformPoints(managerLength);
            return managerLength;
        }

        /// <summary>
        /// Builds an editor whose SortRegistry is the font reader chosen by
        /// PackageDictionary.EnableTeltanex; childData only sets SaveBookmark and is not passed to
        /// the reader selection.
        /// </summary>
        internal static DiskEditor FreeActivator(System.IO.Stream activeOptions, string sessionHeader, string managerLength, int childWrapper, bool childData, bool lockCount, bool idLength)
        {
            DiskEditor a = new DiskEditor();
            // Any exception from reader selection is dropped here, leaving SortRegistry null while
            // the editor is still returned.
            try
            {
                // The last two flags become EnableTeltanex's childData and lockCount, which gate
                // the SolutionAttribute branch when no stream is given.
                a.SortRegistry = PackageDictionary.EnableTeltanex(activeOptions, sessionHeader, managerLength, childWrapper, lockCount, idLength);
            }
            catch
            {
            }

            // Set after the try, so SaveBookmark holds the caller's value even when reader
            // selection threw.
            a.SaveBookmark = childData;
            return a;
        }
    }
}

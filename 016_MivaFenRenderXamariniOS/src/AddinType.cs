/*
 * Holds the state kept for one page: a PaneService built from a stream, three mark-loaded flags, a
 * raw bounds array, extended bounding boxes and an int array, all exposed through plain get/set
 * properties. DisableMenuItem is the factory that builds an instance. IncreaseAspect maps the
 * stored bounds through a matrix.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AddinType
    {
        private PaneService pageView;
        private bool selectMarksLoaded;
        private bool handMarksLoaded;
        private bool browseMarksLoaded;
        private double[] rawBounds;
        private bool pageMasked;
        private MivaFen.Rendering.Core.BoundingBox[] extendedDrawingRects;
        private int[] tags;

        public AddinType()
        {
        }

        #region properties

        internal PaneService CheckXmlFile { get { return pageView; } set { pageView = value; } }
        internal bool SplitComponent { get { return selectMarksLoaded; } set { selectMarksLoaded = value; } }
        internal bool ExitTreeNode { get { return handMarksLoaded; } set { handMarksLoaded = value; } }
        internal bool GeneratePage { get { return browseMarksLoaded; } set { browseMarksLoaded = value; } }
        internal double[] SearchControl { get { return rawBounds; } set { rawBounds = value; } }
        internal bool ReduceToolbox { get { return pageMasked; } set { pageMasked = value; } }
        internal MivaFen.Rendering.Core.BoundingBox[] ChangeDomain { get { return extendedDrawingRects; } set { extendedDrawingRects = value; } }
        internal int[] AttachControl { get { return tags; } set { tags = value; } }

        #endregion

        #region methods


        /// <summary>
        /// Returns a transformed copy of rawBounds, so the stored bounds are never altered; the
        /// incoming outRect and pageno are not read, and a null rawBounds throws.
        /// </summary>
        internal double[] IncreaseAspect(int pageno, MivaFen.Graphics.PdfMatrix matrix, double[] outRect)
        {
            outRect = (double[])rawBounds.Clone();
            matrix.TransformPoints(outRect);
            return outRect;
        }

        internal static AddinType DisableMenuItem(System.IO.Stream stream, string password, string cacheHint, int pageNumber, bool trackChanges, bool backingStore, bool skipIllustration)
        {
            AddinType addin = new AddinType();
            try
            {
                // If ListPartition throws, the exception is swallowed and CheckXmlFile stays null;
                // trackChanges is not passed on here but is stored below either way.
                addin.CheckXmlFile = PaneService.ListPartition(stream, password, cacheHint, pageNumber, backingStore, skipIllustration);
            }

            catch
            {
            }
            addin.ReduceToolbox = trackChanges;
            return addin;
        }
        #endregion
    }
}

/*
 * Holds plain encoding settings: tiling with tile width and height, a progression order,
 * resolution level and code-block counts and sizes, a quality mode with its values, precinct sizes
 * and a codec selector. Every property reads or writes its backing field directly, with no range
 * or null checks, so callers must validate values themselves. Numeric defaults, and the length of
 * the quality-value array, come from HideSolution calls made in the field initializers, which run
 * whenever an instance is created.
 */
namespace MivaFen.Inspector
{
    public class ConditionTypeAspectDesigner
    {
        public XmlFileLayoutAspectDesigner Codec
        {
            get { return codec; }
            set { codec = value; }
        }

        public bool ProduceTiledImage
        {
            get { return produceTiledImage; }
            set { produceTiledImage = value; }
        }

        public int TileWidth
        {
            get { return tileWidth; }
            set { tileWidth = value; }
        }

        public int TileHeight
        {
            get { return tileHeight; }
            set { tileHeight = value; }
        }

        public ActivatorSetAspectDesigner ProgressionOrder
        {
            get { return progressionOrder; }
            set { progressionOrder = value; }
        }

        public int ResolutionLevelCount
        {
            get { return resolutionLevelCount; }
            set { resolutionLevelCount = value; }
        }

        public int InitialCodeBlockWidth
        {
            get { return initialCodeBlockWidth; }
            set { initialCodeBlockWidth = value; }
        }

        public int InitialCodeBlockHeight
        {
            get { return initialCodeBlockHeight; }
            set { initialCodeBlockHeight = value; }
        }

        public MenuItemStackAspectDesigner QualityMode
        {
            get { return qualityMode; }
            set { qualityMode = value; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so a caller who changes its elements
        /// changes this object's settings too.
        /// </summary>
        public float[] QualityValues
        {
            get { return qualityValues; }
            set { qualityValues = value; }
        }

        /// <summary>
        /// Stays null until a caller assigns it, unlike the other arrays and numbers, which get
        /// defaults.
        /// </summary>
        public int[] InitialPrecintSizes
        {
            get { return initialPrecintSizes; }
            set { initialPrecintSizes = value; }
        }

        private XmlFileLayoutAspectDesigner codec;
        private bool produceTiledImage;
        private ActivatorSetAspectDesigner progressionOrder;
        private MenuItemStackAspectDesigner qualityMode;
        private int[] initialPrecintSizes;
        /// <summary>
        /// Each default is fetched through HideSolution once per new instance, before any caller
        /// can set the property.
        /// </summary>
        private int tileWidth = PaneScopeAspectDesigner.HideSolution(2962935);
        private int tileHeight = PaneScopeAspectDesigner.HideSolution(2962939);
        private int resolutionLevelCount = PaneScopeAspectDesigner.HideSolution(2962943);
        private int initialCodeBlockWidth = PaneScopeAspectDesigner.HideSolution(2962947);
        private int initialCodeBlockHeight = PaneScopeAspectDesigner.HideSolution(2962951);
        /// <summary>
        /// The array length comes from HideSolution, and every element starts at 0.
        /// </summary>
        private float[] qualityValues = new float[PaneScopeAspectDesigner.HideSolution(2962955)];
    }
}

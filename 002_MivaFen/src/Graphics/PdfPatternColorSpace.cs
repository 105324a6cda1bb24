using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    #region PdfPatternColorSpace

    /// <summary>
    /// Pattern color space. Tiling and shading patterns.
    /// </summary>
    public class PdfPatternColorSpace : PdfColorSpace
    {
        #region Fields

        /// <summary>
        /// Set only by the public constructor. Spaces built from an existing array leave it null.
        /// </summary>
        private PdfPattern pattern;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPatternColorSpace"/> class.
        /// </summary>
        public PdfPatternColorSpace(PdfPattern pattern) : base(new PdfCosArray())
        {
            // The pattern is only stored here. It is not added to the component array built below.
            this.pattern = pattern;

            this.type = PdfColorSpaceType.Pattern;

            // SCN and scn, rather than SC and sc, are the operators that accept a pattern name
            // operand.
            this.strokeOperator = "SCN";
            this.fillOperator = "scn";

            // The Pattern name must be the first array entry, followed by the underlying space,
            // giving [/Pattern /DeviceRGB]. Adding them in the other order would change the
            // written array.
            CosArray.Add(PdfNames.Pattern);
            CosArray.Add(PdfNames.DeviceRGB);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPatternColorSpace"/> class.
        /// </summary>
        internal PdfPatternColorSpace(PdfCosArray array) : base(array)
        {
            // This path keeps the given array as it is and adds no components. Pattern therefore
            // returns null for spaces built this way.
            this.type = PdfColorSpaceType.Pattern;

            this.strokeOperator = "SCN";
            this.fillOperator = "scn";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a collection of color space components.
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                // This yields null if the stored object is not a PdfCosArray, and the Add calls in
                // the constructor would then throw.
                return this.InternalCosObject as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets the pattern associated with this color space.
        /// </summary>
        public PdfPattern Pattern
        {
            get
            {
                return this.pattern;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a pattern color in this color space.
        /// </summary>
        internal override PdfColor CreateColor(double[] components)
        {
            // The components argument is ignored, because every colour in this space is defined by
            // the pattern alone.
            return new PdfPatternColor(this);
        }

        #endregion
    }

    #endregion
}

using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a pattern color space.
    /// </summary>
    public class PdfPatternColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Only the public constructor sets this field; a color space built from an existing array
        /// leaves it null.
        /// </summary>
        private PdfPattern pattern;

        /// <summary>
        /// Creates a new instance of the PdfPatternColorSpace class.
        /// </summary>        
        /// <param name="pattern">Specifies the PdfPattern pattern.</param>
        public PdfPatternColorSpace(PdfPattern pattern)
            : base(new PdfCosArray())
        {
            this.pattern = pattern;
            this.type = PdfColorSpaceType.Pattern;

            // The stroke and fill operators are fixed for the pattern color space, whichever
            // constructor is used.
            this.strokeOperator = MivaFen.Win.ActivatorEditor.ConnectActivity(36058);
            this.fillOperator = MivaFen.Win.ActivatorEditor.ConnectActivity(36065);

            // The backing array gets Pattern followed by DeviceRGB. This order is kept because the
            // array is built up by appending.
            this.EnableTemplate.Add(PdfNames.Pattern);
            this.EnableTemplate.Add(PdfNames.DeviceRGB);
        }

        /// <summary>
        /// This constructor wraps an existing array as is. It adds no entries and sets no pattern.
        /// </summary>
        internal PdfPatternColorSpace(PdfCosArray array)
            : base(array)
        {
            this.type = PdfColorSpaceType.Pattern;

            this.strokeOperator = MivaFen.Win.ActivatorEditor.ConnectActivity(36058);
            this.fillOperator = MivaFen.Win.ActivatorEditor.ConnectActivity(36065);
        }

        /// <summary>
        /// This property returns null if the underlying object is not a PdfCosArray.
        /// </summary>
        internal PdfCosArray EnableTemplate
        {
            get { return this.PrintToolbar as PdfCosArray; }
        }

        /// <summary>
        /// Gets the PdfPattern object used by the color space.
        /// </summary>
        public PdfPattern Pattern
        {
            get
            {
                return this.pattern;
            }
        }

        /// <summary>
        /// The components are ignored, since a pattern color carries none. Every call returns a new
        /// color bound to this color space.
        /// </summary>
        internal override PdfColor ChangePlugin(double[] components)
        {
            return new PdfPatternColor(this);
        }
    }
}

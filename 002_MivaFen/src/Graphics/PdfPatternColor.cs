namespace MivaFen.Graphics
{
    #region PdfPatternColor

    /// <summary>
    /// Pattern color. Tiling and shading patterns.
    /// </summary>
    public class PdfPatternColor : PdfColor
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPatternColor"/> class.
        /// </summary>
        public PdfPatternColor(PdfPatternColorSpace colorSpace) : base(colorSpace)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Two pattern colours count as equal when the != operator finds their colour spaces the
        /// same. There are no component values to compare.
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfPatternColor color = obj as PdfPatternColor;

            // Returns false for null and for any object that is not a PdfPatternColor.
            if (color == null)
            {
                return false;
            }

            if (this.ColorSpace != color.ColorSpace)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A pattern colour adds no numeric components, so nothing is written into values and the
        /// count returned is 0.
        /// </summary>
        internal override int GetComponents(double[] values, int index)
        {
            return 0;
        }

        /// <summary>
        /// Creates a copy of this color.
        /// </summary>
        public override PdfColor Copy()
        {
            // The copy shares this colour space instance rather than cloning it, so Equals treats
            // the copy as equal to the original.
            return new PdfPatternColor(this.ColorSpace as PdfPatternColorSpace);
        }

        #endregion
    }

    #endregion
}

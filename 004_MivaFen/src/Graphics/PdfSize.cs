namespace MivaFen.Graphics
{
    /// <summary>
    /// PDFSize structure.
    /// </summary>
    public class PdfSize
    {
        /// <summary>
        /// A class, so assignments share one instance. No values are checked, so zero and negative
        /// sizes pass.
        /// </summary>
        private double m_width;
        private double m_height;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfSize()
        {
            this.m_width = 0;
            this.m_height = 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="width">Width value.</param>
        /// <param name="height">Height value.</param>
        public PdfSize(double width, double height)
        {
            this.m_width = width;
            this.m_height = height;
        }

        /// <summary>
        /// Width value.
        /// </summary>
        public double Width
        {
            get
            {
                return this.m_width;
            }
            set
            {
                this.m_width = value;
            }
        }

        /// <summary>
        /// Height value.
        /// </summary>
        public double Height
        {
            get
            {
                return this.m_height;
            }
            set
            {
                this.m_height = value;
            }
        }

        /// <summary>
        /// Same as ToString of base class.
        /// </summary>
        /// <returns>The point number sequence. Width,Height.</returns>
        public override string ToString()
        {
            // No format provider is given, so the current thread culture picks the decimal
            // separator, unlike PdfPoint.ToString.
            return string.Format(Xamarin.Android.FunctionResolver.OpenNode(76610), this.m_width, this.m_height);
        }
    }
}

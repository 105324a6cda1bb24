namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents height and width dimensions in two-dimensional space.
    /// </summary>
    public class PdfSize
    {
        private double width;
        private double height;

        /// <summary>
        /// Initializes a new instance of the PdfSize class.
        /// </summary>
        public PdfSize()
        {
            width = 0;
            height = 0;
        }    
        
        /// <summary>
        /// Initializes a new instance of the PdfSize class with the specified width and height.
        /// </summary>
        /// <param name="width">The width of this PdfSize structure.</param>
        /// <param name="height">The height of this PdfSize structure.</param>
        public PdfSize(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Gets or sets the width of this PdfSize structure.
        /// </summary>
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of this PdfSize structure.
        /// </summary>
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Converts a PdfSize structure to a human-readable string.
        /// </summary>
        /// <returns>A string that represents PdfSize structure.</returns>
        public override string ToString()
        {
            // Unlike the other ToString methods, this one uses the current culture, so 1.5 may
            // appear as 1,5.
            return string.Format("{{Width: {0} Height:{1}}}", width, height);
        }
    }
}

using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a base class for tiling patterns.
    /// </summary>
    public abstract class PdfTilingPattern : PdfPattern
    {
        /// <summary>
        /// Pattern cell
        /// </summary>
        protected PdfFormXObject patternContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTilingPattern"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public PdfTilingPattern(double width, double height)
        {
            this.patternContainer = new PdfFormXObject(width, height);
            // The form is turned into a pattern by setting Type and removing Subtype, while its
            // content stream stays the pattern cell.
            this.patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
            this.patternContainer.ContentStreamContainer[PdfNames.Subtype] = null;
            //Set pattern default values
            this.patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1);
            this.patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1);
            // By default the steps equal the cell size, so tiles touch with no gap or overlap.
            this.patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width);
            this.patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height);
        }

        /// <summary>
        /// Gets or sets the pattern cell.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject PatternContainer
        {
            get { return this.patternContainer; }
            // Replacing the cell also changes PatternDictionary, Width, Height and the step
            // values, because they all read from the current container.
            set { this.patternContainer = value; }
        }

        internal override PdfCosDictionaryContainer PatternDictionary
        {
            get { return this.patternContainer.ContentStreamContainer; }
        }

        /// <summary>
        /// Gets the pattern pattern cell graphics.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return this.patternContainer.Graphics; }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width
        {
            get { return this.patternContainer.Width; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height
        {
            get { return this.patternContainer.Height; }
        }

        /// <summary>
        /// Gets or sets the horizontal spacing.
        /// </summary>
        public double XStep
        {
            // A missing step entry reads as 0.
            get { return this.patternContainer.ContentStreamContainer.GetKeyValueAsNumber("/XStep", 0); }
            set { this.patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the vertical spacing.
        /// </summary>
        public double YStep
        {
            get { return this.patternContainer.ContentStreamContainer.GetKeyValueAsNumber("/YStep", 0); }
            set { this.patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the pattern matrix.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;
                PdfCosArray matrixArray = this.patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    matrix = new PdfMatrix(matrixArray.ToDoubleArray());
                }
                return matrix;
            }
            set
            {
                PdfCosArray matrixArray = null;
                if (value != null)
                {
                    matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                this.patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}

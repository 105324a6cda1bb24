using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a tiling pattern.
    /// </summary>
    public abstract class PdfTilingPattern : PdfPattern
    {
        /// <summary>
        /// The pattern container.
        /// </summary>
        protected PdfFormXObject patternContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTilingPattern"/> class.
        /// </summary>
        /// <param name="width">The width of the pattern cell (in tiling pattern space).</param>
        /// <param name="height">The height of the pattern cell (in tiling pattern space).</param>
        public PdfTilingPattern(double width, double height)
        {
            // The steps start equal to the cell size, so the tiles touch with no gaps or overlap.
            patternContainer = new PdfFormXObject(width, height);

            patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
            //inherited from PdfFormXObject
            patternContainer.ContentStreamContainer[PdfNames.Subtype] = null;

            //Tiling pattern specific properties.

            patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1); //Tiling pattern must be 1.
            patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1); //Constant spacing.
            patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width);
            patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height);
        }

        /// <summary>
        /// Gets or sets the pattern container.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject PatternContainer
        {
            get
            {
                return patternContainer;
            }
            // Replacing the container also replaces everything that Width, Height, XStep, YStep,
            // Matrix and EnableClient read, including PaintType.
            set
            {
                patternContainer = value;
            }
        }

        internal override PdfCosDictionaryContainer EnableClient
        {
            get
            {
                return patternContainer.ContentStreamContainer;
            }
        }

        /// <summary>
        /// Gets the graphics object to draw on tiling pattern.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return patternContainer.Graphics;
            }
        }

        /// <summary>
        /// Gets the width of the pattern cell (in tiling pattern space).
        /// </summary>
        public double Width
        {
            get
            {
                return patternContainer.Width;
            }
        }

        /// <summary>
        /// Gets the height of the pattern cell (in tiling pattern space).
        /// </summary>
        public double Height
        {
            get
            {
                return patternContainer.Height;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal spacing of pattern cells (in tiling pattern space).
        /// </summary>
        public double XStep
        {
            get
            {
                // Returns 0 when the entry is missing. The steps are independent of Width and
                // Height once they are set.
                return patternContainer.ContentStreamContainer.CleanContext("/XStep", 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical spacing of pattern cells (in tiling pattern space).
        /// </summary>
        public double YStep
        {
            get
            {
                return patternContainer.ContentStreamContainer.CleanContext("/YStep", 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the matrix object specifies pattern coordinate system relative to the default coordinate system.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;

                PdfCosArray matrixArray = patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrix = new PdfMatrix(matrixArray.DisableDeployment());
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

                patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}

using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pdf tiling pattern.
    /// </summary>
    public abstract class PdfTilingPattern : PdfPattern
    {
        /// <summary>
        /// Pattern form.
        /// For internal use only.
        /// </summary>
        protected PdfFormXObject patternContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTilingPattern"/> class. 
        /// </summary>
        /// <param name="width">The pattern width.</param>
        /// <param name="height">The pattern height.</param>
        public PdfTilingPattern(double width, double height)
        {
            // The form supplies the tile content stream and bounding box; its dictionary is then
            // rewritten to act as a pattern rather than a form.
            patternContainer = new PdfFormXObject(width, height);

            patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
            // Assigning null removes the form Subtype entry, which a pattern dictionary does not
            // carry.
            patternContainer.ContentStreamContainer[PdfNames.Subtype] = null;
            patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1);
            // TilingType 1 is written for every new pattern and no member here changes it.
            patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1);
            // Steps default to the tile size, so tiles sit edge to edge; a 20 by 10 tile repeats
            // every 20 units across and 10 up.
            patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width);
            patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height);
        }

        /// <summary>
        /// Pattern form.
        /// For internal use only.
        /// </summary>
        /// <value>
        /// <c>PdfFormXObject</c> form xobject.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject PatternContainer
        {
            get { return patternContainer; }
            // Replacing the form replaces everything read through this object, including size,
            // steps, matrix and graphics; tiles read from a document are swapped in this way.
            set { patternContainer = value; }
        }

        internal override PdfCosDictionaryContainer RegisterClient
        {
            get
            {
                return patternContainer.ContentStreamContainer;
            }
        }

    	/// <summary>
        /// Gets graphics context for drawing pattern.
        /// </summary>
        /// <value>
        /// <c>PdfGraphics</c> object.
        /// </value>
        public PdfGraphics Graphics
        {
            get { return patternContainer.Graphics; }
        }

    	/// <summary>
        /// Gets pattern width.
        /// </summary>
        /// <value>
        /// <c>double</c> representing width.
        /// </value>
        public double Width
        {
            // Width and height come from the form and do not follow later XStep or YStep changes.
            get { return patternContainer.Width; }
        }

        /// <summary>
        /// Gets pattern height.
        /// </summary>
        /// <value>
        /// <c>double</c> representing height.
        /// </value>
        public double Height
        {
            get { return patternContainer.Height; }
        }

        /// <summary>
        /// Gets or sets a x coordinate for the next tile of the pattern.
        /// </summary>
        /// <value>
        /// <c>double</c> representing XStep value.
        /// </value>
        public double XStep
        {
            get
            {
                // Reads 0 when the entry is absent, as on a stored pattern lacking XStep.
                return patternContainer.ContentStreamContainer.ToggleStream(PdfNames.XStep, 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a y coordinate for the next tile of the pattern.
        /// </summary>
        /// <value>
        /// <c>double</c> representing YStep value.
        /// </value>
        public double YStep
        {
            get
            {
                return patternContainer.ContentStreamContainer.ToggleStream(PdfNames.YStep, 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a PdfMatrix that represents pattern matrix.
        /// </summary>
        /// <value>
        /// <c>PdfMatrix</c> representing pattern matrix.
        /// </value>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix pdfMatrix = null;

                // A missing entry or one that is not an array reads back as null rather than an
                // identity matrix.
                var matrixCommand = patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;

                if (matrixCommand != null)
                {
                    pdfMatrix = new PdfMatrix(matrixCommand.ExtractCommand());
                }

                return pdfMatrix;
            }
            set
            {
                PdfCosArray matrixCommand = null;

                if (value != null)
                {
                    // Stored in the order a, b, c, d, e, f; for example a shift by 5 and 7 becomes
                    // 1 0 0 1 5 7.
                    matrixCommand = new PdfCosArray(new[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });    
                }

                // Setting null stores null under Matrix, so the entry no longer reads back as an
                // array and the getter returns null.
                patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixCommand;
            }
        }
    }
}

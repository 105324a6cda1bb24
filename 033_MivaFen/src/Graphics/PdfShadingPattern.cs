using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a shading pattern.
    /// </summary>
    public class PdfShadingPattern : PdfPattern
    {
        private PdfCosDictionaryContainer _patternDictionary;
        private PdfShading _shading;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShadingPattern"/> class.
        /// </summary>
        public PdfShadingPattern()
        {
            _patternDictionary = new PdfCosDictionaryContainer();
            _patternDictionary[PdfNames.Type] = PdfNames.Pattern;
            _patternDictionary[PdfNames.PatternType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShadingPattern"/> class.
        /// </summary>
        /// <param name="shading">The PdfShading object that describes the gradient mapping to use.</param>
        public PdfShadingPattern(PdfShading shading)
            : this()
        {
            this.Shading = shading;
        }

        internal override PdfCosDictionaryContainer EnableClient
        {
            get
            {
                return _patternDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the shading of the pattern.
        /// </summary>
        public PdfShading Shading
        {
            get
            {
                return _shading;
            }
            set
            {
                _shading = value;

                if (_shading != null)
                {
                    _patternDictionary[PdfNames.Shading] = _shading.RegisterView;
                }
                else
                {
                    _patternDictionary[PdfNames.Shading] = null;
                }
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

                PdfCosArray matrixArray = _patternDictionary[PdfNames.Matrix] as PdfCosArray;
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
                    // Stored in the PDF order [a b c d e f], which maps to M11, M12, M21, M22, TX,
                    // TY.
                    matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }

                // Assigning null writes a null Matrix entry, so the getter then returns null.
                _patternDictionary[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}

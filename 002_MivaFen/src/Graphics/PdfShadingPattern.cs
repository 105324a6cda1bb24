/*
 * Builds a PatternType 2 dictionary and keeps its Shading and Matrix entries in step with typed
 * properties. The shading object is held in a field and its dictionary written into the pattern
 * dictionary on each set. The matrix is not cached: each get builds a new PdfMatrix from the
 * stored array, and each set replaces that array.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a shading pattern.
    /// </summary>
    public class PdfShadingPattern : PdfPattern
    {
        /// <summary>
        /// Exposed through PatternDictionary; every setter writes into it.
        /// </summary>
        private PdfCosDictionaryContainer patternDictionary;
        private PdfShading shading;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShadingPattern"/> class.
        /// </summary>
        public PdfShadingPattern()
        {
            this.patternDictionary = new PdfCosDictionaryContainer();
            // Type and PatternType are set once here; Shading and Matrix are added later by the
            // setters.
            this.patternDictionary[PdfNames.Type] = PdfNames.Pattern;
            this.patternDictionary[PdfNames.PatternType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShadingPattern"/> class.
        /// </summary>
        /// <param name="shading">The shading.</param>
        public PdfShadingPattern(PdfShading shading)
            : this()
        {
            // Goes through the setter so the dictionary receives the Shading entry, not only the
            // field.
            this.Shading = shading;
        }

        internal override PdfCosDictionaryContainer PatternDictionary
        {
            get { return this.patternDictionary; }
        }

        /// <summary>
        /// Gets or sets the shading.
        /// </summary>
        public PdfShading Shading
        {
            get
            {
                return this.shading;
            }
            set
            {
                this.shading = value;
                if (this.shading != null)
                {
                    this.patternDictionary[PdfNames.Shading] = this.shading.CosDictionary;
                }
                else
                {
                    // Assigning null keeps the dictionary from pointing at a shading the field no
                    // longer holds.
                    this.patternDictionary[PdfNames.Shading] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pattern matrix.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;
                // A missing entry, or one that is not an array, makes the getter return null.
                PdfCosArray matrixArray = this.patternDictionary[PdfNames.Matrix] as PdfCosArray;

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
                    // Entries follow the order M11, M12, M21, M22, TX, TY; for example a 2x scale
                    // shifted by 10 and 20 is stored as [2 0 0 2 10 20].
                    matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                // A null value writes null, clearing the entry the same way Shading does.
                this.patternDictionary[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}

/*
 * Models a function-based shading on the COS dictionary inherited from PdfShading. The public
 * constructor writes only ShadingType, so Function, Domain and Matrix stay unset until assigned.
 * The internal constructor wraps a parsed dictionary and rebuilds the function from its Function
 * entry. Domain and Matrix read and write fixed-length number arrays straight in the dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides methods to create shading fills.
    /// </summary>
    public class PdfFunctionShading : PdfShading
    {
        /// <summary>
        /// Null for a new instance until Function is set, and after parsing when the Function entry
        /// is not a dictionary.
        /// </summary>
        PdfFunction function;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PdfFunctionShading" /> class.
        /// </summary>
        public PdfFunctionShading()
        {
            // No function or domain is created here, so the Function getter returns null at first.
            this.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber((double)PdfShadingType.Function);
        }

        internal PdfFunctionShading(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            // Anything other than a dictionary under Function leaves the field null.
            var functionDictionary = cosDictionary[PdfNames.Function] as PdfCosDictionary;

            if (functionDictionary != null)
                this.function = PdfFunction.CreateFromCosFunction(functionDictionary);
        }

        /// <summary>
        /// Gets or sets the function for shading.
        /// </summary>
        public PdfFunction Function
        {
            get
            {
                return this.function;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Function", "Function cannot be null.");

                this.function = value;

                // The Function entry is set to the function's own dictionary.
                this.CosDictionary[PdfNames.Function] = this.function.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the function domain.
        /// </summary>
        public double[] Domain
        {
            get
            {
                double[] result = null;

                // Null when there is no Domain array.
                PdfCosArray domain = this.CosDictionary[PdfNames.Domain] as PdfCosArray;

                if (domain != null)
                {
                    result = domain.DisableDeployment();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Four values are accepted. Each is clamped into [0, 1] in the caller's own
                    // array, so {-1, 0.5, 2, 1} becomes {0, 0.5, 1, 1}. The pairs are not checked
                    // for order.
                    if (value.Length != 4)
                        throw new ArgumentOutOfRangeException("Domain", "Domain array must have 4 elements.");
                    
                    if (value[0] < 0)
                        value[0] = 0;

                    if (value[0] > 1)
                        value[0] = 1;

                    if (value[1] < 0)
                        value[1] = 0;

                    if (value[1] > 1)
                        value[1] = 1;

                    if (value[2] < 0)
                        value[2] = 0;

                    if (value[2] > 1)
                        value[2] = 1;

                    if (value[3] < 0)
                        value[3] = 0;

                    if (value[3] > 1)
                        value[3] = 1;

                    this.CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
                }
                else
                {
                    // Null assigns null to the Domain entry.
                    this.CosDictionary[PdfNames.Domain] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the matrix of shading.
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] result = null;

                // Null when no Matrix array is present.
                PdfCosArray matrix = this.CosDictionary[PdfNames.Matrix] as PdfCosArray;

                if (matrix != null)
                {
                    result = matrix.DisableDeployment();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Exactly six numbers, with no range check, unlike Domain.
                    if (value.Length != 6)
                        throw new ArgumentOutOfRangeException("Matrix", "Matrix array must have 6 elements.");

                    this.CosDictionary[PdfNames.Matrix] = new PdfCosArray(value);
                }
                else
                {
                    // Null assigns null to the Matrix entry instead of throwing.
                    this.CosDictionary[PdfNames.Matrix] = null;
                }
            }
        }
    }
}

/*
 * Builds and edits a PDF function-based (type 1) shading, where colors come from a function
 * evaluated over a rectangular domain. The public constructor sets only the shading type, so
 * Function, Domain and Matrix stay null until they are assigned. The internal constructor wraps an
 * existing dictionary and parses its Function entry. The properties read and write entries of the
 * inherited shading dictionary, keeping m_function in step with the Function entry.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Resources;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF function shading.
    /// </summary>
    public class PdfFunctionShading : PdfShading
    {
        /// <summary>
        /// Mirrors the Function entry; null until it is assigned or parsed from a dictionary-typed
        /// Function entry.
        /// </summary>
        private PdfFunction m_function;

        /// <summary>
        /// Initializes new instance of PdfFunctionShading class.
        /// </summary>
        public PdfFunctionShading()
        {
            m_shadingCosDictionary[PdfNames.ShadingType] = new PdfCosNumber(1);
        }

        /// <summary>
        /// Only a dictionary-typed Function entry is parsed; any other value leaves m_function
        /// null.
        /// </summary>
        internal PdfFunctionShading(PdfCosDictionary targetCosDictionary)
            : base(targetCosDictionary)
        {
            var cosfunction = this.m_shadingCosDictionary[PdfNames.Function] as PdfCosDictionary;

            if (cosfunction != null)
            {
                this.m_function = PdfFunction.CreateFromCosFunction(cosfunction);
            }
        }

        /// <summary>
        /// Gets or sets PDF function.
        /// </summary>
        public PdfFunction Function
        {
            get
            {
                return this.m_function;
            }
            // Stores the function's CosObject in the dictionary, so the field and the written
            // entry point to the same function.
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value", "Function cannot be null.");
                }

                this.m_function = value;
                m_shadingCosDictionary[PdfNames.Function] = this.m_function.CosObject;
            }
        }

        /// <summary>
        /// Gets or sets PDF function domain.
        /// </summary>
        public double[] Domain
        {
            // Returns a new array from the Domain entry, or null when it is absent.
            get
            {
                double[] returnValue = null;

                var cosaddress = this.m_shadingCosDictionary[PdfNames.Domain] as PdfCosArray;

                if (cosaddress != null)
                {
                    returnValue = cosaddress.ToArray();
                }

                return returnValue;
            }
            // The four values are the x range then the y range. Each one is clamped into 0 to 1 in
            // the caller's array before it is stored; for example, {-1, 0.5, 0, 3} is stored as
            // {0, 0.5, 0, 1}. The order within each pair is not checked, and null assigns null to
            // the Domain entry.
            set
            {
                if (value != null)
                {
                    if (value.Length != 4)
                    {
                        throw new System.ArgumentOutOfRangeException("value", "Domain must be array of 4 values.");
                    }
                    else
                    {
                        if (value[0] < 0d)
                        {
                            value[0] = 0d;
                        }
                        if (value[0] > 1d)
                        {
                            value[0] = 1d;
                        }

                        if (value[1] < 0d)
                        {
                            value[1] = 0d;
                        }
                        if (value[1] > 1d)
                        {
                            value[1] = 1d;
                        }

                        if (value[2] < 0d)
                        {
                            value[2] = 0d;
                        }
                        if (value[2] > 1d)
                        {
                            value[2] = 1d;
                        }

                        if (value[3] < 0d)
                        {
                            value[3] = 0d;
                        }
                        if (value[3] > 1d)
                        {
                            value[3] = 1d;
                        }

                        this.m_shadingCosDictionary[PdfNames.Domain] = new PdfCosArray(value);
                    }
                }
                else
                {
                    this.m_shadingCosDictionary[PdfNames.Domain] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets PDF function matrix.
        /// </summary>
        public double[] Matrix
        {
            // Returns a new array from the Matrix entry, or null when it is absent.
            get
            {
                double[] returnValue = null;
                var cosMatrix = this.m_shadingCosDictionary[PdfNames.Matrix] as PdfCosArray;

                if (cosMatrix != null)
                {
                    returnValue = cosMatrix.ToArray();
                }

                return returnValue;
            }
            // Only the length of six is checked; unlike Domain, the values are stored as given.
            // Null assigns null to the Matrix entry.
            set
            {
                if (value != null)
                {
                    if (value.Length != 6)
                    {
                        throw new System.ArgumentOutOfRangeException("value", "Matrix must be array of 6 values.");
                    }
                    else
                    {
                        this.m_shadingCosDictionary[PdfNames.Matrix] = new PdfCosArray(value);
                    }
                }
                else
                {
                    this.m_shadingCosDictionary[PdfNames.Matrix] = null;
                }
            }
        }
    }
}

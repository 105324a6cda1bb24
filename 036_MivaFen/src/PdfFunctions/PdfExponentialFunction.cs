/*
 * Implements a type 2 PDF function whose C0, C1 and N entries live in the shared base dictionary.
 * Each property reads or writes that dictionary directly, so nothing is cached. Calculate clamps
 * the first input into the domain, raises it to the exponent and blends C0 toward C1 for each
 * output. OutputCount decides how many outputs there are, and Range, when present, clamps each
 * one.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents an exponential function.
    /// </summary>
    public class PdfExponentialFunction : PdfFunction
    {
        /// <summary>
        /// Wraps an already parsed dictionary and leaves its FunctionType entry as it is.
        /// </summary>
        internal PdfExponentialFunction(PdfCosDictionary baseDictionary)
            : base(baseDictionary)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfExponentialFunction"/> class.
        /// </summary>
        public PdfExponentialFunction()
        {
            // Marks the new dictionary as function type 2.
            m_baseDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        internal PdfExponentialFunction(bool useDefaults)
            : this()
        {
            // Defaults are one input over [0,1], four outputs each limited to [0,1], a linear
            // exponent and four zero C0 values; C1 stays unset, so Calculate substitutes zeros for
            // it.
            this.Domain = new double[] { 0, 1 };
            this.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
            this.Exponent = 1;
            this.C0 = new double[4];
            m_baseDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfExponentialFunction"/> class.
        /// </summary>
        /// <param name="c0">The C0.</param>
        /// <param name="c1">The C1.</param>
        /// <param name="exponent">The exponent.</param>
        public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
        {
            // Nothing is checked here: a null c0 or c1 stores null under that key, the getter then
            // reports null, and Calculate falls back to zeros. The int exponent widens to double.
            this.C0 = c0;
            this.C1 = c1;
            this.Exponent = exponent;
            m_baseDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Gets or sets the C0.
        /// </summary>
        public double[] C0
        {
            get
            {
                double[] c0 = null;
                // The getter returns a new array converted from the stored one, or null when the
                // entry is missing or is not an array.
                PdfCosArray c0Array = m_baseDictionary[PdfNames.C0] as PdfCosArray;

                if (c0Array != null)
                    c0 = c0Array.ToArray();

                return c0;
            }
            set
            {
                if (value == null)
                {
                    m_baseDictionary[PdfNames.C0] = null;
                }
                else
                {
                    m_baseDictionary[PdfNames.C0] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the C1.
        /// </summary>
        public double[] C1
        {
            get
            {
                double[] c1 = null;
                PdfCosArray c1Array = m_baseDictionary[PdfNames.C1] as PdfCosArray;

                if (c1Array != null)
                    c1 = c1Array.ToArray();

                return c1;
            }
            set
            {
                if (value == null)
                {
                    m_baseDictionary[PdfNames.C1] = null;
                }
                else
                {
                    m_baseDictionary[PdfNames.C1] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the exponent.
        /// </summary>
        public double Exponent
        {
            get
            {
                // A missing N reads as 0, so Math.Pow returns 1 for every input and Calculate
                // yields C1.
                return m_baseDictionary.GetDouble(PdfNames.N, 0);
            }
            set
            {
                m_baseDictionary[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        internal override int OutputCount
        {
            get
            {
                // The fallback applies only when the base reports zero outputs: C0's length wins,
                // then C1's, and a single output is used when both are absent.
                int rangeIndex = base.OutputCount;

                if (rangeIndex == 0)
                {
                    double[] c0 = C0;

                    if (c0 != null)
                    {
                        rangeIndex = c0.Length;
                    }
                    else
                    {
                        double[] c1 = C1;

                        if (c1 != null)
                        {
                            rangeIndex = c1.Length;
                        }
                        else
                        {
                            rangeIndex = 1;
                        }
                    }
                }

                return rangeIndex;
            }
        }

        /// <summary>
        /// Calculates the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int rangeIndex = OutputCount;

            double[] color0 = C0;

            if (color0 == null)
                color0 = new double[rangeIndex];

            double[] color1 = C1;

            if (color1 == null)
                color1 = new double[rangeIndex];

            double[] range = Range;
            double[] domain = Domain;
            double exponent = Exponent;

            // Only input[0] is used; it is clamped into [Domain[0], Domain[1]] before
            // exponentiation. For example, with Domain [0,1], N 2 and input 1.5, the input clamps
            // to 1 and x is 1.
            double x = Math.Pow(input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0], exponent);

            double[] results = new double[rangeIndex];

            for (int i = 0; i < rangeIndex; i++)
            {
                // This is a linear blend: with C0 {0}, C1 {1} and x 0.25 the output is 0.25, x 0
                // gives C0 and x 1 gives C1.
                results[i] = color0[i] + x * (color1[i] - color0[i]);
            }

            if (range != null)
            {
                for (int i = 0; i < rangeIndex; i++)
                {
                    // Range holds one min/max pair per output at 2i and 2i+1, and each result is
                    // clamped into its pair.
                    results[i] = results[i] > range[2 * i + 1] ? range[2 * i + 1] : results[i] < range[2 * i] ? range[2 * i] : results[i];
                }
            }

            return results;
        }
    }
}

/*
 * An exponential function whose parameters live in a COS dictionary rather than in fields. C0, C1,
 * N, Domain and Range are converted to and from that dictionary on each access. Calculate clamps
 * the first input to Domain and raises it to N. It then interpolates each output between C0 and C1
 * and clamps the result to that output's Range pair. Missing C0, C1 and Range have defaults, as
 * has OutputCount through its fallback, but Domain must be present.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    ///     Represents the exponential PDF function (FunctionType is 2).
    /// </summary>
    public class PdfExponentialFunction : PdfFunction
    {
        /// <summary>
        /// Wraps an existing dictionary as it is; CreateFromCosFunction uses this for /FunctionType
        /// 2.
        /// </summary>
        internal PdfExponentialFunction(PdfCosDictionary value)
            : base(value)
        {
        }

        /// <summary>
        ///     Creates PdfExponentialFunction instance.
        /// </summary>
        public PdfExponentialFunction()
        {
            // Marks the dictionary as type 2, which CreateFromCosFunction maps back to this class.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        /// Sets defaults: a [0,1] domain, four [0,1] output ranges, exponent 1 and four zeros for
        /// C0. C1 stays unset, so Calculate treats it as ones.
        /// </summary>
        internal PdfExponentialFunction(bool functionInfo)
            : this()
        {
            Domain = new double[] { 0, 1 };
            Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
            Exponent = 1;
            C0 = new double[4];

            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        ///     Creates PdfExponentialFunction instance.
        /// </summary>
        /// <param name="c0">
        /// C0 array.
        /// </param>
        /// <param name="c1">
        /// C1 array.
        /// </param>
        /// <param name="exponent">
        /// Exponent.
        /// </param>
        public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
        {
            // A null array stores null under its key, and the getter then reads it back as null.
            C0 = c0;
            C1 = c1;
            Exponent = exponent;

            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
        }

        /// <summary>
        ///     Gets or sets C0 collection.
        /// </summary>
        public double[] C0
        {
            get
            {
                double[] result = null;
                PdfCosArray array = CosDictionary[PdfNames.C0] as PdfCosArray;

                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C0] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.C0] = null;
                }
            }
        }

        /// <summary>
        ///     Gets or sets C1 collection.
        /// </summary>
        public double[] C1
        {
            get
            {
                double[] result = null;
                PdfCosArray array = CosDictionary[PdfNames.C1] as PdfCosArray;

                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C1] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.C1] = null;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the exponent.
        /// </summary>
        public double Exponent
        {
            get
            {
                // An absent /N reads as 0. Math.Pow(x, 0) is 1 for every x, so each output then
                // equals C1.
                return CosDictionary.GetKeyValueAsNumber("/N", 0);
            }
            set
            {
                CosDictionary[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Uses the Range pair count first, then C0's length, then C1's length, and finally 1. For
        /// example, with no Range and a three-element C0 the result is 3.
        /// </summary>
        internal override int OutputCount
        {
            get
            {
                int result = base.OutputCount;
                if (result == 0)
                {
                    double[] c0 = C0;
                    if (c0 != null)
                    {
                        result = c0.Length;
                    }
                    else
                    {
                        double[] c1 = C1;
                        if (c1 != null)
                        {
                            result = c1.Length;
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Performs calculation using the function.
        /// </summary>
        /// <param name="input">
        /// Input array.
        /// </param>
        /// <returns>
        /// Result array.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // Every per-output array below is sized or indexed by this count, so C0, C1 and Range
            // must cover at least this many outputs.
            int outputs = OutputCount;

            var c0 = C0;
            if (c0 == null)
            {
                // A missing C0 becomes an array of zeros and a missing C1 an array of ones, of the
                // output length.
                c0 = new double[outputs];
            }

            var c1 = C1;
            if (c1 == null)
            {
                // Ones of the output length stand in for a missing C1, so the result rises from C0
                // towards 1.
                c1 = new double[outputs];
                for (int k = 0; k < c1.Length; k++)
                {
                    c1[k] = 1;
                }
            }

            var range = Range;
            if (range == null)
            {
                // Without Range, each output gets the pair [0,1], so every result is clamped to
                // that interval.
                range = new double[2 * outputs];

                for (int i = 0; i < range.Length; i += 2)
                {
                    range[i] = 0;
                    range[i + 1] = 1;
                }
            }

            // Domain is not defaulted. It must hold at least two values, and only input[0] is
            // used, so input must be non-empty.
            var domain = Domain;
            var n = Exponent;

            // Clamps input[0] into [domain[0], domain[1]] before raising it to N. With domain
            // [0,1] and N 2, the input 0.5 gives 0.25, and the input 1.5 is clamped to 1 and gives
            // 1.
            var par = Math.Pow(input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0], n);

            var results = new double[outputs];

            for (int j = 0; j < outputs; j++)
            {
                // Linear interpolation by par. With C0 0.2, C1 0.6 and par 0.25, the result is 0.2
                // + 0.25 * 0.4 = 0.3.
                results[j] = c0[j] + par * (c1[j] - c0[j]);

                // Clamps to this output's pair in Range, where range[2j] is the low bound and
                // range[2j+1] the high bound.
                results[j] = results[j] > range[2 * j + 1] ? range[2 * j + 1] : results[j] < range[2 * j] ? range[2 * j] : results[j];
            }

            return results;
        }
    }
}

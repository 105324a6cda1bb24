/*
 * Implements a PDF stitching function of one input. The input is clamped to Domain and assigned to
 * one of several 1-input sub-functions by the Bounds that split the domain. It is then rescaled
 * into that sub-function's Encode pair and passed on to it. The Functions collection wraps the
 * dictionary's Functions array, which both constructors make sure exists. SetAlternateColorSpace
 * reduces this function's Range and then passes the same colour space to every sub-function.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Stitching Function
    /// Represents PDF stitching function.
    /// Defined in PDF Reference Manual 1.7. Section 3.9.3.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// Wraps the dictionary's Functions array; its Count is k, the number of subdomains
        /// Calculate chooses between.
        /// </summary>
        protected PdfFunctionCollection functions = null;

        internal PdfStitchingFunction(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // A loaded dictionary without a Functions array gets an empty one, so the collection
            // always has a backing array.
            PdfCosArray _functions = cosDictionary[PdfNames.Functions] as PdfCosArray;
            if (_functions == null)
            {
                _functions = new PdfCosArray();
                cosDictionary[PdfNames.Functions] = _functions;
            }
            functions = new PdfFunctionCollection(_functions);
        }
        /// <summary>
        /// Initializes a new instance of the PdfStitchingFunction class.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray _functions = new PdfCosArray();
            cosDictionary[PdfNames.Functions] = _functions;
            functions = new PdfFunctionCollection(_functions);
            // FunctionType 3 marks the dictionary as a stitching function.
            cosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        /// <summary>
        /// Collection of 1-input functions that make up the stitching function.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        /// <summary>
        /// An array of k - 1 numbers that, in combination with Domain, define the intervals to which each function from the Functions array applies.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] bounds = null;
                PdfCosArray _bounds = cosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (_bounds != null)
                {
                    bounds = _bounds.ToDoubleArray();
                }
                return bounds;
            }
            set
            {
                // Bounds and Encode reject null, so once set they cannot be cleared through these
                // properties.
                if (value == null)
                {
                    throw new ArgumentNullException("Bounds");
                }
                cosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// An array of 2 × k numbers that, taken in pairs, map each subset of the domain defined by Bounds into the domain of the corresponding function.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] encode = null;
                PdfCosArray _encode = cosDictionary[PdfNames.Encode] as PdfCosArray;
                if (_encode != null)
                {
                    encode = _encode.ToDoubleArray();
                }
                return encode;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Encode");
                }
                cosDictionary[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Calculate function input values.
        /// </summary>
        /// <param name="input">Array of input values.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int i = 0;

            int count = functions.Count;

            double[] bounds = Bounds;
            double[] domain = Domain;

            //When no Encode array is present, the defaults are Encode[2 * i] = 0, Encode[2 * i + 1] = 1.
            double[] encode = Encode;
            if (encode == null)
            {
                encode = new double[2 * count];
                for (i = 0; i < count; ++i)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = 1;
                }
            }

            // Clamps in place, so the caller's array is modified and is the same array passed to
            // the chosen sub-function.
            input[0] = input[0] > domain[1] ? domain[1] : (input[0] < domain[0] ? domain[0] : input[0]);

            // Stops at the first bound greater than the input; if there is none, i ends at count -
            // 1. E.g. with Domain [0, 1] and Bounds [0.3, 0.7], 0.5 selects i = 1 and 0.8 selects
            // i = 2. An input of exactly 0.3 goes to i = 1, the upper interval.
            for (i = 0; i < count - 1; ++i)
            {
                if (input[0] < bounds[i])
                {
                    break;
                }
            }

            double low, high;
            // The chosen subdomain is [low, high]. A lone function covers the whole Domain. The
            // first and last intervals are closed by the Domain ends, and the others lie between
            // adjacent bounds.
            if (i == 0 && count == 1)
            {
                low = domain[0];
                high = domain[1];
            }
            else if (i == 0)
            {
                low = domain[0];
                high = bounds[0];
            }
            else if (i == count - 1)
            {
                low = bounds[count - 2];
                high = domain[1];
            }
            else
            {
                low = bounds[i - 1];
                high = bounds[i];
            }

            // E.g. with i = 1 and the default Encode, the interval [0.3, 0.7] is mapped onto [0,
            // 1] before the sub-function runs.
            input[0] = PdfFunctionUtils.Interpolate(input[0], low, high, encode[2 * i], encode[2 * i + 1]);

            return functions[i].Calculate(input);
        }

        internal override void SetAlternateColorSpace(PdfColorSpace colorSpace)
        {
            // Same three-to-one Range reduction as the sampled function. The sub-functions are
            // updated afterwards whether or not this Range changed.
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = ((0.2126 * range[0] + 0.7152 * range[2]) + 0.0722 * range[4]);
                    newRange[1] = ((0.2126 * range[1] + 0.7152 * range[3]) + 0.0722 * range[5]);

                    Range = newRange;
                }
            }

            for (int i = 0; i < functions.Count; ++i)
            {
                functions[i].SetAlternateColorSpace(colorSpace);
            }
        }
    }
}

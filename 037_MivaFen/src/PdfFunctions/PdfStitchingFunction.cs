/*
 * Implements a PDF stitching function (type 3), which splits a one-input domain into sub-domains
 * using Bounds. A point in a sub-domain is passed to one child function from the Functions
 * collection, which wraps the COS Functions array. Calculate clips the input, picks the
 * sub-domain, remaps the input through that child's Encode pair and returns the child's result.
 * ConvertColorSpace narrows the function's own Range and then passes the conversion down to every
 * child.
 */
namespace MivaFen.PdfFunctions
{
    using System;
    using System.ComponentModel;
    using Core;
    using Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Wpf;

    /// <summary>
    /// Represents stitching function.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        #region Protected Fields

        /// <summary>
        /// Wraps the COS Functions array, so adding or removing children changes the dictionary
        /// directly.
        /// </summary>
        protected PdfFunctionCollection functions;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Makes sure a Functions array exists before the collection wraps it, creating and storing
        /// an empty one if needed.
        /// </summary>
        internal PdfStitchingFunction(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            PdfCosArray functionsArray = CosDictionary[PdfNames.Functions] as PdfCosArray;
            if (functionsArray == null)
            {
                functionsArray = new PdfCosArray();
                CosDictionary[PdfNames.Functions] = functionsArray;
            }

            functions = new PdfFunctionCollection(functionsArray);
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStitchingFunction"/> class.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray functionsArray = new PdfCosArray();
            CosDictionary[PdfNames.Functions] = functionsArray;
            functions = new PdfFunctionCollection(functionsArray);
            // PDF function type 3 identifies a stitching function.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets collection of PdfFunction objects.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        /// <summary>
        /// Gets or sets an array of k - 1 numbers that, in combination with the function's Domain array, 
        /// denote the sub-domains to which the individual 1-input functions apply.
        /// The bounds elements must be in order of increasing value, and each value must be within the domain
        /// defined by the Domain entry.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] val = null;
                PdfCosArray cosArray = CosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (cosArray != null)
                {
                    val = cosArray.CloneView();
                }

                return val;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(23786));
                }

                CosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of 2 x k numbers that, taken in pairs, map each subset
        /// of the stitching function's domain defined by the Bounds array (along with the ends of the
        /// function's Domain array) into the domain of the corresponding functions in the Functions
        /// array.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] val = null;
                PdfCosArray cosArray = CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                {
                    val = cosArray.CloneView();
                }

                return val;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(132867));
                }

                CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Performs calculations using the stitching function.
        /// </summary>
        /// <param name="input">A double array containing input parameters.</param>
        /// <returns>A double array containing calculated output parameters.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int functionsCount = functions.Count;
            double[] bounds = Bounds;
            double[] domain = Domain;
            double[] encode = Encode;
            if (encode == null)
            {
                // By default every child gets the encode pair [0, 1].
                encode = new double[2 * functionsCount];
                for (int i = 0; i < functionsCount; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = 1;
                }
            }

            // The input is clipped to the domain in place, so the caller's array changes. The same
            // array is then passed on to the child.
            input[0] = input[0] > domain[1] ? domain[1] : (input[0] < domain[0] ? domain[0] : input[0]);
            int n = 0;
            // n counts the bounds that are less than or equal to the input. For example, with
            // bounds [0.3, 0.7], 0.5 gives n = 1 and 0.7 gives n = 2, so each sub-interval
            // includes its left bound.
            for (int i = 0; i < functionsCount - 1; i++)
            {
                if (input[0] < bounds[i])
                {
                    break;
                }
                else
                {
                    n++;
                }
            }

            double begin = 0;
            double end = 0;
            // The sub-domain ends come from Domain at the outer edges and from Bounds in between.
            // A single child covers the whole domain.
            if (n == 0 && functionsCount == 1)
            {
                begin = domain[0];
                end = domain[1];
            }
            else if (n == 0)
            {
                begin = domain[0];
                end = bounds[0];
            }
            else if (n == functionsCount - 1)
            {
                begin = bounds[functionsCount - 2];
                end = domain[1];
            }
            else
            {
                begin = bounds[n - 1];
                end = bounds[n];
            }

            // The input is remapped from [begin, end] onto child n's encode pair, and the result
            // of child n is returned unchanged.
            input[0] = SelectionList.BatchBuildMethod(input[0], begin, end, encode[2 * n], encode[2 * n + 1]);
            return functions[n].Calculate(input);
        }

        internal override void ConvertColorSpace(PdfColorSpace colorSpace)
        {
            // Collapses a three-component Range into one luminance range. The recursion below runs
            // for every child whether or not this step applied.
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = (0.2126 * range[0]) + (0.7152 * range[2]) + (0.0722 * range[4]);
                    newRange[1] = (0.2126 * range[1]) + (0.7152 * range[3]) + (0.0722 * range[5]);
                    Range = newRange;
                }
            }

            for (int i = 0; i < functions.Count; i++)
            {
                functions[i].ConvertColorSpace(colorSpace);
            }
        }

        #endregion
    }
}

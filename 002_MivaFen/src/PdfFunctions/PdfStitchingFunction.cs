/*
 * Implements a PDF stitching function, type 3, for one input. Calculate clamps the input to
 * Domain, uses Bounds to pick the subfunction whose subdomain holds it, maps the input through
 * that subfunction's Encode pair and hands it to that subfunction. The Functions collection wraps
 * the dictionary's Functions array, so changes to it show up in the dictionary. ConvertToGray
 * reduces this function's own RGB Range and then passes the conversion on to every subfunction.
 */
namespace MivaFen.PdfFunctions
{
    using System;
    using System.ComponentModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.NetCore;

    /// <summary>
    /// Represents stitching function.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        #region Protected fields
        
        /// <summary>
        /// Wraps the same PdfCosArray that is stored under Functions in the dictionary.
        /// </summary>
        protected PdfFunctionCollection functions;

        #endregion

        /// <summary>
        /// Initializes a new instance of the PdfStitchingFunction class base on the specified dictionary object.
        /// </summary>
        /// <param name="dictionary">PdfCosDictionary object.</param>
        internal PdfStitchingFunction(PdfCosDictionary dictionary) : base(dictionary)
        {
            // A missing Functions array is created and stored, so the collection always has a
            // backing array in the dictionary.
            PdfCosArray functions = this.CosDictionary[PdfNames.Functions] as PdfCosArray;
            if (functions == null)
            {
                functions = new PdfCosArray();
                this.CosDictionary[PdfNames.Functions] = functions;
            }

            this.functions = new PdfFunctionCollection(functions);
        }

        /// <summary>
        /// Initializes a new instance of the PdfStitchingFunction class.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray functions = new PdfCosArray();
            this.CosDictionary[PdfNames.Functions] = functions;
            this.functions = new PdfFunctionCollection(functions);
            // Marks the dictionary as function type 3.
            this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        /// <summary>
        /// Gets a functions from stitching function.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return this.functions;
            }
        }

        /// <summary>
        /// Gets or sets bounds of stitching function.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] result = null;
                PdfCosArray array = this.CosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    // Null is rejected for Bounds, and also for Encode below; the getters still
                    // return null when an entry is missing.
                    throw new ArgumentNullException("Bounds");
                }

                this.CosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets encode of stitching function.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] result = null;
                PdfCosArray array = this.CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Encode");
                }

                this.CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Represents method to calculate values of stitching function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int number = this.functions.Count;
            double[] bounds = this.Bounds;
            double[] domain = this.Domain;
            double[] encode = this.Encode;
            // If no Encode entry exists, each subfunction's pair defaults to [0,1], so every
            // subdomain maps onto 0..1.
            if (encode == null)
            {
                encode = new double[2 * number];
                for (int i = 0; i < number; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = 1;
                }
            }

            // The clamped value is written back into the caller's array, and the remapped value
            // below is stored there too before it is passed on.
            input[0] = input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0];
            int index;
            // Picks the first bound greater than the input. For example, with three functions and
            // Bounds [0.3,0.7], input 0.5 picks index 1, input 0.3 also picks index 1, and input
            // 0.9 runs past the loop to index 2.
            for (index = 0; index < number - 1; index++)
            {
                if (input[0] < bounds[index])
                {
                    break;
                }
            }

            double d0, d1;
            // The subdomain of the chosen index runs from the previous bound, or the domain start,
            // to the next bound, or the domain end; for example, index 1 with Bounds [0.3,0.7]
            // gives [0.3,0.7].
            if (index == 0 && number == 1)
            {
                d0 = domain[0];
                d1 = domain[1];
            }
            else if (index == 0)
            {
                d0 = domain[0];
                d1 = bounds[0];
            }
            else if (index == number - 1)
            {
                d0 = bounds[number - 2];
                d1 = domain[1];
            }
            else
            {
                d0 = bounds[index - 1];
                d1 = bounds[index];
            }

            // Maps the subdomain onto the chosen encode pair; for example, 0.5 in [0.3,0.7] with
            // encode [0,2] becomes 1.0.
            input[0] = MathHelper.Interpolate(input[0], d0, d1, encode[2 * index], encode[2 * index + 1]);
            // The subfunction gets the same array, with only element 0 changed.
            return this.functions[index].Calculate(input);
        }

        /// <summary>
        /// Represents method to clean function resource resours connected with color space.
        /// </summary>
        internal override void ConvertToGray(PdfColorSpace colorSpace)
        {
            double[] newRange;
            double[] range;
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                range = this.Range;
                // Only a six-entry Range is reduced to one gray pair with the luminance weights;
                // any other Range is left as it is.
                if (range.Length == 6)
                {
                    newRange = new double[2];
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];
                    this.Range = newRange;
                }
            }

            // Every subfunction is converted, whether or not this function's own Range changed.
            for (int i = 0; i < this.functions.Count; i++)
            {
                this.functions[i].ConvertToGray(colorSpace);
            }
        }
    }
}

/*
 * Stitching PDF function (FunctionType 3) with one input. It splits Domain into subdomains at the
 * Bounds values and hands each input to one child from Functions. The child collection is built
 * over the same COS array stored under Functions. Calculate clamps the input, finds the subdomain
 * it falls in, remaps it with that child's Encode pair, and returns that child's result. ListPage
 * collapses a 6-entry RGB Range to a single pair and forwards the call to every child.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents Stitching type of Pdf Function.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// Children, one per subdomain. There must be one more child than there are Bounds entries.
        /// </summary>
        protected PdfFunctionCollection functions;

        internal PdfStitchingFunction(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            // If a loaded dictionary has no Functions entry, an empty array is added so the
            // collection always has a backing array.
            PdfCosArray cosFunctions = this.DisconnectFile[PdfNames.Functions] as PdfCosArray;
            if (cosFunctions == null)
            {
                cosFunctions = new PdfCosArray();
                this.DisconnectFile[PdfNames.Functions] = cosFunctions;
            }
            functions = new PdfFunctionCollection(cosFunctions);
        }

        /// <summary>
        ///  Initializes a new instance of the PdfStitchingFunction class with default values.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray cosFunctions = new PdfCosArray();
            this.DisconnectFile[PdfNames.Functions] = cosFunctions;
            functions = new PdfFunctionCollection(cosFunctions);
            // FunctionType 3 marks a stitching function.
            this.DisconnectFile[PdfNames.FunctionType] = new PdfCosNumber(3);
        }


        /// <summary>
        /// Represents the collection of functions.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        /// <summary>
        /// Gets or sets an array of numbers defining the subdomains of the function domain's single input. 
        /// The elements of Bounds must be in increasing order and lie within the value of Domain. 
        /// In this array, k is equal to size of Functions - 1.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] value = null;
                PdfCosArray cosArray = this.DisconnectFile[PdfNames.Bounds] as PdfCosArray;
                if (cosArray != null)
                {
                    value = cosArray.UnregisterSymbol();
                }
                return value;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(24297));
                }

                this.DisconnectFile[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of 2 * k numbers specifying the linear mapping of input values into the domains of the functions. 
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] value = null;
                PdfCosArray cosArray = this.DisconnectFile[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                {
                    value = cosArray.UnregisterSymbol();
                }
                return value;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(132727));
                }

                this.DisconnectFile[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int i;
            double encodeDomainMin, encodeDomainMax;
            //Get functions count.
            int functionCountMinusOne = functions.Count - 1;

            //Get properties.
            double[] bounds = this.Bounds;
            double[] domain = this.Domain;
            double[] encode = this.Encode;
            //If Encode hasn't been set, use the defaults.
            if (encode == null)
            {
                // The default Encode gives every child the pair [0, 1].
                encode = new double[2 * (functionCountMinusOne + 1)];

                for (i = 0; i <= functionCountMinusOne; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = 1;
                }
            }

            // Clamps input[0] to Domain in place, so the caller's array is changed.
            input[0] = input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0];

            //Find the correct function.
            for (i = 0; i < functionCountMinusOne; i++)
            {
                // i stops at the first bound greater than the input, or at k if there is none.
                // With Domain [0, 1] and Bounds [0.3, 0.7], an input of 0.5 gives i = 1, and 0.7
                // gives i = 2; a value equal to a bound goes to the higher child.
                if (input[0] < bounds[i])
                {
                    break;
                }
            }

            // With a single child the whole Domain is used. The search loop never reads Bounds in
            // that case, so Bounds may be absent.
            if (i == 0 && functionCountMinusOne == 0)
            {
                encodeDomainMin = domain[0];
                encodeDomainMax = domain[1];
            }
            else if (i == 0)
            {
                encodeDomainMin = domain[0];
                encodeDomainMax = bounds[0];
            }
            else if (i == functionCountMinusOne)
            {
                // The last child's subdomain runs from the last bound to the end of Domain.
                encodeDomainMin = bounds[functionCountMinusOne - 1];
                encodeDomainMax = domain[1];
            }
            else
            {
                encodeDomainMin = bounds[i - 1];
                encodeDomainMax = bounds[i];
            }

            // The chosen subdomain and Encode pair for child i are passed to CloneDirectory, and
            // the result overwrites input[0].
            input[0] = SymbolResolver.CloneDirectory(input[0], encodeDomainMin, encodeDomainMax, encode[2 * i], encode[2 * i + 1]);

            // The child receives the same array, already remapped.
            return functions[i].Calculate(input);
        }

        internal override void ListPage(PdfColorSpace colorSpace)
        {
            double[] range;
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                range = this.Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];
                    // Only this function's own Range is rewritten here. Each child converts itself
                    // in its own ListPage call.
                    this.Range = newRange;
                }
            }

            // Forwarded for every color space, not only RGB, so each child decides whether to act.
            for (int i = 0; i < functions.Count; ++i)
            {
                functions[i].ListPage(colorSpace);
            }
        }
    }
}

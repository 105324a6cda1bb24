/*
 * Models a PDF stitching function (FunctionType 3), which splits a one-input Domain at Bounds and
 * hands each sub-range to one child function from the Functions array. The child collection is
 * built over the dictionary's Functions array, which is created empty when absent. Calculate picks
 * the child for the input, converts the input with that child's Encode pair and returns the
 * child's result. DeleteAddin narrows this function's Range for RGB spaces and then forwards the
 * call to every child.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents a Pdf stitching function.
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// Contains functions available.
        /// </summary>
        protected PdfFunctionCollection functions;

        /// <summary>
        /// A loaded dictionary without a Functions array gets an empty one, so functions is never
        /// null.
        /// </summary>
        internal PdfStitchingFunction(PdfCosDictionary nodeInitialized) : base(nodeInitialized)
        {
            PdfCosArray cosArray = cosDictionary[PdfNames.Functions] as PdfCosArray;
            if (cosArray == null)
            {
                cosArray = new PdfCosArray();
                cosDictionary[PdfNames.Functions] = cosArray;
            }
            functions = new PdfFunctionCollection(cosArray);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStitchingFunction"/> class.
        /// </summary>
        public PdfStitchingFunction()
        {
            PdfCosArray cosArray = new PdfCosArray();
            cosDictionary[PdfNames.Functions] = cosArray;

            functions = new PdfFunctionCollection(cosArray);
            cosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3);
        }

        /// <summary>
        /// Gets the collection of PdfFunctions available at Functions array.
        /// </summary>
        public PdfFunctionCollection Functions { get { return functions; } }

        /// <summary>
        /// Gets or sets the array of bounds.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] retValue = null;
                PdfCosArray cosArray = cosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (cosArray != null)
                    retValue = cosArray.PublishToolbox();
                return retValue;
            }
            set
            {
                // Calculate reads n-1 split points from Bounds for n functions; null is rejected
                // here and in Encode.
                if (value == null)
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(24439));
                cosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the encode array.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] retValue = null;
                PdfCosArray cosArray = cosDictionary[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                    retValue = cosArray.PublishToolbox();
                return retValue;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(132631));

                cosDictionary[PdfNames.Encode] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Returns the value calculated by the given input.
        /// </summary>
        /// <param name="input">The input array/domain</param>
        /// <returns>A double represents the output value of the function.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            //http://pdfbox.apache.org/apidocs/org/apache/pdfbox/pdmodel/common/function/PDFunctionType3.html

            int counter;
            double lower, upper;

            int functionCount = functions.Count;
            double[] functionBounds = Bounds;
            double[] domain = Domain;

            double[] encode = Encode;
            if (encode == null)
            {
                // By default each child gets the Encode pair 0, 1.
                encode = new double[2 * functionCount];
                for (counter = 0; counter < functionCount; counter++)
                {
                    encode[2 * counter] = 0;
                    encode[2 * counter + 1] = 1;
                }
            }

            // Clamps the input to Domain and writes it back into the caller's array, which is then
            // handed on to the child.
            input[0] = (input[0] > domain[1] ? domain[1] : (input[0] < domain[0] ? domain[0] : input[0]));

            // Stops at the first bound above the input; if none is found, counter ends at the last
            // function. Example: with Bounds 0.3 0.7 and Domain 0 1, input 0.5 picks function 1,
            // input 0.8 picks function 2, and an input exactly at 0.3 goes to function 1.
            for (counter = 0; counter < functionCount - 1; counter++)
            {
                if (input[0] < functionBounds[counter])
                    break;
            }

            // Sets the chosen function's sub-range, taking the Domain ends at the outer edges and
            // the neighbouring bounds inside, e.g. 0.3..0.7 for function 1 above.
            if (counter == 0 && functionCount == 1)
            {
                lower = domain[0];
                upper = domain[1];
            }
            else if (counter == 0)
            {
                lower = domain[0];
                upper = functionBounds[0];
            }
            else if (counter == functionCount - 1)
            {
                lower = functionBounds[functionCount - 2];
                upper = domain[1];
            }
            else
            {
                lower = functionBounds[counter - 1];
                upper = functionBounds[counter];
            }

            // Converts the input from the sub-range with this function's Encode pair before the
            // child sees it.
            input[0] = ActivityFactory.NavigateProcess(input[0], lower, upper, encode[2 * counter], encode[2 * counter + 1]);

            return functions[counter].Calculate(input);
        }

        /// <summary>
        /// Collapses only this function's own Range; each child then converts its own outputs and
        /// samples.
        /// </summary>
        internal override void DeleteAddin(PdfColorSpace space)
        {
            double[] range, newRange;

            if (space.Type == PdfColorSpaceType.Rgb)
            {
                range = Range;
                if (range.Length == 6)
                {
                    newRange = new double[2];
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];
                    Range = newRange;
                }
            }

            for (int counter = 0; counter < functions.Count; counter++)
            {
                functions[counter].DeleteAddin(space);
            }
        }
    }
}

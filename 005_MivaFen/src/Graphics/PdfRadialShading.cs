/*
 * Models a radial (type 3) shading by reading and writing its entries straight in the dictionary
 * the base class exposes as BuildPage. The public constructor builds a new dictionary with an
 * exponential function over domain 0..1 and exponent 1, black and white end colors, and six zero
 * Coords. The internal constructor wraps a parsed dictionary and rebuilds the function, plus the
 * two colors when the function is exponential and a color space was parsed. The four circle
 * properties share one Coords array: indices 0 to 2 hold the start circle and 3 to 5 the end
 * circle. StartColor and EndColor also replace the shading's color space and write into the
 * function, so Function has to be set before them.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    public class PdfRadialShading : PdfShading
    {
        /// <summary>
        /// Backs Function; when it is a PdfExponentialFunction, StartColor and EndColor write their
        /// values into its C0 and C1.
        /// </summary>
        private PdfFunction function;
        /// <summary>
        /// Cached colors, not read back from the dictionary; after the internal constructor they
        /// stay null unless a color space was parsed and the function is exponential.
        /// </summary>
        private PdfColor startColor;
        private PdfColor endColor;

        public PdfRadialShading()
        {
            // ShadingType 3 is the PDF radial shading type, and the same value makes SplitBookmark
            // pick this class when parsing.
            BuildPage[PdfNames.ShadingType] = new PdfCosNumber(3);
            PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
            exponentialFunction.Domain = new double[2] { 0d, 1d };
            exponentialFunction.Exponent = 1.0;
            // Must come before StartColor and EndColor, whose setters throw unless Function is
            // exponential.
            Function = exponentialFunction;
            StartColor = new PdfRgbColor(0, 0, 0);
            // EndColor is assigned last, so its color space (RGB) is the one the shading keeps.
            EndColor = new PdfRgbColor(1, 1, 1);
            // Six zeros, in the order start x, start y, start radius, end x, end y, end radius.
            BuildPage[PdfNames.Coords] = new PdfCosArray(new double[6]);
        }

        internal PdfRadialShading(PdfCosDictionary cosObject)
            : base(cosObject)
        {
            // Only a dictionary-valued Function entry is parsed; otherwise function stays null and
            // the colors are skipped.
            PdfCosDictionary pdfCosDictionary = cosObject[PdfNames.Function] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                function = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
            }
            if (ColorSpace != null && function != null)
            {
                PdfExponentialFunction pdfExponentialFunction = function as PdfExponentialFunction;
                if (pdfExponentialFunction != null)
                {
                    // The fields are set directly rather than through the setters, so wrapping a
                    // parsed dictionary does not rewrite its ColorSpace or the function's C0 and
                    // C1.
                    startColor = ColorSpace.FreeAddin(pdfExponentialFunction.C0);
                    endColor = ColorSpace.FreeAddin(pdfExponentialFunction.C1);
                }
            }
        }

        public PdfFunction Function
        {
            get
            {
                return function;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Function can't be null.");
                }
                function = value;
                // The Function entry now holds the new function's BuildPage.
                BuildPage[PdfNames.Function] = function.BuildPage;
            }
        }

        public PdfPoint StartCircleCenter
        {
            get
            {
                PdfPoint result = null;
                // Yields null when Coords is absent or not an array; the radius getters yield 0.0
                // in that case.
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] numberArray = pdfCosArray.PublishToolbox();
                    result = new PdfPoint(numberArray[0], numberArray[1]);
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                // Only indices 0 and 1 change, so the start radius at index 2 is kept.
                pdfCosArray[0] = new PdfCosNumber(value.X);
                pdfCosArray[1] = new PdfCosNumber(value.Y);
            }
        }

        public double StartCircleRadius
        {
            get
            {
                double result = 0.0;
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] numberArray = pdfCosArray.PublishToolbox();
                    result = numberArray[2];
                }
                return result;
            }
            set
            {
                // A negative radius is clamped rather than rejected; for example, -2.5 is stored
                // as 0.
                if (value < 0.0)
                {
                    value = 0.0;
                }
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                pdfCosArray[2] = new PdfCosNumber(value);
            }
        }

        public PdfPoint EndCircleCenter
        {
            get
            {
                PdfPoint result = null;
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] numberArray = pdfCosArray.PublishToolbox();
                    result = new PdfPoint(numberArray[3], numberArray[4]);
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                // Writes indices 3 and 4, leaving the end radius at index 5 untouched.
                pdfCosArray[3] = new PdfCosNumber(value.X);
                pdfCosArray[4] = new PdfCosNumber(value.Y);
            }
        }

        public double EndCircleRadius
        {
            get
            {
                double result = 0.0;
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] numberArray = pdfCosArray.PublishToolbox();
                    result = numberArray[5];
                }
                return result;
            }
            set
            {
                if (value < 0.0)
                {
                    value = 0.0;
                }
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Coords] as PdfCosArray;
                pdfCosArray[5] = new PdfCosNumber(value);
            }
        }

        public double[] Domain
        {
            get
            {
                double[] result = null;
                // Null right after the public constructor, which sets a domain only on the
                // function and not on the shading dictionary.
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Domain] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    result = pdfCosArray.PublishToolbox();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    // A non-null domain must have exactly two numbers. Each is clamped into 0..1
                    // inside the caller's own array; for example, {-0.5, 1.5} becomes {0, 1} both
                    // there and in the stored entry.
                    if (value.Length != 2)
                    {
                        throw new ArgumentOutOfRangeException("value", "Domain shoud contain only 2 numbers.");
                    }
                    if (value[0] < 0.0)
                    {
                        value[0] = 0.0;
                    }
                    if (value[0] > 1.0)
                    {
                        value[0] = 1.0;
                    }
                    if (value[1] < 0.0)
                    {
                        value[1] = 0.0;
                    }
                    if (value[1] > 1.0)
                    {
                        value[1] = 1.0;
                    }
                    BuildPage[PdfNames.Domain] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null to the Domain entry is how a null value clears it.
                    BuildPage[PdfNames.Domain] = null;
                }
            }
        }

        public PdfColor StartColor
        {
            get
            {
                return startColor;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "StartColor can't be null.");
                }
                startColor = value;
                // Both color setters assign the shading's color space, so whichever of StartColor
                // and EndColor is set last decides it.
                ColorSpace = startColor.ColorSpace;
                PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
                if (pdfExponentialFunction == null)
                {
                    throw new ArgumentException("Start and end colors are available only for exponential functions");
                }
                // C0 receives the color's ViewTreeNode value; EndColor fills C1 the same way.
                pdfExponentialFunction.C0 = startColor.ViewTreeNode;
            }
        }

        public PdfColor EndColor
        {
            get
            {
                return endColor;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "EndColor can't be null.");
                }
                endColor = value;
                ColorSpace = endColor.ColorSpace;
                PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
                if (pdfExponentialFunction == null)
                {
                    throw new ArgumentException("Start and end colors are available only for exponential functions");
                }
                pdfExponentialFunction.C1 = endColor.ViewTreeNode;
            }
        }

        public bool ExtendStart
        {
            get
            {
                bool result = false;
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Extend] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    // An Extend array with fewer than two entries reads as false for both ends.
                    if (pdfCosArray.Length >= 2)
                    {
                        PdfCosBoolean pdfCosBoolean = pdfCosArray[0] as PdfCosBoolean;
                        if (pdfCosBoolean != null)
                        {
                            result = pdfCosBoolean.Value;
                        }
                    }
                }
                return result;
            }
            set
            {
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Extend] as PdfCosArray;
                // A missing Extend gets [false, false], and a one-entry array is padded to two, so
                // the flag not being set defaults to false.
                if (pdfCosArray == null)
                {
                    pdfCosArray = new PdfCosArray();
                    pdfCosArray.Add(new PdfCosBoolean(false));
                    pdfCosArray.Add(new PdfCosBoolean(false));
                    BuildPage[PdfNames.Extend] = pdfCosArray;
                }
                if (pdfCosArray.Length == 1)
                {
                    pdfCosArray.Add(new PdfCosBoolean(false));
                }
                if (pdfCosArray != null)
                {
                    // Index 0 is the start flag; ExtendEnd writes index 1.
                    pdfCosArray[0] = new PdfCosBoolean(value);
                }
            }
        }

        public bool ExtendEnd
        {
            get
            {
                bool result = false;
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Extend] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    if (pdfCosArray.Length >= 2)
                    {
                        PdfCosBoolean pdfCosBoolean = pdfCosArray[1] as PdfCosBoolean;
                        if (pdfCosBoolean != null)
                        {
                            result = pdfCosBoolean.Value;
                        }
                    }
                }
                return result;
            }
            set
            {
                PdfCosArray pdfCosArray = BuildPage[PdfNames.Extend] as PdfCosArray;
                if (pdfCosArray == null)
                {
                    pdfCosArray = new PdfCosArray();
                    pdfCosArray.Add(new PdfCosBoolean(false));
                    pdfCosArray.Add(new PdfCosBoolean(false));
                    BuildPage[PdfNames.Extend] = pdfCosArray;
                }
                if (pdfCosArray.Length == 1)
                {
                    pdfCosArray.Add(new PdfCosBoolean(false));
                }
                if (pdfCosArray != null)
                {
                    pdfCosArray[1] = new PdfCosBoolean(value);
                }
            }
        }

        internal override void DeleteAddin()
        {
            // Only the RGB case is handled. The function gets the current RGB color space first,
            // then ColorSpace switches to the gray instance, which also rewrites the dictionary's
            // ColorSpace entry; any other color space is left as is.
            if (ColorSpace.Type == PdfColorSpaceType.Rgb)
            {
                function.DeleteAddin(ColorSpace);
                ColorSpace = PdfGrayColorSpace.Instance;
            }
        }
    }
}

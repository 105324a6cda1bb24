/*
 * Models a radial shading between two circles by reading and writing Coords, Domain, Extend and
 * Function in the COS dictionary inherited from PdfShading. Coords holds six numbers: the start
 * center at indices 0 and 1, the start radius at 2, the end center at 3 and 4, and the end radius
 * at 5. Start and end colors are kept in fields and written into the C0 and C1 of an exponential
 * function. Because the color setters cast Function to PdfExponentialFunction, the function must
 * be assigned first. The internal constructor rebuilds the function, and the colors when possible,
 * from a parsed dictionary.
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
    public class PdfRadialShading : PdfShading
    {
        /// <summary>
        /// The shading's function. It stays null after parsing when the Function entry is not a
        /// dictionary.
        /// </summary>
        PdfFunction function;
        /// <summary>
        /// Start color; the getter returns this field rather than reading C0 back.
        /// </summary>
        PdfColor startColor;
        PdfColor endColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PdfRadialShading" /> class.
        /// </summary>
        public PdfRadialShading()
        {
            this.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber((double)PdfShadingType.Radial);

            // Default function over [0, 1] with exponent 1, so the interpolation from C0 to C1 is
            // linear in the shading parameter.
            PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
            exponentialFunction.Domain = new double[] { 0, 1 };
            exponentialFunction.Exponent = 1;

            // Must come before the colors, whose setters throw unless Function is a
            // PdfExponentialFunction.
            this.Function = exponentialFunction;
            // Each color also sets ColorSpace from itself, so EndColor, set last, fixes the final
            // ColorSpace.
            this.StartColor = new PdfRgbColor(0x00, 0x00, 0x00);
            this.EndColor = new PdfRgbColor(0x01, 0x01, 0x01);

            // Six zeros fill every Coords index the center and radius setters write to, from 0 to
            // 5.
            this.CosDictionary[PdfNames.Coords] = new PdfCosArray(new double[6]);
        }

        /// <summary>
        /// Wraps a parsed dictionary. Colors are recovered only with a ColorSpace and an
        /// exponential function; otherwise StartColor and EndColor return null.
        /// </summary>
        internal PdfRadialShading(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            var functionDictionary = cosDictionary[PdfNames.Function] as PdfCosDictionary;

            if (functionDictionary != null)
                this.function = PdfFunction.CreateFromCosFunction(functionDictionary);

            if (this.ColorSpace != null)
            {
                if (this.function != null)
                {
                    PdfExponentialFunction expFunction = this.function as PdfExponentialFunction;

                    if (expFunction != null)
                    {
                        // Colors are rebuilt from C0 and C1 through the color space's
                        // RebuildAssembly.
                        this.startColor = this.ColorSpace.RebuildAssembly(expFunction.C0);
                        this.endColor = this.ColorSpace.RebuildAssembly(expFunction.C1);
                    }
                }
            }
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
                // Null is rejected, so once a function is set, Function stays non-null.
                if (value == null)
                    throw new ArgumentNullException("Function", "Function cannot be null.");

                this.function = value;

                // The Function entry is set to the function's own dictionary.
                this.CosDictionary[PdfNames.Function] = this.function.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the start circle center point of shading.
        /// </summary>
        public PdfPoint StartCircleCenter
        {
            get
            {
                PdfPoint result = null;

                // Null when Coords is missing or not an array; otherwise reads indices 0 and 1 of
                // the values from DisableDeployment.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    double[] coordsValues = coords.DisableDeployment();

                    result = new PdfPoint(coordsValues[0], coordsValues[1]);
                }

                return result;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("StartCircleCenter cannot be null.");

                // Assumes Coords exists, as the public constructor makes it. Only indices 0 and 1
                // change.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[0] = new PdfCosNumber(value.X);
                coords[1] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the start circle radius of shading.
        /// </summary>
        public double StartCircleRadius
        {
            get
            {
                double result = 0;

                // Returns 0 when Coords is missing; otherwise index 2.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    double[] coordsValues = coords.DisableDeployment();

                    result = coordsValues[2];
                }

                return result;
            }
            set
            {
                // Negative radii are clamped, so -3 is stored as 0. There is no upper bound.
                if (value < 0)
                    value = 0;

                // Only index 2 is replaced; the Coords array must exist.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[2] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the end circle center point of shading.
        /// </summary>
        public PdfPoint EndCircleCenter
        {
            get
            {
                PdfPoint result = null;

                // Null when Coords is missing; otherwise reads indices 3 and 4.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    double[] coordsValues = coords.DisableDeployment();

                    result = new PdfPoint(coordsValues[3], coordsValues[4]);
                }

                return result;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("EndCircleCenter cannot be null.");

                // Writes indices 3 and 4, keeping the start circle and both radii.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[3] = new PdfCosNumber(value.X);
                coords[4] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the end circle radius of shading.
        /// </summary>
        public double EndCircleRadius
        {
            get
            {
                double result = 0;

                // Returns 0 when Coords is missing; otherwise index 5.
                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    double[] coordsValues = coords.DisableDeployment();

                    result = coordsValues[5];
                }

                return result;
            }
            set
            {
                // Negative values become 0 before index 5 is written, as with StartCircleRadius.
                if (value < 0)
                    value = 0;

                PdfCosArray coords = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[5] = new PdfCosNumber(value);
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
                    // Two values, each clamped into [0, 1] inside the caller's array: {-0.5, 2}
                    // becomes {0, 1}. Their order is not checked.
                    if (value.Length != 2)
                        throw new ArgumentOutOfRangeException("Domain", "Domain array must have 2 elements.");

                    if (value[0] < 0)
                        value[0] = 0;

                    if (value[0] > 1)
                        value[0] = 1;

                    if (value[1] < 0)
                        value[1] = 0;

                    if (value[1] > 1)
                        value[1] = 1;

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
        /// Gets or sets the start color of shading.
        /// </summary>
        public PdfColor StartColor
        {
            get
            {
                return this.startColor;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("StartColor", "StartColor cannot be null.");

                // The field and ColorSpace change before the function check, so they stay changed
                // if it throws.
                this.startColor = value;

                this.ColorSpace = this.startColor.ColorSpace;

                PdfExponentialFunction expFunction = this.Function as PdfExponentialFunction;

                if (expFunction == null)
                    throw new ArgumentException("StartColor can be set only when the shading function is a PdfExponentialFunction object.");

                // StartColor and C0 are updated together here.
                expFunction.C0 = this.startColor.RebuildAssembly;
            }
        }

        /// <summary>
        /// Gets or sets the end color of shading.
        /// </summary>
        public PdfColor EndColor
        {
            get
            {
                return this.endColor;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("EndColor", "EndColor cannot be null.");

                // As with StartColor, the field and ColorSpace are updated before the function
                // check.
                this.endColor = value;

                this.ColorSpace = this.endColor.ColorSpace;

                PdfExponentialFunction expFunction = this.Function as PdfExponentialFunction;

                if (expFunction == null)
                    throw new ArgumentException("EndColor can be set only when the shading function is a PdfExponentialFunction object.");

                // EndColor and C1 are updated together here.
                expFunction.C1 = this.endColor.RebuildAssembly;
            }
        }

        /// <summary>
        /// Gets or sets a bool value indicating if start color must be extended beyound start circle.
        /// </summary>
        public bool ExtendStart
        {
            get
            {
                bool result = false;

                // False unless Extend has at least two items and index 0 is a PdfCosBoolean;
                // [true] alone reads as false.
                PdfCosArray extend = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend != null && extend.Length >= 2)
                {
                    PdfCosBoolean boolVal = extend[0] as PdfCosBoolean;

                    if (boolVal != null)
                        result = boolVal.Value;
                }

                return result;
            }
            set
            {
                // A missing Extend array is created as [false false], and a single item is padded
                // to two. Then index 0 is set, so the end flag is kept.
                PdfCosArray extend = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend == null)
                {
                    extend = new PdfCosArray();
                    extend.Add(new PdfCosBoolean(false));
                    extend.Add(new PdfCosBoolean(false));

                    this.CosDictionary[PdfNames.Extend] = extend;
                }

                if (extend.Length == 1)
                    extend.Add(new PdfCosBoolean(false));

                if (extend != null)
                    extend[0] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a bool value indicating if end color must be extended beyound end circle.
        /// </summary>
        public bool ExtendEnd
        {
            get
            {
                bool result = false;

                // Same two-item rule, reading index 1.
                PdfCosArray extend = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend != null)
                {
                    if (extend.Length >= 2)
                    {
                        PdfCosBoolean boolVal = extend[1] as PdfCosBoolean;

                        if (boolVal != null)
                            result = boolVal.Value;
                    }
                }

                return result;
            }
            set
            {
                // Same repair, then index 1 is set. For example, [true] with ExtendEnd = false
                // becomes [true false].
                PdfCosArray extend = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend == null)
                {
                    extend = new PdfCosArray();
                    extend.Add(new PdfCosBoolean(false));
                    extend.Add(new PdfCosBoolean(false));

                    this.CosDictionary[PdfNames.Extend] = extend;
                }

                if (extend.Length == 1)
                    extend.Add(new PdfCosBoolean(false));

                if (extend != null)
                    extend[1] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Only for RGB: the function is rebuilt with the RGB space before ColorSpace switches to
        /// the shared gray instance, so this order must stay. Other color space types leave the
        /// shading as it is.
        /// </summary>
        internal override void RebuildActivity()
        {
            if (this.ColorSpace.Type == PdfColorSpaceType.Rgb)
            {
                this.function.RebuildActivity(this.ColorSpace);

                this.ColorSpace = PdfGrayColorSpace.Instance;
            }
        }
    }
}

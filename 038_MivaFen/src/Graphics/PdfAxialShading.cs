/*
 * Builds and edits a PDF axial (type 2) shading by reading and writing entries of the shading
 * dictionary inherited from PdfShading, while also keeping the function and the two colors in
 * fields. The public constructor fills in a full default: a linear exponential function,
 * black-to-white colors and a zeroed Coords array. The internal constructor wraps an existing
 * dictionary and recovers the function and colors from it. The color setters need the function to
 * be a PdfExponentialFunction, because they push the color components into its C0 and C1.
 * ColorSpace is shared state that every color setter overwrites and ChangeNode may replace.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Color;
using MivaFen.Core.Cos;
using MivaFen.Core.Resources;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents axial shading.
    /// </summary>
    public class PdfAxialShading : PdfShading
    {
        /// <summary>
        /// Mirrors the Function entry of the dictionary, and the color setters write into it; it
        /// stays null when a loaded dictionary has no dictionary-typed Function entry.
        /// </summary>
        private PdfFunction m_function;
        /// <summary>
        /// Kept alongside the function's C0 so the getter can return the PdfColor object rather
        /// than raw components; null for loaded shadings whose colors could not be recovered.
        /// </summary>
        private PdfColor m_startColor;
        private PdfColor m_endColor;

        /// <summary>
        /// Initializes new instance of PdfAxialShading class.
        /// </summary>
        public PdfAxialShading()
        {
            // Type 2 marks the dictionary as an axial shading; the Coords, Function and Extend
            // entries used below follow that layout.
            m_shadingCosDictionary[PdfNames.ShadingType] = new PdfCosNumber(2);

            // The function must be assigned before StartColor and EndColor, because their setters
            // throw unless Function is already a PdfExponentialFunction. An exponent of 1 over the
            // domain 0 to 1 blends linearly from C0 to C1.
            this.Function = new PdfExponentialFunction() { Domain = new double[] { 0d, 1d }, Exponent = 1d };

            // Each color setter also sets ColorSpace and writes its components into the function,
            // so these two lines give a complete black-to-white gradient in the color space of
            // PdfRgbColor.
            this.StartColor = new PdfRgbColor(0, 0, 0);
            this.EndColor = new PdfRgbColor(1, 1, 1);

            // Coords holds x0, y0, x1, y1. StartPoint and EndPoint index straight into this array,
            // so it must exist with four entries before their setters run.
            m_shadingCosDictionary[PdfNames.Coords] = new PdfCosArray(new double[] { 0d, 0d, 0d, 0d });
        }

        /// <summary>
        /// Wraps a dictionary from an existing document. Fields are filled only from what can be
        /// read, so Function, StartColor and EndColor may come back null.
        /// </summary>
        internal PdfAxialShading(PdfCosDictionary targetCosDictionary)
            : base(targetCosDictionary)
        {
            var cosfunction = this.m_shadingCosDictionary[PdfNames.Function] as PdfCosDictionary;

            if (cosfunction != null)
            {
                this.m_function = PdfFunction.CreateFromCosFunction(cosfunction);
            }

            // Colors are recovered only when both a color space and an exponential function exist;
            // otherwise m_startColor and m_endColor stay null.
            if (this.ColorSpace != null && this.m_function != null)
            {
                var function = this.m_function as PdfExponentialFunction;
                if (function != null)
                {
                    this.m_startColor = this.ColorSpace.EnableMemory(function.C0);
                    this.m_endColor = this.ColorSpace.EnableMemory(function.C1);
                }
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
            // Replacing the function does not copy the current colors into it; set StartColor and
            // EndColor again afterwards if the new function should carry them.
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
        /// Gets or sets start point.
        /// </summary>
        public PdfPoint StartPoint
        {
            // Returns null when Coords is missing; for example, Coords [10 20 300 20] gives a
            // StartPoint of (10, 20).
            get
            {
                PdfPoint returnValue = null;

                var coords = this.m_shadingCosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    var v = coords.ToArray();
                    returnValue = new PdfPoint(v[0], v[1]);
                }

                return returnValue;
            }
            // Replaces only the first two Coords entries, leaving the end point as it is.
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                var coords = this.m_shadingCosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[0] = new PdfCosNumber(value.X);
                coords[1] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets end point.
        /// </summary>
        public PdfPoint EndPoint
        {
            // Reads entries 2 and 3, so Coords [10 20 300 20] gives an EndPoint of (300, 20).
            get
            {
                PdfPoint returnValue = null;

                var coords = this.m_shadingCosDictionary[PdfNames.Coords] as PdfCosArray;

                if (coords != null)
                {
                    var v = coords.ToArray();
                    returnValue = new PdfPoint(v[2], v[3]);
                }

                return returnValue;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                var coords = this.m_shadingCosDictionary[PdfNames.Coords] as PdfCosArray;

                coords[2] = new PdfCosNumber(value.X);
                coords[3] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets PDF function domain.
        /// </summary>
        public double[] Domain
        {
            // Returns a new array built from the Domain entry, or null when the entry is absent.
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
            // Each bound is clamped into 0 to 1 in the caller's own array before it is stored; for
            // example, {-0.5, 2} is stored as {0, 1}. The order of the bounds is not checked, and
            // null assigns null to the Domain entry.
            set
            {
                if (value != null)
                {
                    if (value.Length != 2)
                    {
                        throw new System.ArgumentOutOfRangeException("value", "Domain must be array of 2 values.");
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
        /// Gets or sets start color.
        /// </summary>
        public PdfColor StartColor
        {
            get
            {
                return this.m_startColor;
            }
            // ColorSpace follows whichever color was set last, so the start and end colors are
            // expected to share one color space. The color and ColorSpace are assigned before the
            // function check, so they keep the new values even when the ArgumentException is
            // thrown.
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value", "Start color cannot be null.");
                }

                this.m_startColor = value;

                this.ColorSpace = this.m_startColor.ColorSpace;

                var function = this.Function as PdfExponentialFunction;

                if (function == null)
                {
                    throw new System.ArgumentException("Only exponential function is supported.");
                }

                // C0 is the function output at the start of the domain, so the gradient begins
                // with these components.
                function.C0 = m_startColor.ProcessMenu;
            }
        }

        /// <summary>
        /// Gets or sets end color.
        /// </summary>
        public PdfColor EndColor
        {
            get
            {
                return this.m_endColor;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value", "End color cannot be null.");
                }

                this.m_endColor = value;

                this.ColorSpace = this.m_endColor.ColorSpace;

                var function = this.Function as PdfExponentialFunction;

                if (function == null)
                {
                    throw new System.ArgumentException("Only exponential function is supported.");
                }

                // C1 is the function output at the end of the domain, where the gradient finishes.
                function.C1 = m_endColor.ProcessMenu;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to extend shading before the start point of the axis.
        /// </summary>
        public bool ExtendStart
        {
            // Returns false unless Extend is an array with at least two entries whose first entry
            // is a PdfCosBoolean.
            get
            {
                bool returnValue = false;

                var extend = this.m_shadingCosDictionary.CloneEmulator("Extend", null) as PdfCosArray;

                if (extend != null)
                {
                    if (extend.Length >= 2)
                    {
                        var b0 = extend[0] as PdfCosBoolean;

                        if (b0 != null)
                        {
                            returnValue = b0.Value;
                        }
                    }
                }

                return returnValue;
            }
            // Creates a two-entry [false false] array when Extend is missing, and pads a one-entry
            // array to two entries, so the other flag keeps a defined value.
            set
            {
                var extend = this.m_shadingCosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend == null)
                {
                    extend = new PdfCosArray();
                    extend.Add(new PdfCosBoolean(false));
                    extend.Add(new PdfCosBoolean(false));

                    this.m_shadingCosDictionary[PdfNames.Extend] = extend;
                }

                if (extend.Length == 1)
                {
                    extend.Add(new PdfCosBoolean(false));
                }

                if (extend != null)
                {
                    extend[0] = new PdfCosBoolean(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to extend shading beyond the end point of the axis.
        /// </summary>
        public bool ExtendEnd
        {
            // Same rules as ExtendStart, read from the second entry.
            get
            {
                bool returnValue = false;

                var extend = this.m_shadingCosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend != null)
                {
                    if (extend.Length >= 2)
                    {
                        var b1 = extend[1] as PdfCosBoolean;

                        if (b1 != null)
                        {
                            returnValue = b1.Value;
                        }
                    }
                }

                return returnValue;
            }
            // Same creation and padding as ExtendStart; only the second entry is changed, so
            // ExtendStart keeps its value.
            set
            {
                var extend = this.m_shadingCosDictionary[PdfNames.Extend] as PdfCosArray;

                if (extend == null)
                {
                    extend = new PdfCosArray();
                    extend.Add(new PdfCosBoolean(false));
                    extend.Add(new PdfCosBoolean(false));

                    this.m_shadingCosDictionary[PdfNames.Extend] = extend;
                }

                if (extend.Length == 1)
                {
                    extend.Add(new PdfCosBoolean(false));
                }

                if (extend != null)
                {
                    extend[1] = new PdfCosBoolean(value);
                }
            }
        }

        /// <summary>
        /// Acts only on RGB shadings and assumes ColorSpace and the function are both set. The
        /// function receives the RGB space before ColorSpace is switched to the shared gray
        /// instance, so the two steps must stay in this order. m_startColor and m_endColor are left
        /// unchanged.
        /// </summary>
        internal override void ChangeNode()
        {
            if (this.ColorSpace.Type == PdfColorSpaceType.Rgb)
            {
                this.m_function.ChangeNode(this.ColorSpace);
                this.ColorSpace = PdfGrayColorSpace.Instance;
            }
        }
    }
}

/*
 * Builds and reads the dictionary of a PDF axial (type 2) shading, where colors blend along the
 * line between two points. Points, domain and extend flags are kept only as entries of
 * ShadingDictionary. The function and the two colors are kept in fields, and each color is also
 * written into the exponential function's C0 or C1. The parameterless constructor must assign
 * Function before StartColor and EndColor, because those setters throw unless the function is an
 * exponential function. The internal constructor rebuilds the colors from a loaded function's C0
 * and C1 when a color space is known.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics;

///<summary> 
/// Represents axial shading type.
/// </summary>
public class PdfAxialShading : PdfShading {

    //
    // fields
    //

    private PdfFunction function;
    private PdfColor startColor;
    private PdfColor endColor;

    //
    // constructors
    //

    public PdfAxialShading() {
        // ShadingType 2 marks the dictionary as an axial shading in PDF.
        this.ShadingDictionary[PdfNames.ShadingType] = new PdfCosNumber(2);

        // An exponent of 1 over the domain 0..1 gives a linear blend from C0 to C1, so the
        // midpoint of the axis gets the average of the two colors.
        var exponentialFunction = new PdfExponentialFunction();
        exponentialFunction.Domain = new[] { 0d, 1d };
        exponentialFunction.Exponent = 1;
        this.Function = exponentialFunction;

        // Each color setter also sets ColorSpace from its color, so EndColor, assigned last,
        // decides the final ColorSpace.
        this.StartColor = new PdfRgbColor(0, 0, 0);
        this.EndColor = new PdfRgbColor(1, 1, 1);

        // Coords holds x0 y0 x1 y1; four zeros are stored up front so the StartPoint and EndPoint
        // setters can overwrite indices in an existing array.
        this.ShadingDictionary[PdfNames.Coords] = new PdfCosArray(new[] { 0d, 0d, 0d, 0d });
    }

    /// <summary>
    /// Assigns the fields directly rather than through the setters, so the loaded dictionary is not
    /// rewritten; if the color space is unknown or the function is not exponential, both colors
    /// stay null.
    /// </summary>
    internal PdfAxialShading(PdfCosDictionary shadingDictionary)
        : base(shadingDictionary) {

        // The function is picked up only when the Function entry is a dictionary; any other form
        // leaves the function null.
        PdfCosDictionary functionDictiobnary = shadingDictionary[PdfNames.Function] as PdfCosDictionary;
        if (functionDictiobnary != null) {
            this.function = PdfFunction.CreateFromCosFunction(functionDictiobnary);
        }

        if (this.ColorSpace != null && this.function != null) {
            var exponentialFunction = this.function as PdfExponentialFunction;
            if (exponentialFunction != null) {
                // The color space turns the raw C0 and C1 component arrays back into color
                // objects.
                this.startColor = this.ColorSpace.CreateColor(exponentialFunction.C0);
                this.endColor = this.ColorSpace.CreateColor(exponentialFunction.C1);
            }
        }
    }

    //
    // properties
    //

    ///<summary>
    /// Gets or sets shading function.
    ///</summary>
    public PdfFunction Function {
        get { return this.function; }

        // Rejects null, then points the Function entry at the new function's dictionary so the
        // written shading uses it.
        set {
            if (value == null) {
                throw new ArgumentNullException("value", "Function cannot be null.");
            }
            this.function = value;
            this.ShadingDictionary[PdfNames.Function] = this.function.Dictionary;
        }
    }

    ///<summary>
    /// Gets or sets start point of axis.
    ///</summary>
    public PdfPoint StartPoint {
        // Returns null when Coords is absent; for Coords [10 20 110 20] the start point is (10,
        // 20).
        get {
            PdfPoint point = null;
            var coordsArray = this.ShadingDictionary[PdfNames.Coords] as PdfCosArray;
            if (coordsArray != null) {
                var array = coordsArray.ToDoubleArray();
                point = new PdfPoint(array[0], array[1]);
            }
            return point;
        }

        set {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            // Writes into the existing Coords array, so the end point at indices 2 and 3 is left
            // as it was.
            var coordsArray = this.ShadingDictionary[PdfNames.Coords] as PdfCosArray;
            coordsArray[0] = new PdfCosNumber(value.X);
            coordsArray[1] = new PdfCosNumber(value.Y);
        }
    }

    ///<summary>
    /// Gets or sets end point of axis.
    ///</summary>
    public PdfPoint EndPoint {
        // Reads indices 2 and 3; for Coords [10 20 110 20] the end point is (110, 20).
        get {
            PdfPoint point = null;
            var coordsArray = this.ShadingDictionary[PdfNames.Coords] as PdfCosArray;
            if (coordsArray != null) {
                var array = coordsArray.ToDoubleArray();
                point = new PdfPoint(array[2], array[3]);
            }
            return point;
        }

        set {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            var coordsArray = this.ShadingDictionary[PdfNames.Coords] as PdfCosArray;
            coordsArray[2] = new PdfCosNumber(value.X);
            coordsArray[3] = new PdfCosNumber(value.Y);
        }
    }

    ///<summary>
    /// Gets or sets the input value domain. 
    ///</summary>
    public double[] Domain {
        // Returns null when the shading has no Domain entry; this is the shading's own Domain,
        // separate from the function's Domain set in the constructor.
        get {
            double[] domain = null;
            var domainArray = this.ShadingDictionary[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null) {
                domain = domainArray.ToDoubleArray();
            }
            return domain;
        }

        // Requires exactly two values and clamps each into [0, 1] inside the caller's own array,
        // so {-0.5, 2} is stored as {0, 1} and the caller's array now holds {0, 1}. Null assigns
        // null to the Domain entry.
        set {
            if (value != null) {
                if (value.Length != 2) {
                    throw new ArgumentOutOfRangeException("value", "Domain must contain 2 values.");
                }

                if (value[0] < 0) { value[0] = 0; }
                if (value[0] > 1) { value[0] = 1; }

                if (value[1] < 0) { value[1] = 0; }
                if (value[1] > 1) { value[1] = 1; }

                this.ShadingDictionary[PdfNames.Domain] = new PdfCosArray(value);
            }
            else {
                this.ShadingDictionary[PdfNames.Domain] = null;
            }
        }
    }

    ///<summary>
    /// Gets or sets start color. 
    ///</summary>
    public PdfColor StartColor {
        get { return this.startColor; }

        // Stores the color and switches ColorSpace before checking the function, so if the
        // function is not exponential the exception leaves both of those already changed.
        set {
            if (value == null) {
                throw new ArgumentNullException("value", "StartColor cannot be null.");
            }
            this.startColor = value;
            this.ColorSpace = this.startColor.ColorSpace;
            var exponentialFunction = this.Function as PdfExponentialFunction;
            if (exponentialFunction == null) {
                throw new ArgumentException("Function is not initialized.");
            }

            exponentialFunction.C0 = this.startColor.Components;
        }
    }

    ///<summary>
    /// Gets or sets end color.
    ///</summary>
    public PdfColor EndColor {
        get { return this.endColor; }

        // Works like StartColor but writes C1; the shading keeps only one ColorSpace, so it
        // follows whichever color was set last.
        set {
            if (value == null) {
                throw new ArgumentNullException("value", "StartColor cannot be null.");
            }
            this.endColor = value;
            this.ColorSpace = this.endColor.ColorSpace;
            var exponentialFunction = this.Function as PdfExponentialFunction;
            if (exponentialFunction == null) {
                throw new ArgumentException("Function is not initialized.");
            }

            exponentialFunction.C1 = this.endColor.Components;
        }
    }

    ///<summary>
    /// Gets or sets value  indicating whether to extend start point of shading.
    ///</summary>
    public bool ExtendStart {
        // Yields true only when Extend has at least two entries and its first entry is a boolean
        // true; a missing or shorter array gives false.
        get {
            bool extend = false;
            var extendArray = this.ShadingDictionary.GetArray(PdfNames.Extend, null);
            if (extendArray != null && extendArray.Length >= 2) {
                var extendValue = extendArray[0] as PdfCosBoolean;
                if (extendValue != null) {
                    extend = extendValue.Value;
                }

            }
            return extend;

        }

        // Creates [false false] when Extend is missing and pads a one-entry array to two, then
        // writes index 0 and keeps the end flag; with no Extend entry, setting true gives [true
        // false].
        set {
            var extendArray = this.ShadingDictionary[PdfNames.Extend] as PdfCosArray;
            if (extendArray == null) {
                extendArray = new PdfCosArray();
                extendArray.Add(new PdfCosBoolean(false));
                extendArray.Add(new PdfCosBoolean(false));
                this.ShadingDictionary[PdfNames.Extend] = extendArray;
            }

            if (extendArray.Length == 1) {
                extendArray.Add(new PdfCosBoolean(false));
            }

            if (extendArray != null) {
                extendArray[0] = new PdfCosBoolean(value);
            }
        }
    }

    ///<summary>
    /// Gets or sets value  indicating whether to extend end point of shading.
    ///</summary>
    public bool ExtendEnd {
        // Reads index 1 of Extend, with the same rule that fewer than two entries or a non-boolean
        // give false.
        get {
            bool extend = false;
            var extendArray = this.ShadingDictionary[PdfNames.Extend] as PdfCosArray;
            if (extendArray != null && extendArray.Length >= 2) {
                var extendValue = extendArray[1] as PdfCosBoolean;
                if (extendValue != null) {
                    extend = extendValue.Value;
                }
            }
            return extend;
        }

        // Uses the same creation and padding as ExtendStart, then writes index 1; starting from
        // [true false], setting true gives [true true].
        set {
            var extendArray = this.ShadingDictionary[PdfNames.Extend] as PdfCosArray;
            if (extendArray == null) {
                extendArray = new PdfCosArray();
                extendArray.Add(new PdfCosBoolean(false));
                extendArray.Add(new PdfCosBoolean(false));
                this.ShadingDictionary[PdfNames.Extend] = extendArray;
            }

            if (extendArray.Length == 1) {
                extendArray.Add(new PdfCosBoolean(false));
            }

            if (extendArray != null) {
                extendArray[1] = new PdfCosBoolean(value);
            }
        }
    }

    //
    // methods
    //

    internal override void DeleteAddin() {
        // Acts only when the color space is RGB and a function exists: the function receives the
        // current color space, and the shading then switches to the gray color space instance.
        if (this.ColorSpace.Type == PdfColorSpaceType.Rgb && this.function != null) {
            this.function.DeleteAddin(this.ColorSpace);
            this.ColorSpace = PdfGrayColorSpace.Instance;
        }
    }
}

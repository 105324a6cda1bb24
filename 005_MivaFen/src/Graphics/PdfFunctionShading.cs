/*
 * Builds or loads a PDF function-based (type 1) shading, where a function of two inputs gives the
 * color at each point. Function, Domain and Matrix read and write entries of ShadingDictionary,
 * and the function object is also cached in a field. Unlike the axial shading, no default function
 * or colors are created, so the parameterless constructor sets only the shading type.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics;

///<summary> 
/// Represents function based shading type.
/// </summary>
public class PdfFunctionShading : PdfShading {

    //
    // fields
    //

    private PdfFunction function;

    //
    // constructors
    //

    public PdfFunctionShading() {
        // ShadingType 1 marks the dictionary as a function-based shading in PDF.
        this.ShadingDictionary[PdfNames.ShadingType] = new PdfCosNumber(1);
    }

    /// <summary>
    /// Keeps the function only when the Function entry is a dictionary; otherwise Function returns
    /// null.
    /// </summary>
    internal PdfFunctionShading(PdfCosDictionary shadingDictionary)
        : base(shadingDictionary) {

        PdfCosDictionary functionDictiobnary = shadingDictionary[PdfNames.Function] as PdfCosDictionary;
        if (functionDictiobnary != null) {
            this.function = PdfFunction.CreateFromCosFunction(functionDictiobnary);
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

        set {
            if (value == null) {
                throw new ArgumentNullException("value", "Function cannot be null.");
            }
            // Rejects null, then replaces the Function entry with the new function's dictionary.
            this.function = value;
            this.ShadingDictionary[PdfNames.Function] = this.function.Dictionary;
        }
    }

    ///<summary>
    /// Gets or sets the input values domain. 
    ///</summary>
    public double[] Domain {
        // Returns null when the shading has no Domain entry.
        get {
            double[] domain = null;
            var domainArray = this.ShadingDictionary[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null) {
                domain = domainArray.ToDoubleArray();
            }
            return domain;
        }
        
        // Requires four values, read in PDF as xmin xmax ymin ymax. Each is clamped into [0, 1]
        // inside the caller's array, so {0, 2, -1, 0.5} is stored as {0, 1, 0, 0.5}. Null assigns
        // null to the entry.
        set {
            if (value != null) {
                if (value.Length != 4) {
                    throw new ArgumentOutOfRangeException("value", "Domain must contain 4 values.");
                }

                if (value[0] < 0) { value[0] = 0; }
                if (value[0] > 1) { value[0] = 1; }

                if (value[1] < 0) { value[1] = 0; }
                if (value[1] > 1) { value[1] = 1; }

                if (value[2] < 0) { value[2] = 0; }
                if (value[2] > 1) { value[2] = 1; }

                if (value[3] < 0) { value[3] = 0; }
                if (value[3] > 1) { value[3] = 1; }

                this.ShadingDictionary[PdfNames.Domain] = new PdfCosArray(value);
            }
            else {
                this.ShadingDictionary[PdfNames.Domain] = null;
            }
        }
    }

    /// <summary>
    /// Six numbers a b c d e f that map the domain into the shading's target space; only their
    /// count is checked. The getter returns null when the entry is absent.
    /// </summary>
    public double[] Matrix {
        get {
            double[] matrix = null;
            var matrixArray = this.ShadingDictionary[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null) {
                matrix = matrixArray.ToDoubleArray();
            }
            return matrix;
        }
        
        set {
            if (value != null) {
                if (value.Length != 6) {
                    throw new ArgumentOutOfRangeException("value", "Matrix must contain 6 values.");
                }

                this.ShadingDictionary[PdfNames.Matrix] = new PdfCosArray(value);
            }
            else {
                this.ShadingDictionary[PdfNames.Matrix] = null;
            }
        }
    }
}

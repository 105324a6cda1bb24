/*
 * Builds a PDF tiling pattern on top of a form XObject. The constructor turns the form's stream
 * dictionary into a pattern dictionary with PatternType 1 and TilingType 1. It starts the
 * horizontal and vertical steps at the cell size. Drawing goes through the container's Graphics,
 * and XStep, YStep and Matrix read and write that same dictionary. Subclasses add the PaintType
 * entry.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;

namespace MivaFen.Graphics;

///<summary> 
/// Represents base class for tiling pattern types.
/// </summary>
public abstract class PdfTilingPattern : PdfPattern {

    //
    // fields
    //

    protected PdfFormXObject patternContainer;

    //
    // constructors
    //

    public PdfTilingPattern(double width, double height) {
        this.patternContainer = new PdfFormXObject(width, height);
        this.patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
        // Subtype is assigned null so that Type Pattern and PatternType describe the stream.
        this.patternContainer.ContentStreamContainer[PdfNames.Subtype] = null;
        this.patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1);

        this.patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1);
        // Steps equal to the cell size make tiles touch with no gap or overlap; a 20 by 10 cell
        // gives XStep 20 and YStep 10.
        this.patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width);
        this.patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height);
    }


    //
    // properties
    //

    internal override PdfCosDictionaryContainer DisconnectForm {
        get { return this.patternContainer.ContentStreamContainer; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfFormXObject PatternContainer {
        get { return this.patternContainer; }
        // Replacing the container makes Graphics, Width, Height, the steps and Matrix all read
        // from the new form.
        set { this.patternContainer = value; }
    }

    /// <summary>
    /// Gets graphics to draw on pattern.
    /// </summary>
    public PdfGraphics Graphics {
        get { return this.patternContainer.Graphics; }
    }

    public double Width {
        get { return this.patternContainer.Width; }
    }

    public double Height {
        get { return this.patternContainer.Height; }
    }

    public double XStep {
        // Yields 0 when the XStep entry is missing; YStep below follows the same rule.
        get { return this.patternContainer.ContentStreamContainer.GetNumber(PdfNames.XStep, 0); }
        set { this.patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value); }
    }

    public double YStep {
        get { return this.patternContainer.ContentStreamContainer.GetNumber(PdfNames.YStep, 0); }
        set { this.patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value); }
    }

    public PdfMatrix Matrix {
        // Returns null when the pattern has no Matrix entry, otherwise builds a matrix from the
        // stored numbers.
        get {
            PdfMatrix matrix = null;
            PdfCosArray matrixArray = this.patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null) {
                matrix = new PdfMatrix(matrixArray.ToDoubleArray());
            }
            return matrix;
        }

        set {
            PdfCosArray matrixArray = null;

            if (value != null) {
                // The order M11 M12 M21 M22 TX TY matches the PDF matrix array a b c d e f; a null
                // value assigns null to the Matrix entry.
                matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
            this.patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
        }
    }
}

/*
 * Names the operators a PDF content stream can hold: path construction and painting, clipping,
 * graphics state, colour, text objects and positioning, inline images, XObjects, marked content
 * and compatibility sections. The values are widely spread and follow no sequence, so code must
 * not loop over a range or treat them as ordinals. Paired names such as FillNonZero and
 * FillNonZero2, or ShowText to ShowText4, are separate members, each with its own value.
 */
namespace MivaFen.Graphics.Operators {
    public enum PdfContentStreamOperatorType
    {
        CloseFillNonZeroStroke = 98,
        FillNonZeroStroke = 66,
        CloseFillEvenOddStroke = 25130,
        FillEvenOddStroke = 16938,
        BeginMarkedContentPropertyList = 4342851,
        BeginImage = 16969,
        BeginMarkedContent = 4345155,
        BeginText = 16980,
        BeginCompatibilitySection = 16984,
        /// <summary>
        /// CCurveTo, VCurveTo and YCurveTo are the three cubic Bézier forms: one gives both control
        /// points, and in the other two one control point coincides with an end point of the
        /// segment.
        /// </summary>
        CCurveTo = 99,
        ConcatenateMatrix = 25453,
        SetFillColorSpace = 25459,
        SetStrokeColorSpace = 17235,
        SetLineDashPattern = 100,
        SetType3GlyphWidth = 25648,
        SetType3GlyphWidthAndBoundingBox = 25649,
        DisplayXObject = 17519,
        DefineMarkedContentPropertyList = 17488,
        EndImage = 17737,
        EndMarkedContent = 4541763,
        EndText = 17748,
        EndCompatibilitySection = 17752,
        FillNonZero = 102,
        FillNonZero2 = 70,
        FillOddEven = 26154,
        SetGrayFill = 103,
        SetGrayStroke = 71,
        SetGraphicsState = 26483,
        CloseSubpath = 104,
        SetFlatnessTolerance = 105,
        BeginImageData = 18756,
        SetLineJoin = 106,
        SetLineCap = 74,
        SetCmykFill = 107,
        SetCmykStroke = 75,
        LineTo = 108,
        MoveTo = 109,
        SetMiterLimit = 77,
        DefineMarkedContent = 19792,
        EndPath = 110,
        /// <summary>
        /// SaveGraphicsState pushes the graphics state and RestoreGraphicsState pops it, so the two
        /// must balance within a stream.
        /// </summary>
        SaveGraphicsState = 113,
        SaveGraphicsState2 = 29041,
        RestoreGraphicsState = 81,
        Rectangle = 29285,
        SetRgbFill = 29287,
        SetRgbStroke = 21063,
        SetRenderingIntent = 29289,
        CloseStroke = 115,
        Stroke = 83,
        SetFillColor = 29539,
        SetStrokeColor = 21315,
        SetFillColorN = 7562094,
        SetStrokeColorN = 5456718,
        SetShading = 29544,
        MoveStartNextTextLine = 21546,
        SetCharacterSpacing = 21603,
        MoveTextPosition = 21604,
        MoveTextPositionSetLeading = 21572,
        SetTextFontAndSize = 21606,
        ShowText = 21610,
        ShowText2 = 21578,
        SetTextLeading = 21580,
        SetTextMatrix = 21613,
        SetTextRendering = 21618,
        SetTextRise = 21619,
        SetWordSpacing = 21623,
        SetTextHorizontalScaling = 21626,
        VCurveTo = 118,
        SetLineWidth = 119,
        SetClipNonZero = 87,
        SetClipEvenOdd = 22314,
        YCurveTo = 121,
        ShowText3 = 39,
        ShowText4 = 34,
    }
}

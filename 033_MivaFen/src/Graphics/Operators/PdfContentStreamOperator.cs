/*
 * Serves as the base of the content stream operators: each instance carries a type, and a static
 * table built once maps each type to the operator text written in a content stream. Subclasses
 * write their operands in an override of GenerateClient and then call this base version, which
 * appends only that text, so operands come before the operator. Two static helpers pack an
 * operator's characters or bytes into an integer and cast it to the type enum, and a third returns
 * the table text for a type.
 */
namespace MivaFen.Graphics.Operators;

using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

/// <summary>
/// Represents a content stream operator base. 
/// </summary>
public class PdfContentStreamOperator
{
    /// <summary>
    /// The owning container, assignable only within the assembly through Context.
    /// </summary>
    private PdfContentStreamContainer context;
    /// <summary>
    /// Selects the table entry used by OpCode and GenerateClient; the public Type setter can change
    /// it after construction.
    /// </summary>
    private PdfContentStreamOperatorType type;

    /// <summary>
    /// For internal use only.
    /// </summary>
    private static Dictionary<PdfContentStreamOperatorType, string> symbolicConstantFromStringMap;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfContentStreamOperator"/> class.
    /// </summary>
    public PdfContentStreamOperator(PdfContentStreamOperatorType type)
    {
        this.type = type;
    }

    /// <summary>
    /// For internal use.
    /// </summary>
    static PdfContentStreamOperator()
    {
        //
        // Build.
        //

        symbolicConstantFromStringMap = new Dictionary<PdfContentStreamOperatorType, string>();

        // The static constructor runs once before the class is first used, so every instance and
        // static helper shares this table. Keys map to case-sensitive texts, so b and B, f and F,
        // and s and S are distinct operators.
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = "b";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.FillNonZeroStroke] = "B";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = "b*";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.FillEvenOddStroke] = "B*";

        // BI and ID have their own entries, but the inline image operator writes its BI, ID and EI
        // text from literals instead of through this table.
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = "BDC";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginImage] = "BI";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginMarkedContent] = "BMC";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginText] = "BT";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginCompatibilitySection] = "BX";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.CCurveTo] = "c";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.ConcatenateMatrix] = "cm";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetFillColorSpace] = "cs";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetStrokeColorSpace] = "CS";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetLineDashPattern] = "d";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetType3GlyphWidth] = "d0";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = "d1";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.DisplayXObject] = "Do";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = "DP";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.EndImage] = "EI";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.EndMarkedContent] = "EMC";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.EndText] = "ET";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.EndCompatibilitySection] = "EX";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.FillNonZero] = "f";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.FillNonZero2] = "F";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.FillOddEven] = "f*";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetGrayFill] = "g";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetGrayStroke] = "G";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetGraphicsState] = "gs";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.CloseSubpath] = "h";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetFlatnessTolerance] = "i";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.BeginImageData] = "ID";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetLineJoin] = "j";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetLineCap] = "J";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetCmykFill] = "k";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetCmykStroke] = "K";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.LineTo] = "l";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.MoveTo] = "m";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetMiterLimit] = "M";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.DefineMarkedContent] = "MP";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.EndPath] = "n";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SaveGraphicsState] = "q";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.RestoreGraphicsState] = "Q";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.Rectangle] = "re";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetRgbFill] = "rg";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetRgbStroke] = "RG";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetRenderingIntent] = "ri";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.CloseStroke] = "s";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.Stroke] = "S";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetFillColor] = "sc";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetStrokeColor] = "SC";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetFillColorN] = "scn";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetStrokeColorN] = "SCN";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetShading] = "sh";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.MoveStartNextTextLine] = "T*";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetCharacterSpacing] = "Tc";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.MoveTextPosition] = "Td";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = "TD";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextFontAndSize] = "Tf";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.ShowText] = "Tj";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.ShowText2] = "TJ";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextLeading] = "TL";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextMatrix] = "Tm";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextRendering] = "Tr";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextRise] = "Ts";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetWordSpacing] = "Tw";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetTextHorizontalScaling] = "Tz";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.VCurveTo] = "v";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetLineWidth] = "w";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetClipNonZero] = "W";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.SetClipEvenOdd] = "W*";

        symbolicConstantFromStringMap[PdfContentStreamOperatorType.YCurveTo] = "y";

        // The last two entries are the single-quote and double-quote operators, written as escaped
        // character literals.
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.ShowText3] = "\'";
        symbolicConstantFromStringMap[PdfContentStreamOperatorType.ShowText4] = "\"";
    }

    /// <summary>
    /// Gets the context for this operator.
    /// </summary>
    public PdfContentStreamContainer Context
    {
        get
        {
            return context;
        }
        internal set
        {
            context = value;
        }
    }

    /// <summary>
    /// Gets or sets the operator type.
    /// </summary>
    public PdfContentStreamOperatorType Type
    {
        get
        {
            return type;

        }
        set
        {
            type = value;
        }
    }

    /// <summary>
    /// Gets the operator symbolic constant string.
    /// </summary>
    public string OpCode
    {
        get
        {
            // Throws KeyNotFoundException if the current type has no entry in the table.
            return symbolicConstantFromStringMap[type];
        }
    }

    /// <summary>
    /// Generates PDF content for this operator.
    /// </summary>
    internal virtual void GenerateClient(Stream stream)
    {
        // The default output is only the operator text, with no operands and no trailing
        // separator; overrides add their operands before calling this.
        ControlFactory.UnregisterClient(stream, symbolicConstantFromStringMap[type]);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    static internal PdfContentStreamOperatorType TestDomain(string data)
    {
        // Reads the string from its last character to its first and treats each character as a
        // base-256 digit, with the last one least significant. Example: "cm" gives 'm' (109) × 1
        // plus 'c' (99) × 256, so 109 + 25344 = 25453, which is then cast to the enum.
        int result = 0;
        int mul = 1;

        // An empty string leaves result at 0. Distinct texts give distinct results only while
        // every character is below 256 and the text has at most four characters; beyond four, mul
        // outgrows int.
        for (int i = data.Length - 1; i >= 0; i--)
        {
            result += data[i] * mul;
            mul *= 256;
        }

        // The cast does not check that the number names a defined enum member, so an unknown text
        // yields an undefined value instead of an exception.
        return (PdfContentStreamOperatorType)result;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    static internal string AddConfig(PdfContentStreamOperatorType type)
    {
        // Same lookup as OpCode, but static and taking the type as an argument; an unmapped type
        // throws KeyNotFoundException.
        return symbolicConstantFromStringMap[type];
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    static internal PdfContentStreamOperatorType BuildToolbar(byte[] data, int length)
    {
        // Uses the same packing as TestDomain on raw bytes, reading only the first length bytes,
        // with data[length - 1] as the lowest digit. Example: bytes {1, 2} with length 2 give 1 ×
        // 256 + 2 = 258. length must not exceed data.Length, and a length of 0 yields 0.
        int result = 0;
        int mul = 1;

        for (int i = length - 1; i >= 0; i--)
        {
            // Bytes are unsigned, so each digit is 0 to 255; up to three bytes always fit, but a
            // fourth byte of 128 or more pushes result past int's positive range.
            result += data[i] * mul;
            mul *= 256;
        }

        return (PdfContentStreamOperatorType)result;
    }
}

/*
 * Maps each content stream operator type to its PDF operator code and writes that code out,
 * forming the base that operand-carrying operators extend. A static table built once in the type
 * constructor serves OpCode, GetOperatorCode and the base Serialize. Subclasses write their
 * operands first and then call the base Serialize, so the code comes after its operands. The
 * reverse direction, from parsed text or bytes to a type, does not use the table: it packs the
 * code's characters into an integer and casts that integer to the enum.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Provides base class for content stream operators.
  /// </summary>
  public class PdfContentStreamOperator
  {
    /// <summary>
    /// Shared by all instances and filled only by the static constructor; looking up a type with no
    /// entry makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<PdfContentStreamOperatorType, string> operatorCodes;

    /// <summary>
    /// Container of the stream that holds this operator; the form XObject lookup starts its
    /// resource search here, so it has to be assigned before that lookup runs.
    /// </summary>
    private PdfContentStreamContainer context;
    /// <summary>
    /// Selects the table entry used by OpCode and Serialize.
    /// </summary>
    private PdfContentStreamOperatorType type;

    /// <summary>
    /// Initializes new instance of <see cref="PdfContentStreamOperator"/> class.
    /// </summary>
    /// <param name="type">Operator type.</param>
    public PdfContentStreamOperator(PdfContentStreamOperatorType type)
    {
      this.type = type;
    }

    /// <summary>
    /// Runs once before the type is first used, so the table is complete before any lookup.
    /// </summary>
    static PdfContentStreamOperator()
    {
      operatorCodes = new Dictionary<PdfContentStreamOperatorType, string>();
      // Case matters: b and B, f and F, and so on are separate codes, and a trailing asterisk
      // marks the even-odd variant.
      operatorCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = @"b";
      operatorCodes[PdfContentStreamOperatorType.FillNonZeroStroke] = @"B";
      operatorCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = @"b*";
      operatorCodes[PdfContentStreamOperatorType.FillEvenOddStroke] = @"B*";
      operatorCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = @"BDC";
      operatorCodes[PdfContentStreamOperatorType.BeginImage] = @"BI";
      operatorCodes[PdfContentStreamOperatorType.BeginMarkedContent] = @"BMC";
      operatorCodes[PdfContentStreamOperatorType.BeginText] = @"BT";
      operatorCodes[PdfContentStreamOperatorType.BeginCompatibilitySection] = @"BX";
      operatorCodes[PdfContentStreamOperatorType.CCurveTo] = @"c";
      operatorCodes[PdfContentStreamOperatorType.ConcatenateMatrix] = @"cm";
      operatorCodes[PdfContentStreamOperatorType.SetFillColorSpace] = @"cs";
      operatorCodes[PdfContentStreamOperatorType.SetStrokeColorSpace] = @"CS";
      operatorCodes[PdfContentStreamOperatorType.SetLineDashPattern] = @"d";
      operatorCodes[PdfContentStreamOperatorType.SetType3GlyphWidth] = @"d0";
      operatorCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = @"d1";
      operatorCodes[PdfContentStreamOperatorType.DisplayXObject] = @"Do";
      operatorCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = @"DP";
      operatorCodes[PdfContentStreamOperatorType.EndImage] = @"EI";
      operatorCodes[PdfContentStreamOperatorType.EndMarkedContent] = @"EMC";
      operatorCodes[PdfContentStreamOperatorType.EndText] = @"ET";
      operatorCodes[PdfContentStreamOperatorType.EndCompatibilitySection] = @"EX";
      operatorCodes[PdfContentStreamOperatorType.FillNonZero] = @"f";
      // FillNonZero and FillNonZero2 map to different codes, f and F, so each type serializes to
      // its own code.
      operatorCodes[PdfContentStreamOperatorType.FillNonZero2] = @"F";
      operatorCodes[PdfContentStreamOperatorType.FillOddEven] = @"f*";
      operatorCodes[PdfContentStreamOperatorType.SetGrayFill] = @"g";
      operatorCodes[PdfContentStreamOperatorType.SetGrayStroke] = @"G";
      operatorCodes[PdfContentStreamOperatorType.SetGraphicsState] = @"gs";
      operatorCodes[PdfContentStreamOperatorType.CloseSubpath] = @"h";
      operatorCodes[PdfContentStreamOperatorType.SetFlatnessTolerance] = @"i";
      operatorCodes[PdfContentStreamOperatorType.BeginImageData] = @"ID";
      operatorCodes[PdfContentStreamOperatorType.SetLineJoin] = @"j";
      operatorCodes[PdfContentStreamOperatorType.SetLineCap] = @"J";
      operatorCodes[PdfContentStreamOperatorType.SetCmykFill] = @"k";
      operatorCodes[PdfContentStreamOperatorType.SetCmykStroke] = @"K";
      operatorCodes[PdfContentStreamOperatorType.LineTo] = @"l";
      operatorCodes[PdfContentStreamOperatorType.MoveTo] = @"m";
      operatorCodes[PdfContentStreamOperatorType.SetMiterLimit] = @"M";
      operatorCodes[PdfContentStreamOperatorType.DefineMarkedContent] = @"MP";
      operatorCodes[PdfContentStreamOperatorType.EndPath] = @"n";
      operatorCodes[PdfContentStreamOperatorType.SaveGraphicsState] = @"q";
      operatorCodes[PdfContentStreamOperatorType.RestoreGraphicsState] = @"Q";
      operatorCodes[PdfContentStreamOperatorType.Rectangle] = @"re";
      operatorCodes[PdfContentStreamOperatorType.SetRgbFill] = @"rg";
      operatorCodes[PdfContentStreamOperatorType.SetRgbStroke] = @"RG";
      operatorCodes[PdfContentStreamOperatorType.SetRenderingIntent] = @"ri";
      operatorCodes[PdfContentStreamOperatorType.CloseStroke] = @"s";
      operatorCodes[PdfContentStreamOperatorType.Stroke] = @"S";
      operatorCodes[PdfContentStreamOperatorType.SetFillColor] = @"sc";
      operatorCodes[PdfContentStreamOperatorType.SetStrokeColor] = @"SC";
      operatorCodes[PdfContentStreamOperatorType.SetFillColorN] = @"scn";
      operatorCodes[PdfContentStreamOperatorType.SetStrokeColorN] = @"SCN";
      operatorCodes[PdfContentStreamOperatorType.SetShading] = @"sh";
      operatorCodes[PdfContentStreamOperatorType.MoveStartNextTextLine] = @"T*";
      operatorCodes[PdfContentStreamOperatorType.SetCharacterSpacing] = @"Tc";
      operatorCodes[PdfContentStreamOperatorType.MoveTextPosition] = @"Td";
      operatorCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = @"TD";
      operatorCodes[PdfContentStreamOperatorType.SetTextFontAndSize] = @"Tf";
      operatorCodes[PdfContentStreamOperatorType.ShowText] = @"Tj";
      operatorCodes[PdfContentStreamOperatorType.ShowText2] = @"TJ";
      operatorCodes[PdfContentStreamOperatorType.SetTextLeading] = @"TL";
      operatorCodes[PdfContentStreamOperatorType.SetTextMatrix] = @"Tm";
      operatorCodes[PdfContentStreamOperatorType.SetTextRendering] = @"Tr";
      operatorCodes[PdfContentStreamOperatorType.SetTextRise] = @"Ts";
      operatorCodes[PdfContentStreamOperatorType.SetWordSpacing] = @"Tw";
      operatorCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling] = @"Tz";
      operatorCodes[PdfContentStreamOperatorType.VCurveTo] = @"v";
      operatorCodes[PdfContentStreamOperatorType.SetLineWidth] = @"w";
      operatorCodes[PdfContentStreamOperatorType.SetClipNonZero] = @"W";
      operatorCodes[PdfContentStreamOperatorType.SetClipEvenOdd] = @"W*";
      operatorCodes[PdfContentStreamOperatorType.YCurveTo] = @"y";
      // The last two entries are the single-quote and double-quote text operators; in the verbatim
      // literal a doubled quote stands for one quote character.
      operatorCodes[PdfContentStreamOperatorType.ShowText3] = @"'";
      operatorCodes[PdfContentStreamOperatorType.ShowText4] = @"""";
    }

    /// <summary>
    /// Gets or sets operator context (stream that contains operator).
    /// </summary>
    public PdfContentStreamContainer Context
    {
      get
      {
        return this.context;
      }
      // Only code in this assembly can attach an operator to a container.
      internal set
      {
        this.context = value;
      }
    }

    /// <summary>
    /// Gets or sets operator type.
    /// </summary>
    public PdfContentStreamOperatorType Type
    {
      get
      {
        return this.type;
      }
      // Changing the type only changes which code OpCode and the base Serialize emit; the operands
      // a subclass writes stay the same.
      set
      {
        this.type = value;
      }
    }

    /// <summary>
    /// Gets operator code.
    /// </summary>
    public string OpCode
    {
      get
      {
        // Throws KeyNotFoundException for a type missing from the table.
        return operatorCodes[this.type];
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal virtual void Serialize(Stream stream)
    {
      // Writes only the code; subclass overrides write their operands before calling this.
      PackageInvoker.BatchBuildMethod(stream, operatorCodes[this.type]);
    }

    /// <summary>
    /// Converts PDF operator code in byte array to PdfContentStreamOperatorType enumeration value.
    /// </summary>
    /// <param name="code">PDF operator code.</param>
    internal static PdfContentStreamOperatorType GetOperatorType(string code)
    {
      // Packs the characters with the last character in the lowest byte: for Tj, j (0x6A) times 1
      // plus T (0x54) times 0x100 gives 0x546A.
      int value = 0;
      int multiplier = 1;
      // An empty code skips the loop and yields 0.
      for (int i = code.Length - 1; i >= 0; i--)
      {
        value += code[i] * multiplier;
        // Each step moves one byte higher, so a three-letter code such as BDC fits in 24 bits.
        multiplier *= 0x100;
      }

      // The cast never throws; a value that matches no member still comes back as an enum value.
      return (PdfContentStreamOperatorType)value;
    }

    /// <summary>
    /// Converts PdfContentStreamOperatorType enumeration value to operator code.
    /// </summary>
    /// <param name="operatorType">PdfContentStreamOperatorType enumeration value.</param>
    internal static string GetOperatorCode(PdfContentStreamOperatorType operatorType)
    {
      // Same table lookup as OpCode, for callers that hold only a type.
      return operatorCodes[operatorType];
    }

    /// <summary>
    /// Converts PDF operator code in list of bytes to PdfContentStreamOperatorType enumeration value.
    /// </summary>
    /// <param name="code">List of bytes.</param>
    /// <param name="length">Operator code length.</param>
    internal static PdfContentStreamOperatorType GetOperatorType(byte[] code, int length)
    {
      // Same packing as the string overload, applied to the first length bytes, so the ASCII bytes
      // of a code give the same value as its string form; bytes past length are ignored.
      int value = 0;
      int multiplier = 1;
      // length must not exceed code.Length, or the array indexer throws IndexOutOfRangeException;
      // a length of 0 yields 0.
      for (int i = length - 1; i >= 0; i--)
      {
        value += code[i] * multiplier;
        multiplier *= 0x100;
      }

      return (PdfContentStreamOperatorType)value;
    }
  }
}

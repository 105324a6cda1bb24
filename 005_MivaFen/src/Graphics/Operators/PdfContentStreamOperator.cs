/*
 * Defines the base of every content stream operator: each instance carries an operator type, and a
 * static table maps each type to its op-code text. Writing an operator goes through DisableConfig,
 * which the operator classes in this namespace override to emit their operands first and then, in
 * most of them, call this base version to append the op-code. Two static helpers go the other way:
 * they pack the characters or bytes of an op-code into a base-256 integer and cast it to the
 * operator type. A third helper looks the text up again from a type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents base content stream operator class.
  /// </summary>
  public class PdfContentStreamOperator
  {
    /// <summary>
    /// Shared by all instances and filled once by the static constructor. Any lookup through it
    /// throws KeyNotFoundException for a type that has no entry here.
    /// </summary>
    private static Dictionary<PdfContentStreamOperatorType, string> opCodes;

    /// <summary>
    /// Can only be assigned from inside the assembly, and stays null until internal code sets it.
    /// </summary>
    private PdfContentStreamContainer context;
    private PdfContentStreamOperatorType type;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfContentStreamOperator"/> class.
    /// </summary>
    /// <param name="type">The operator type.</param>
    public PdfContentStreamOperator(PdfContentStreamOperatorType type)
    {
      this.type = type;
    }

    /// <summary>
    /// Runs once before the class is first used, so the table is complete before any OpCode,
    /// DisableConfig or AddDirectory lookup. Several op-codes differ only by case or a trailing
    /// star (f, F, f*), so each one is keyed to its own type.
    /// </summary>
    static PdfContentStreamOperator()
    {
      opCodes = new Dictionary<PdfContentStreamOperatorType, string>();
      opCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = "b";
      opCodes[PdfContentStreamOperatorType.FillNonZeroStroke] = "B";
      opCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = "b*";
      opCodes[PdfContentStreamOperatorType.FillEvenOddStroke] = "B*";
      opCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = "BDC";
      opCodes[PdfContentStreamOperatorType.BeginImage] = "BI";
      opCodes[PdfContentStreamOperatorType.BeginMarkedContent] = "BMC";
      opCodes[PdfContentStreamOperatorType.BeginText] = "BT";
      opCodes[PdfContentStreamOperatorType.BeginCompatibilitySection] = "BX";
      opCodes[PdfContentStreamOperatorType.CCurveTo] = "c";
      opCodes[PdfContentStreamOperatorType.ConcatenateMatrix] = "cm";
      opCodes[PdfContentStreamOperatorType.SetFillColorSpace] = "cs";
      opCodes[PdfContentStreamOperatorType.SetStrokeColorSpace] = "CS";
      opCodes[PdfContentStreamOperatorType.SetLineDashPattern] = "d";
      opCodes[PdfContentStreamOperatorType.SetType3GlyphWidth] = "d0";
      opCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = "d1";
      opCodes[PdfContentStreamOperatorType.DisplayXObject] = "Do";
      opCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = "DP";
      opCodes[PdfContentStreamOperatorType.EndImage] = "EI";
      opCodes[PdfContentStreamOperatorType.EndMarkedContent] = "EMC";
      opCodes[PdfContentStreamOperatorType.EndText] = "ET";
      opCodes[PdfContentStreamOperatorType.EndCompatibilitySection] = "EX";
      opCodes[PdfContentStreamOperatorType.FillNonZero] = "f";
      opCodes[PdfContentStreamOperatorType.FillNonZero2] = "F";
      opCodes[PdfContentStreamOperatorType.FillOddEven] = "f*";
      opCodes[PdfContentStreamOperatorType.SetGrayFill] = "g";
      opCodes[PdfContentStreamOperatorType.SetGrayStroke] = "G";
      opCodes[PdfContentStreamOperatorType.SetGraphicsState] = "gs";
      opCodes[PdfContentStreamOperatorType.CloseSubpath] = "h";
      opCodes[PdfContentStreamOperatorType.SetFlatnessTolerance] = "i";
      opCodes[PdfContentStreamOperatorType.BeginImageData] = "ID";
      opCodes[PdfContentStreamOperatorType.SetLineJoin] = "j";
      opCodes[PdfContentStreamOperatorType.SetLineCap] = "J";
      opCodes[PdfContentStreamOperatorType.SetCmykFill] = "k";
      opCodes[PdfContentStreamOperatorType.SetCmykStroke] = "K";
      opCodes[PdfContentStreamOperatorType.LineTo] = "l";
      opCodes[PdfContentStreamOperatorType.MoveTo] = "m";
      opCodes[PdfContentStreamOperatorType.SetMiterLimit] = "M";
      opCodes[PdfContentStreamOperatorType.DefineMarkedContent] = "MP";
      opCodes[PdfContentStreamOperatorType.EndPath] = "n";
      opCodes[PdfContentStreamOperatorType.SaveGraphicsState] = "q";
      opCodes[PdfContentStreamOperatorType.RestoreGraphicsState] = "Q";
      opCodes[PdfContentStreamOperatorType.Rectangle] = "re";
      opCodes[PdfContentStreamOperatorType.SetRgbFill] = "rg";
      opCodes[PdfContentStreamOperatorType.SetRgbStroke] = "RG";
      opCodes[PdfContentStreamOperatorType.SetRenderingIntent] = "ri";
      opCodes[PdfContentStreamOperatorType.CloseStroke] = "s";
      opCodes[PdfContentStreamOperatorType.Stroke] = "S";
      opCodes[PdfContentStreamOperatorType.SetFillColor] = "sc";
      opCodes[PdfContentStreamOperatorType.SetStrokeColor] = "SC";
      opCodes[PdfContentStreamOperatorType.SetFillColorN] = "scn";
      opCodes[PdfContentStreamOperatorType.SetStrokeColorN] = "SCN";
      opCodes[PdfContentStreamOperatorType.SetShading] = "sh";
      opCodes[PdfContentStreamOperatorType.MoveStartNextTextLine] = "T*";
      opCodes[PdfContentStreamOperatorType.SetCharacterSpacing] = "Tc";
      opCodes[PdfContentStreamOperatorType.MoveTextPosition] = "Td";
      opCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = "TD";
      opCodes[PdfContentStreamOperatorType.SetTextFontAndSize] = "Tf";
      opCodes[PdfContentStreamOperatorType.ShowText] = "Tj";
      opCodes[PdfContentStreamOperatorType.ShowText2] = "TJ";
      opCodes[PdfContentStreamOperatorType.SetTextLeading] = "TL";
      opCodes[PdfContentStreamOperatorType.SetTextMatrix] = "Tm";
      opCodes[PdfContentStreamOperatorType.SetTextRendering] = "Tr";
      opCodes[PdfContentStreamOperatorType.SetTextRise] = "Ts";
      opCodes[PdfContentStreamOperatorType.SetWordSpacing] = "Tw";
      opCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling] = "Tz";
      opCodes[PdfContentStreamOperatorType.VCurveTo] = "v";
      opCodes[PdfContentStreamOperatorType.SetLineWidth] = "w";
      opCodes[PdfContentStreamOperatorType.SetClipNonZero] = "W";
      opCodes[PdfContentStreamOperatorType.SetClipEvenOdd] = "W*";
      opCodes[PdfContentStreamOperatorType.YCurveTo] = "y";
      opCodes[PdfContentStreamOperatorType.ShowText3] = "\'";
      opCodes[PdfContentStreamOperatorType.ShowText4] = "\"";
    }

    /// <summary>
    /// Gets or sets the <see cref="PdfContentStreamContainer"/>.
    /// </summary>
    /// <value>
    /// The <see cref="PdfContentStreamContainer" />.
    /// </value>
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
    /// Gets or sets the <see cref="PdfContentStreamOperatorType"/>.
    /// </summary>
    /// <value>
    /// The <see cref="PdfContentStreamOperatorType" />.
    /// </value>
    public PdfContentStreamOperatorType Type
    {
      get
      {
        return type;
      }
      set
      {
        // Changing the type also changes the op-code that OpCode and DisableConfig produce. The
        // new type must have an entry in opCodes, or those lookups throw.
        type = value;
      }
    }

    /// <summary>
    /// Gets the operator op-code.
    /// </summary>
    /// <value>
    /// The operator op-code string.
    /// </value>
    public string OpCode
    {
      get
      {
        return opCodes[type];
      }
    }

    /// <summary>
    /// Base writing step, which passes the op-code text to NodeEditor.NavigateProcess. Overrides
    /// write their operands before calling this, so the op-code follows them, as the postfix syntax
    /// of PDF content streams requires.
    /// </summary>
    internal virtual void DisableConfig(Stream stream)
    {
      NodeEditor.NavigateProcess(stream, opCodes[type]);
    }

    /// <summary>
    /// Packs the op-code characters into one integer, with the last character as the lowest byte.
    /// For "cm", 'm' (109) times 1 plus 'c' (99) times 256 gives 25453. The cast yields whichever
    /// type has that numeric value, or an unnamed enum value if none does. An op-code longer than
    /// four characters would overflow int.
    /// </summary>
    internal static PdfContentStreamOperatorType DisconnectEditor(string opCode)
    {
      int value = 0;
      int multiplier = 1;

      for (int i = opCode.Length - 1; i >= 0; i--)
      {
        value += opCode[i] * multiplier;
        multiplier *= 256;
      }

      return (PdfContentStreamOperatorType)value;
    }

    /// <summary>
    /// Table lookup for callers that hold only a type. It throws KeyNotFoundException for a type
    /// that is not listed.
    /// </summary>
    internal static string AddDirectory(PdfContentStreamOperatorType operatorType)
    {
      return opCodes[operatorType];
    }

    /// <summary>
    /// Same packing as DisconnectEditor, but it works on the first length raw bytes of data instead
    /// of a string. For example, bytes 'B', 'D', 'C' give 66·65536 + 68·256 + 67 = 4342851. A
    /// length above data.Length throws IndexOutOfRangeException, and a length of zero yields 0.
    /// </summary>
    internal static PdfContentStreamOperatorType FindContext(byte[] data, int length)
    {
      int value = 0;
      int multiplier = 1;

      for (int i = length - 1; i >= 0; i--)
      {
        value += data[i] * multiplier;
        multiplier *= 256;
      }

      return (PdfContentStreamOperatorType)value;
    }
  }
}

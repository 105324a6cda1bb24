/*
 * Maps each content-stream operator type to its PDF operator code and writes operators in postfix
 * form. Subclasses write their operands to the stream and then call the base FindSolution, which
 * appends the code looked up in the shared static table. The static constructor fills that table
 * once, so OpCode, ShowAspect and FindSolution all read the same mapping. ExtractFunction and
 * ResolveProcess work in the other direction: they pack the characters or bytes of an operator
 * token into an integer and cast it to the operator type enum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represents PDF content stream operator.
    /// </summary>
    public class PdfContentStreamOperator
    {
        /// <summary>
        /// Runs once, before the first instance or static member is used. Every type later read
        /// through operatorNames needs an entry here, because the Dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        static PdfContentStreamOperator()
        {
            operatorNames = new Dictionary<PdfContentStreamOperatorType, string>();
            operatorNames[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = "b";
            operatorNames[PdfContentStreamOperatorType.FillNonZeroStroke] = "B";
            operatorNames[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = "b*";
            operatorNames[PdfContentStreamOperatorType.FillEvenOddStroke] = "B*";

            operatorNames[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = "BDC";
            operatorNames[PdfContentStreamOperatorType.BeginImage] = "BI";
            operatorNames[PdfContentStreamOperatorType.BeginMarkedContent] = "BMC";
            operatorNames[PdfContentStreamOperatorType.BeginText] = "BT";
            operatorNames[PdfContentStreamOperatorType.BeginCompatibilitySection] = "BX";
            operatorNames[PdfContentStreamOperatorType.CCurveTo] = "c";
            operatorNames[PdfContentStreamOperatorType.ConcatenateMatrix] = "cm";
            operatorNames[PdfContentStreamOperatorType.SetFillColorSpace] = "cs";
            operatorNames[PdfContentStreamOperatorType.SetStrokeColorSpace] = "CS";
            operatorNames[PdfContentStreamOperatorType.SetLineDashPattern] = "d";
            operatorNames[PdfContentStreamOperatorType.SetType3GlyphWidth] = "d0";
            operatorNames[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = "d1";
            operatorNames[PdfContentStreamOperatorType.DisplayXObject] = "Do";
            operatorNames[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = "DP";
            operatorNames[PdfContentStreamOperatorType.EndImage] = "EI";
            operatorNames[PdfContentStreamOperatorType.EndMarkedContent] = "EMC";
            operatorNames[PdfContentStreamOperatorType.EndText] = "ET";
            operatorNames[PdfContentStreamOperatorType.EndCompatibilitySection] = "EX";
            operatorNames[PdfContentStreamOperatorType.FillNonZero] = "f";
            // FillNonZero and FillNonZero2 are separate entries, so the lower-case f and the
            // upper-case F each keep their own code when written.
            operatorNames[PdfContentStreamOperatorType.FillNonZero2] = "F";
            operatorNames[PdfContentStreamOperatorType.FillOddEven] = "f*";
            operatorNames[PdfContentStreamOperatorType.SetGrayFill] = "g";
            operatorNames[PdfContentStreamOperatorType.SetGrayStroke] = "G";
            operatorNames[PdfContentStreamOperatorType.SetGraphicsState] = "gs";
            operatorNames[PdfContentStreamOperatorType.CloseSubpath] = "h";
            operatorNames[PdfContentStreamOperatorType.SetFlatnessTolerance] = "i";
            operatorNames[PdfContentStreamOperatorType.BeginImageData] = "ID";
            operatorNames[PdfContentStreamOperatorType.SetLineJoin] = "j";
            operatorNames[PdfContentStreamOperatorType.SetLineCap] = "J";
            operatorNames[PdfContentStreamOperatorType.SetCmykFill] = "k";
            operatorNames[PdfContentStreamOperatorType.SetCmykStroke] = "K";
            operatorNames[PdfContentStreamOperatorType.LineTo] = "l";
            operatorNames[PdfContentStreamOperatorType.MoveTo] = "m";
            operatorNames[PdfContentStreamOperatorType.SetMiterLimit] = "M";
            operatorNames[PdfContentStreamOperatorType.DefineMarkedContent] = "MP";
            operatorNames[PdfContentStreamOperatorType.EndPath] = "n";
            operatorNames[PdfContentStreamOperatorType.SaveGraphicsState] = "q";
            operatorNames[PdfContentStreamOperatorType.RestoreGraphicsState] = "Q";
            operatorNames[PdfContentStreamOperatorType.Rectangle] = "re";
            operatorNames[PdfContentStreamOperatorType.SetRgbFill] = "rg";
            operatorNames[PdfContentStreamOperatorType.SetRgbStroke] = "RG";
            operatorNames[PdfContentStreamOperatorType.SetRenderingIntent] = "ri";
            operatorNames[PdfContentStreamOperatorType.CloseStroke] = "s";
            operatorNames[PdfContentStreamOperatorType.Stroke] = "S";
            operatorNames[PdfContentStreamOperatorType.SetFillColor] = "sc";
            operatorNames[PdfContentStreamOperatorType.SetStrokeColor] = "SC";
            operatorNames[PdfContentStreamOperatorType.SetFillColorN] = "scn";
            operatorNames[PdfContentStreamOperatorType.SetStrokeColorN] = "SCN";
            operatorNames[PdfContentStreamOperatorType.SetShading] = "sh";
            operatorNames[PdfContentStreamOperatorType.MoveStartNextTextLine] = "T*";
            operatorNames[PdfContentStreamOperatorType.SetCharacterSpacing] = "Tc";
            operatorNames[PdfContentStreamOperatorType.MoveTextPosition] = "Td";
            operatorNames[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = "TD";
            operatorNames[PdfContentStreamOperatorType.SetTextFontAndSize] = "Tf";
            operatorNames[PdfContentStreamOperatorType.ShowText] = "Tj";
            operatorNames[PdfContentStreamOperatorType.ShowText2] = "TJ";
            operatorNames[PdfContentStreamOperatorType.SetTextLeading] = "TL";
            operatorNames[PdfContentStreamOperatorType.SetTextMatrix] = "Tm";
            operatorNames[PdfContentStreamOperatorType.SetTextRendering] = "Tr";
            operatorNames[PdfContentStreamOperatorType.SetTextRise] = "Ts";
            operatorNames[PdfContentStreamOperatorType.SetWordSpacing] = "Tw";
            operatorNames[PdfContentStreamOperatorType.SetTextHorizontalScaling] = "Tz";
            operatorNames[PdfContentStreamOperatorType.VCurveTo] = "v";
            operatorNames[PdfContentStreamOperatorType.SetLineWidth] = "w";
            operatorNames[PdfContentStreamOperatorType.SetClipNonZero] = "W";
            operatorNames[PdfContentStreamOperatorType.SetClipEvenOdd] = "W*";
            operatorNames[PdfContentStreamOperatorType.YCurveTo] = "y";
            // The single-quote and double-quote operators are one-character codes; the double
            // quote is escaped only because of the C# literal.
            operatorNames[PdfContentStreamOperatorType.ShowText3] = "'";
            operatorNames[PdfContentStreamOperatorType.ShowText4] = "\"";
        }

        /// <summary>
        ///     Initializes new instance of PdfContentStreamOperator class with specified type.
        /// </summary>
        /// <param name="type">Operator type.</param>
        public PdfContentStreamOperator(PdfContentStreamOperatorType type)
        {
            // Context stays null until internal code assigns it through the internal setter.
            operatorType = type;
        }

        /// <summary>
        ///     Gets or sets reference to content stream container.
        /// </summary>
        public PdfContentStreamContainer Context
        {
            get { return context; }
            internal set { context = value; }
        }

        /// <summary>
        ///     Gets or sets operator type.
        /// </summary>
        public PdfContentStreamOperatorType Type
        {
            get { return operatorType; }
            // Type is publicly settable, so changing it changes both OpCode and the code
            // FindSolution writes. The new type must have an entry in operatorNames, or both of
            // them throw.
            set { operatorType = value; }
        }

        /// <summary>
        ///     Specifies operator code
        /// </summary>
        public string OpCode
        {
            get { return operatorNames[operatorType]; }
        }

        /// <summary>
        /// Writes only the operator code, through ActionDictionary.OpenNode. Overrides write their
        /// operands first and call this last, so the operands always come before the code in the
        /// output.
        /// </summary>
        internal virtual void FindSolution(Stream stream)
        {
            ActionDictionary.OpenNode(stream, operatorNames[operatorType]);
        }


        /// <summary>
        /// Packs an operator token into an integer, with the last character as the lowest byte. For
        /// example, "cm" gives 'm' (109) × 1 plus 'c' (99) × 256, which is 25453. An empty string
        /// gives 0. The cast yields a named enum member only when that member's value equals the
        /// packed number.
        /// </summary>
        internal static PdfContentStreamOperatorType ExtractFunction(string code)
        {
            unchecked
            {
                var num = 0;
                var num2 = 1;

                // Walking from the end keeps num2 at the right power of 256 for each position. In
                // unchecked arithmetic, num2 wraps to 0 after four characters, so only the last
                // four characters affect the result. A fourth-from-last character of 128 or above
                // makes the sum negative.
                for (var i = code.Length - 1; i >= 0; i--)
                {
                    num += code[i] * num2;
                    num2 *= 256;
                }

                return (PdfContentStreamOperatorType) num;
            }
        }

        /// <summary>
        /// Returns the code for a type without needing an instance, and throws KeyNotFoundException
        /// for a type not in the table.
        /// </summary>
        internal static string ShowAspect(PdfContentStreamOperatorType type)
        {
            return operatorNames[type];
        }

        /// <summary>
        /// Uses the same packing as ExtractFunction, but over the first length bytes of a raw
        /// buffer. A token read as bytes therefore gives the same value as its string form whenever
        /// every character fits in one byte. length must not exceed buffer.Length, and a length of
        /// 0 gives 0.
        /// </summary>
        internal static PdfContentStreamOperatorType ResolveProcess(byte[] buffer, int length)
        {
            unchecked
            {
                var num = 0;
                var num2 = 1;

                for (var i = length - 1; i >= 0; i--)
                {
                    num += buffer[i] * num2;
                    num2 *= 256;
                }

                return (PdfContentStreamOperatorType) num;
            }
        }

        #region Static Members

        /// <summary>
        /// Shared by all instances and filled only by the static constructor; nothing in this class
        /// changes it afterwards.
        /// </summary>
        private static Dictionary<PdfContentStreamOperatorType, string> operatorNames;

        #endregion

        #region Fields

        /// <summary>
        /// Assigned through the internal Context setter. PdfDisplayFormXObjectOperator starts its
        /// resource search from this container's dictionary.
        /// </summary>
        private PdfContentStreamContainer context;
        private PdfContentStreamOperatorType operatorType;

        #endregion
    }
}

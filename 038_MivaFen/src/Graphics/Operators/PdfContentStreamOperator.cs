/*
 * Base type for content stream operators: it records an operator type, looks up that type's code
 * in a shared static table, and writes the code to a stream. Subclasses override ClearOutline to
 * write their operands first and then call the base method, so operands precede the code in the
 * output. Two static helpers turn a code, given as characters or as bytes, into an enum value by
 * reading it as a base-256 number, and a third returns the code for a type. The table is filled
 * once in the static constructor and not changed afterwards.
 */
using MivaFen.Xamarin.Mac;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfContentStreamOperator
    {
        /// <summary>
        /// Filled only by the static constructor and read by OpCode, ClearOutline and
        /// InsertDatabase; a type with no entry makes each of them throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<PdfContentStreamOperatorType, string> operatorCodes;
        private PdfContentStreamContainer context;
        private PdfContentStreamOperatorType operatorType;

        /// <summary>
        /// Each operator type gets its code string from FileCollection.DetachQueue. Indexer
        /// assignment means a repeated key would overwrite the earlier entry rather than throw.
        /// Nothing in this class maps codes back through this table; AttachOptions and
        /// DetachAssistant compute the enum value arithmetically instead.
        /// </summary>
        static PdfContentStreamOperator()
        {
            operatorCodes = new Dictionary<PdfContentStreamOperatorType, string>();
            operatorCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = FileCollection.DetachQueue(81724);
            operatorCodes[PdfContentStreamOperatorType.FillNonZeroStroke] = FileCollection.DetachQueue(12252);
            operatorCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = FileCollection.DetachQueue(81727);
            operatorCodes[PdfContentStreamOperatorType.FillEvenOddStroke] = FileCollection.DetachQueue(81732);
            operatorCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = FileCollection.DetachQueue(81737);
            operatorCodes[PdfContentStreamOperatorType.BeginImage] = FileCollection.DetachQueue(81744);
            operatorCodes[PdfContentStreamOperatorType.BeginMarkedContent] = FileCollection.DetachQueue(81749);
            operatorCodes[PdfContentStreamOperatorType.BeginText] = FileCollection.DetachQueue(81756);
            operatorCodes[PdfContentStreamOperatorType.BeginCompatibilitySection] = FileCollection.DetachQueue(81761);
            operatorCodes[PdfContentStreamOperatorType.CCurveTo] = FileCollection.DetachQueue(81766);
            operatorCodes[PdfContentStreamOperatorType.ConcatenateMatrix] = FileCollection.DetachQueue(81769);
            operatorCodes[PdfContentStreamOperatorType.SetFillColorSpace] = FileCollection.DetachQueue(81774);
            operatorCodes[PdfContentStreamOperatorType.SetStrokeColorSpace] = FileCollection.DetachQueue(81779);
            operatorCodes[PdfContentStreamOperatorType.SetLineDashPattern] = FileCollection.DetachQueue(81784);
            operatorCodes[PdfContentStreamOperatorType.SetType3GlyphWidth] = FileCollection.DetachQueue(81787);
            operatorCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = FileCollection.DetachQueue(81792);
            operatorCodes[PdfContentStreamOperatorType.DisplayXObject] = FileCollection.DetachQueue(81797);
            operatorCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = FileCollection.DetachQueue(81802);
            operatorCodes[PdfContentStreamOperatorType.EndImage] = FileCollection.DetachQueue(81807);
            operatorCodes[PdfContentStreamOperatorType.EndMarkedContent] = FileCollection.DetachQueue(81812);
            operatorCodes[PdfContentStreamOperatorType.EndText] = FileCollection.DetachQueue(81819);
            operatorCodes[PdfContentStreamOperatorType.EndCompatibilitySection] = FileCollection.DetachQueue(81824);
            operatorCodes[PdfContentStreamOperatorType.FillNonZero] = FileCollection.DetachQueue(14903);
            operatorCodes[PdfContentStreamOperatorType.FillNonZero2] = FileCollection.DetachQueue(81829);
            operatorCodes[PdfContentStreamOperatorType.FillOddEven] = FileCollection.DetachQueue(81832);
            operatorCodes[PdfContentStreamOperatorType.SetGrayFill] = FileCollection.DetachQueue(81837);
            operatorCodes[PdfContentStreamOperatorType.SetGrayStroke] = FileCollection.DetachQueue(32986);
            operatorCodes[PdfContentStreamOperatorType.SetGraphicsState] = FileCollection.DetachQueue(81840);
            operatorCodes[PdfContentStreamOperatorType.CloseSubpath] = FileCollection.DetachQueue(81845);
            operatorCodes[PdfContentStreamOperatorType.SetFlatnessTolerance] = FileCollection.DetachQueue(75003);
            operatorCodes[PdfContentStreamOperatorType.BeginImageData] = FileCollection.DetachQueue(81848);
            operatorCodes[PdfContentStreamOperatorType.SetLineJoin] = FileCollection.DetachQueue(81853);
            operatorCodes[PdfContentStreamOperatorType.SetLineCap] = FileCollection.DetachQueue(81856);
            operatorCodes[PdfContentStreamOperatorType.SetCmykFill] = FileCollection.DetachQueue(81859);
            operatorCodes[PdfContentStreamOperatorType.SetCmykStroke] = FileCollection.DetachQueue(32372);
            operatorCodes[PdfContentStreamOperatorType.LineTo] = FileCollection.DetachQueue(81862);
            operatorCodes[PdfContentStreamOperatorType.MoveTo] = FileCollection.DetachQueue(75006);
            operatorCodes[PdfContentStreamOperatorType.SetMiterLimit] = FileCollection.DetachQueue(32366);
            operatorCodes[PdfContentStreamOperatorType.DefineMarkedContent] = FileCollection.DetachQueue(81865);
            operatorCodes[PdfContentStreamOperatorType.EndPath] = FileCollection.DetachQueue(81870);
            operatorCodes[PdfContentStreamOperatorType.SaveGraphicsState] = FileCollection.DetachQueue(81873);
            operatorCodes[PdfContentStreamOperatorType.RestoreGraphicsState] = FileCollection.DetachQueue(80834);
            operatorCodes[PdfContentStreamOperatorType.Rectangle] = FileCollection.DetachQueue(81876);
            operatorCodes[PdfContentStreamOperatorType.SetRgbFill] = FileCollection.DetachQueue(81881);
            operatorCodes[PdfContentStreamOperatorType.SetRgbStroke] = FileCollection.DetachQueue(81886);
            operatorCodes[PdfContentStreamOperatorType.SetRenderingIntent] = FileCollection.DetachQueue(81891);
            operatorCodes[PdfContentStreamOperatorType.CloseStroke] = FileCollection.DetachQueue(81896);
            operatorCodes[PdfContentStreamOperatorType.Stroke] = FileCollection.DetachQueue(81899);
            operatorCodes[PdfContentStreamOperatorType.SetFillColor] = FileCollection.DetachQueue(78268);
            operatorCodes[PdfContentStreamOperatorType.SetStrokeColor] = FileCollection.DetachQueue(69010);
            operatorCodes[PdfContentStreamOperatorType.SetFillColorN] = FileCollection.DetachQueue(32979);
            operatorCodes[PdfContentStreamOperatorType.SetStrokeColorN] = FileCollection.DetachQueue(32972);
            operatorCodes[PdfContentStreamOperatorType.SetShading] = FileCollection.DetachQueue(74000);
            operatorCodes[PdfContentStreamOperatorType.MoveStartNextTextLine] = FileCollection.DetachQueue(81902);
            operatorCodes[PdfContentStreamOperatorType.SetCharacterSpacing] = FileCollection.DetachQueue(81907);
            operatorCodes[PdfContentStreamOperatorType.MoveTextPosition] = FileCollection.DetachQueue(81912);
            operatorCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = FileCollection.DetachQueue(81917);
            operatorCodes[PdfContentStreamOperatorType.SetTextFontAndSize] = FileCollection.DetachQueue(81922);
            operatorCodes[PdfContentStreamOperatorType.ShowText] = FileCollection.DetachQueue(81927);
            operatorCodes[PdfContentStreamOperatorType.ShowText2] = FileCollection.DetachQueue(81932);
            operatorCodes[PdfContentStreamOperatorType.SetTextLeading] = FileCollection.DetachQueue(81937);
            operatorCodes[PdfContentStreamOperatorType.SetTextMatrix] = FileCollection.DetachQueue(81942);
            operatorCodes[PdfContentStreamOperatorType.SetTextRendering] = FileCollection.DetachQueue(81947);
            operatorCodes[PdfContentStreamOperatorType.SetTextRise] = FileCollection.DetachQueue(81952);
            operatorCodes[PdfContentStreamOperatorType.SetWordSpacing] = FileCollection.DetachQueue(81957);
            operatorCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling] = FileCollection.DetachQueue(81962);
            operatorCodes[PdfContentStreamOperatorType.VCurveTo] = FileCollection.DetachQueue(81967);
            operatorCodes[PdfContentStreamOperatorType.SetLineWidth] = FileCollection.DetachQueue(81970);
            operatorCodes[PdfContentStreamOperatorType.SetClipNonZero] = FileCollection.DetachQueue(81973);
            operatorCodes[PdfContentStreamOperatorType.SetClipEvenOdd] = FileCollection.DetachQueue(81976);
            operatorCodes[PdfContentStreamOperatorType.YCurveTo] = FileCollection.DetachQueue(81981);
            operatorCodes[PdfContentStreamOperatorType.ShowText3] = FileCollection.DetachQueue(81984);
            operatorCodes[PdfContentStreamOperatorType.ShowText4] = FileCollection.DetachQueue(81987);
        }

        /// <summary>
        /// Only the type is stored; the context stays null until it is set from within the
        /// assembly.
        /// </summary>
        public PdfContentStreamOperator(PdfContentStreamOperatorType type)
        {
            operatorType = type;
        }

        /// <summary>
        /// Readable by anyone, but the internal setter means code outside the assembly cannot
        /// attach an operator to a container.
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

        public PdfContentStreamOperatorType Type
        {
            get
            {
                return operatorType;
            }
            // Changing Type changes the code that ClearOutline writes, while a subclass keeps
            // writing its own operands; the new value needs a table entry or OpCode and
            // ClearOutline throw.
            set
            {
                operatorType = value;
            }
        }

        public string OpCode
        {
            get
            {
                return operatorCodes[operatorType];
            }
        }

        /// <summary>
        /// Writes just the code for the current type through Resource.DetachQueue. Subclasses write
        /// their operands and a separating space, then call this, so it must run last.
        /// </summary>
        internal virtual void ClearOutline(System.IO.Stream stream)
        {
            Resource.DetachQueue(stream, operatorCodes[operatorType]);
        }

        /// <summary>
        /// Reads the code as a big-endian base-256 number: the last character is multiplied by 1,
        /// the one before by 256, and so on. For two characters with values 65 and 66 the result is
        /// 66 + 65 × 256 = 16706. The integer is cast with no check, so an unknown code yields an
        /// enum value with no table entry; an empty string yields 0.
        /// </summary>
        internal static PdfContentStreamOperatorType AttachOptions(string opCode)
        {
            int num = 0;
            int multiplier = 1;
            // Past four characters the multiplier leaves the int range; unchecked, it wraps to 0
            // after the fourth step, so earlier characters add nothing, and a fourth-from-last
            // value of 128 or more turns the sum negative.
            for (int i = (opCode.Length - 1); i >= 0; i--)
            {
                // A character above 255 spills into the next digit, so this matches
                // DetachAssistant only when every character fits in one byte.
                num = num + (opCode[i] * multiplier);
                multiplier = multiplier * 256;
            }

            return (PdfContentStreamOperatorType)num;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type without a table entry, such as a value that
        /// AttachOptions produced from an unknown code.
        /// </summary>
        internal static string InsertDatabase(PdfContentStreamOperatorType type)
        {
            return operatorCodes[type];
        }

        /// <summary>
        /// Same base-256 reading as AttachOptions, applied to the first length bytes of data, so a
        /// code parsed from raw bytes maps to the same enum value as its string form. Zero length
        /// gives 0; bytes after length are ignored; a length greater than data.Length throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static PdfContentStreamOperatorType DetachAssistant(byte[] data, int length)
        {
            int num = 0;
            int multiplier = 1;
            for (int i = (length - 1); i >= 0; i--)
            {
                num = num + (data[i] * multiplier);
                multiplier = multiplier * 256;
            }

            return (PdfContentStreamOperatorType)num;
        }
    }
}

/*
 * Maps each content stream operator type to its op code string in a static table, and is the base
 * for operator objects that write themselves to a stream. The static constructor fills the table
 * once, and OpCode, ResolveTextFile and CloneAction read it; a type with no entry makes those
 * lookups throw KeyNotFoundException. Subclasses override CloneAction to write their operands and
 * then call the base version, which appends the op code, so operands always come before their
 * operator as PDF content streams require. RebuildResource and IncreasePage go the other way,
 * packing op code characters or bytes into a number that is cast to the type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents PDF content stream operator.
    /// </summary>
    public class PdfContentStreamOperator
    {
        /// <summary>
        /// Shared by all instances and keyed by operator type; only the static constructor writes
        /// to it, and everything else reads from it.
        /// </summary>
        private static Dictionary<PdfContentStreamOperatorType, string> opCodes;

        /// <summary>
        /// Set only from inside the assembly, when the operator is attached to a container;
        /// PdfDisplayFormXObjectOperator reads it to find resources, so it must be assigned before
        /// that lookup.
        /// </summary>
        private PdfContentStreamContainer context;
        /// <summary>
        /// Chooses the op code that OpCode returns and CloneAction writes; the public Type setter
        /// can change it after construction, which changes the code that follows a subclass's
        /// operands.
        /// </summary>
        private PdfContentStreamOperatorType type;

        /// <summary>
        /// Initializes new ContentStreamOperator instance.
        /// </summary>
        /// <param name="type">The operator type.</param>
        public PdfContentStreamOperator(PdfContentStreamOperatorType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Runs once, before the first instance is created or the first static member is used, so
        /// every lookup sees the complete table.
        /// </summary>
        static PdfContentStreamOperator()
        {
            // Entries are added through the indexer, so a type listed twice keeps the later string
            // and does not throw.
            opCodes = new System.Collections.Generic.Dictionary<PdfContentStreamOperatorType, string>();
            // The strings come from ActivatorEditor.ConnectActivity as the class initializes; an
            // exception from it surfaces as TypeInitializationException on the first use of this
            // class.
            opCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = ActivatorEditor.ConnectActivity(89103);
            opCodes[PdfContentStreamOperatorType.FillNonZeroStroke] = ActivatorEditor.ConnectActivity(12418);
            opCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = ActivatorEditor.ConnectActivity(89106);
            opCodes[PdfContentStreamOperatorType.FillEvenOddStroke] = ActivatorEditor.ConnectActivity(89111);
            opCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = ActivatorEditor.ConnectActivity(89116);
            opCodes[PdfContentStreamOperatorType.BeginImage] = ActivatorEditor.ConnectActivity(89123);
            opCodes[PdfContentStreamOperatorType.BeginMarkedContent] = ActivatorEditor.ConnectActivity(89128);
            opCodes[PdfContentStreamOperatorType.BeginText] = ActivatorEditor.ConnectActivity(89135);
            opCodes[PdfContentStreamOperatorType.BeginCompatibilitySection] = ActivatorEditor.ConnectActivity(89140);
            opCodes[PdfContentStreamOperatorType.CCurveTo] = ActivatorEditor.ConnectActivity(89145);
            opCodes[PdfContentStreamOperatorType.ConcatenateMatrix] = ActivatorEditor.ConnectActivity(85483);
            opCodes[PdfContentStreamOperatorType.SetFillColorSpace] = ActivatorEditor.ConnectActivity(89148);
            opCodes[PdfContentStreamOperatorType.SetStrokeColorSpace] = ActivatorEditor.ConnectActivity(82914);
            opCodes[PdfContentStreamOperatorType.SetLineDashPattern] = ActivatorEditor.ConnectActivity(84482);
            opCodes[PdfContentStreamOperatorType.SetType3GlyphWidth] = ActivatorEditor.ConnectActivity(89153);
            opCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = ActivatorEditor.ConnectActivity(89158);
            opCodes[PdfContentStreamOperatorType.DisplayXObject] = ActivatorEditor.ConnectActivity(89163);
            opCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = ActivatorEditor.ConnectActivity(89168);
            opCodes[PdfContentStreamOperatorType.EndImage] = ActivatorEditor.ConnectActivity(89173);
            opCodes[PdfContentStreamOperatorType.EndMarkedContent] = ActivatorEditor.ConnectActivity(89178);
            opCodes[PdfContentStreamOperatorType.EndText] = ActivatorEditor.ConnectActivity(82904);
            opCodes[PdfContentStreamOperatorType.EndCompatibilitySection] = ActivatorEditor.ConnectActivity(89185);
            opCodes[PdfContentStreamOperatorType.FillNonZero] = ActivatorEditor.ConnectActivity(14903);
            opCodes[PdfContentStreamOperatorType.FillNonZero2] = ActivatorEditor.ConnectActivity(89190);
            opCodes[PdfContentStreamOperatorType.FillOddEven] = ActivatorEditor.ConnectActivity(89193);
            opCodes[PdfContentStreamOperatorType.SetGrayFill] = ActivatorEditor.ConnectActivity(84017);
            opCodes[PdfContentStreamOperatorType.SetGrayStroke] = ActivatorEditor.ConnectActivity(36072);
            opCodes[PdfContentStreamOperatorType.SetGraphicsState] = ActivatorEditor.ConnectActivity(89198);
            opCodes[PdfContentStreamOperatorType.CloseSubpath] = ActivatorEditor.ConnectActivity(89203);
            opCodes[PdfContentStreamOperatorType.SetFlatnessTolerance] = ActivatorEditor.ConnectActivity(78139);
            opCodes[PdfContentStreamOperatorType.BeginImageData] = ActivatorEditor.ConnectActivity(89206);
            opCodes[PdfContentStreamOperatorType.SetLineJoin] = ActivatorEditor.ConnectActivity(89211);
            opCodes[PdfContentStreamOperatorType.SetLineCap] = ActivatorEditor.ConnectActivity(89214);
            opCodes[PdfContentStreamOperatorType.SetCmykFill] = ActivatorEditor.ConnectActivity(89217);
            opCodes[PdfContentStreamOperatorType.SetCmykStroke] = ActivatorEditor.ConnectActivity(35350);
            opCodes[PdfContentStreamOperatorType.LineTo] = ActivatorEditor.ConnectActivity(89220);
            opCodes[PdfContentStreamOperatorType.MoveTo] = ActivatorEditor.ConnectActivity(78142);
            opCodes[PdfContentStreamOperatorType.SetMiterLimit] = ActivatorEditor.ConnectActivity(31684);
            opCodes[PdfContentStreamOperatorType.DefineMarkedContent] = ActivatorEditor.ConnectActivity(89223);
            opCodes[PdfContentStreamOperatorType.EndPath] = ActivatorEditor.ConnectActivity(89228);
            opCodes[PdfContentStreamOperatorType.SaveGraphicsState] = ActivatorEditor.ConnectActivity(89231);
            opCodes[PdfContentStreamOperatorType.RestoreGraphicsState] = ActivatorEditor.ConnectActivity(31687);
            opCodes[PdfContentStreamOperatorType.Rectangle] = ActivatorEditor.ConnectActivity(89234);
            opCodes[PdfContentStreamOperatorType.SetRgbFill] = ActivatorEditor.ConnectActivity(89239);
            opCodes[PdfContentStreamOperatorType.SetRgbStroke] = ActivatorEditor.ConnectActivity(89244);
            opCodes[PdfContentStreamOperatorType.SetRenderingIntent] = ActivatorEditor.ConnectActivity(89249);
            opCodes[PdfContentStreamOperatorType.CloseStroke] = ActivatorEditor.ConnectActivity(89254);
            opCodes[PdfContentStreamOperatorType.Stroke] = ActivatorEditor.ConnectActivity(82919);
            opCodes[PdfContentStreamOperatorType.SetFillColor] = ActivatorEditor.ConnectActivity(35477);
            opCodes[PdfContentStreamOperatorType.SetStrokeColor] = ActivatorEditor.ConnectActivity(35472);
            opCodes[PdfContentStreamOperatorType.SetFillColorN] = ActivatorEditor.ConnectActivity(36065);
            opCodes[PdfContentStreamOperatorType.SetStrokeColorN] = ActivatorEditor.ConnectActivity(36058);
            opCodes[PdfContentStreamOperatorType.SetShading] = ActivatorEditor.ConnectActivity(77139);
            opCodes[PdfContentStreamOperatorType.MoveStartNextTextLine] = ActivatorEditor.ConnectActivity(89257);
            opCodes[PdfContentStreamOperatorType.SetCharacterSpacing] = ActivatorEditor.ConnectActivity(89262);
            opCodes[PdfContentStreamOperatorType.MoveTextPosition] = ActivatorEditor.ConnectActivity(89267);
            opCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = ActivatorEditor.ConnectActivity(89272);
            opCodes[PdfContentStreamOperatorType.SetTextFontAndSize] = ActivatorEditor.ConnectActivity(89277);
            opCodes[PdfContentStreamOperatorType.ShowText] = ActivatorEditor.ConnectActivity(89282);
            opCodes[PdfContentStreamOperatorType.ShowText2] = ActivatorEditor.ConnectActivity(89287);
            opCodes[PdfContentStreamOperatorType.SetTextLeading] = ActivatorEditor.ConnectActivity(89292);
            opCodes[PdfContentStreamOperatorType.SetTextMatrix] = ActivatorEditor.ConnectActivity(89297);
            opCodes[PdfContentStreamOperatorType.SetTextRendering] = ActivatorEditor.ConnectActivity(89302);
            opCodes[PdfContentStreamOperatorType.SetTextRise] = ActivatorEditor.ConnectActivity(89307);
            opCodes[PdfContentStreamOperatorType.SetWordSpacing] = ActivatorEditor.ConnectActivity(89312);
            opCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling] = ActivatorEditor.ConnectActivity(89317);
            opCodes[PdfContentStreamOperatorType.VCurveTo] = ActivatorEditor.ConnectActivity(89322);
            opCodes[PdfContentStreamOperatorType.SetLineWidth] = ActivatorEditor.ConnectActivity(89325);
            opCodes[PdfContentStreamOperatorType.SetClipNonZero] = ActivatorEditor.ConnectActivity(89328);
            opCodes[PdfContentStreamOperatorType.SetClipEvenOdd] = ActivatorEditor.ConnectActivity(89331);
            opCodes[PdfContentStreamOperatorType.YCurveTo] = ActivatorEditor.ConnectActivity(84360);
            opCodes[PdfContentStreamOperatorType.ShowText3] = ActivatorEditor.ConnectActivity(84834);
            opCodes[PdfContentStreamOperatorType.ShowText4] = ActivatorEditor.ConnectActivity(89336);
        }

        /// <summary>
        /// Gets or sets object represents content stream and parent PDF document.
        /// </summary>
        public PdfContentStreamContainer Context
        {
            get
            {
                return this.context;
            }
            // Internal, so only code in this assembly can attach the operator to a container.
            internal set
            {
                this.context = value;
            }
        }

        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        public PdfContentStreamOperatorType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets the operator op code.
        /// </summary>
        public string OpCode
        {
            get
            {
                // Throws KeyNotFoundException if the current type has no table entry, for example
                // a value that RebuildResource cast from an unknown code.
                return PdfContentStreamOperator.opCodes[this.type];
            }
        }

        /// <summary>
        /// Writes only the op code. Overrides write their operands first and call this last, and an
        /// override that writes a name adds its own space byte first, because nothing here writes a
        /// separator.
        /// </summary>
        internal virtual void CloneAction(Stream stream)
        {
            DirectoryInvoker.ConnectActivity(stream, opCodes[type]);
        }

        /// <summary>
        /// Packs the characters big-endian in base 256: the last character is multiplied by 1, the
        /// one before it by 256, and so on. For character values 65 and 66 the result is 66 +
        /// 65*256 = 16706. An empty string gives 0, and a character above 255 spills into the next
        /// position.
        /// </summary>
        internal static PdfContentStreamOperatorType RebuildResource(string opCode)
        {
            int value = 0;
            int multiplier = 1;
            for (int i = opCode.Length - 1; i >= 0; i--)
            {
                value += opCode[i] * multiplier;
                multiplier *= 256;
            }
            // The cast does not check that the value names a defined member, so an unknown code
            // yields an undefined type value instead of an error.
            return (PdfContentStreamOperatorType)value;
        }

        /// <summary>
        /// Does the same lookup as OpCode, but for a type the caller supplies, and throws the same
        /// KeyNotFoundException when the type is missing.
        /// </summary>
        internal static string ResolveTextFile(PdfContentStreamOperatorType operatorType)
        {
            return opCodes[operatorType];
        }

        /// <summary>
        /// Uses the same packing as RebuildResource over the first length bytes, so bytes 65, 66
        /// with length 2 give 66 + 65*256 = 16706, the same as the string form. Length 0 gives 0,
        /// and a length greater than the buffer throws IndexOutOfRangeException.
        /// </summary>
        internal static PdfContentStreamOperatorType IncreasePage(byte[] opCode, int length)
        {
            int count = 0;
            int defaultWidth = 1;
            for (int i = length - 1; i >= 0; i--)
            {
                count += opCode[i] * defaultWidth;
                defaultWidth *= 256;
            }
            return (PdfContentStreamOperatorType)count;
        }
    }
}

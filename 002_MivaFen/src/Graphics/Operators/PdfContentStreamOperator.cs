/*
 * Maps operator types to their opcode text and back, and writes that text into a content stream. A
 * static table, filled once by the static constructor, links each operator type to its opcode
 * string. The Write methods of subclasses write their operands first and then call this class's
 * Write, which adds the opcode. For example, PdfLineToOperator writes its two numbers and then
 * "l". The two GetOperatorType overloads go the other way: they pack the characters of an opcode
 * into an integer and cast it to the operator type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the content stream operator.
	/// </summary>
	public class PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// Shared by all instances and only read after the static constructor fills it. Lookups use
		/// the indexer, so a type with no entry throws KeyNotFoundException in OpCode, Write and
		/// GetOperatorText.
		/// </summary>
		private static Dictionary<PdfContentStreamOperatorType, string> operatorCache;
		/// <summary>
		/// Null until internal code assigns it. PdfDisplayFormXObjectOperator.FormXObject reads it
		/// to find the resource dictionaries.
		/// </summary>
		private PdfContentStreamContainer context;
		private PdfContentStreamOperatorType type;

		#endregion

		/// <summary>
		/// Keys are matched by case, so "b" and "B" are separate types. BeginImageData maps to
		/// "ID", but PdfBeginImageDataOperator writes its whole BI, ID, EI block itself and never
		/// calls this class's Write.
		/// </summary>
		static PdfContentStreamOperator()
		{
			operatorCache = new Dictionary<PdfContentStreamOperatorType, string>();
			operatorCache[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = "b";
			operatorCache[PdfContentStreamOperatorType.FillNonZeroStroke] = "B";
			operatorCache[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = "b*";
			operatorCache[PdfContentStreamOperatorType.FillEvenOddStroke] = "B*";
			operatorCache[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = "BDC";
			operatorCache[PdfContentStreamOperatorType.BeginImage] = "BI";
			operatorCache[PdfContentStreamOperatorType.BeginMarkedContent] = "BMC";
			operatorCache[PdfContentStreamOperatorType.BeginText] = "BT";
			operatorCache[PdfContentStreamOperatorType.BeginCompatibilitySection] = "BX";
			operatorCache[PdfContentStreamOperatorType.CCurveTo] = "c";
			operatorCache[PdfContentStreamOperatorType.ConcatenateMatrix] = "cm";
			operatorCache[PdfContentStreamOperatorType.SetFillColorSpace] = "cs";
			operatorCache[PdfContentStreamOperatorType.SetStrokeColorSpace] = "CS";
			operatorCache[PdfContentStreamOperatorType.SetLineDashPattern] = "d";
			operatorCache[PdfContentStreamOperatorType.SetType3GlyphWidth] = "d0";
			operatorCache[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = "d1";
			operatorCache[PdfContentStreamOperatorType.DisplayXObject] = "Do";
			operatorCache[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = "DP";
			operatorCache[PdfContentStreamOperatorType.EndImage] = "EI";
			operatorCache[PdfContentStreamOperatorType.EndMarkedContent] = "EMC";
			operatorCache[PdfContentStreamOperatorType.EndText] = "ET";
			operatorCache[PdfContentStreamOperatorType.EndCompatibilitySection] = "EX";
			operatorCache[PdfContentStreamOperatorType.FillNonZero] = "f";
			operatorCache[PdfContentStreamOperatorType.FillNonZero2] = "F";
			operatorCache[PdfContentStreamOperatorType.FillOddEven] = "f*";
			operatorCache[PdfContentStreamOperatorType.SetGrayFill] = "g";
			operatorCache[PdfContentStreamOperatorType.SetGrayStroke] = "G";
			operatorCache[PdfContentStreamOperatorType.SetGraphicsState] = "gs";
			operatorCache[PdfContentStreamOperatorType.CloseSubpath] = "h";
			operatorCache[PdfContentStreamOperatorType.SetFlatnessTolerance] = "i";
			operatorCache[PdfContentStreamOperatorType.BeginImageData] = "ID";
			operatorCache[PdfContentStreamOperatorType.SetLineJoin] = "j";
			operatorCache[PdfContentStreamOperatorType.SetLineCap] = "J";
			operatorCache[PdfContentStreamOperatorType.SetCmykFill] = "k";
			operatorCache[PdfContentStreamOperatorType.SetCmykStroke] = "K";
			operatorCache[PdfContentStreamOperatorType.LineTo] = "l";
			operatorCache[PdfContentStreamOperatorType.MoveTo] = "m";
			operatorCache[PdfContentStreamOperatorType.SetMiterLimit] = "M";
			operatorCache[PdfContentStreamOperatorType.DefineMarkedContent] = "MP";
			operatorCache[PdfContentStreamOperatorType.EndPath] = "n";
			operatorCache[PdfContentStreamOperatorType.SaveGraphicsState] = "q";
			operatorCache[PdfContentStreamOperatorType.RestoreGraphicsState] = "Q";
			operatorCache[PdfContentStreamOperatorType.Rectangle] = "re";
			operatorCache[PdfContentStreamOperatorType.SetRgbFill] = "rg";
			operatorCache[PdfContentStreamOperatorType.SetRgbStroke] = "RG";
			operatorCache[PdfContentStreamOperatorType.SetRenderingIntent] = "ri";
			operatorCache[PdfContentStreamOperatorType.CloseStroke] = "s";
			operatorCache[PdfContentStreamOperatorType.Stroke] = "S";
			operatorCache[PdfContentStreamOperatorType.SetFillColor] = "sc";
			operatorCache[PdfContentStreamOperatorType.SetStrokeColor] = "SC";
			operatorCache[PdfContentStreamOperatorType.SetFillColorN] = "scn";
			operatorCache[PdfContentStreamOperatorType.SetStrokeColorN] = "SCN";
			operatorCache[PdfContentStreamOperatorType.SetShading] = "sh";
			operatorCache[PdfContentStreamOperatorType.MoveStartNextTextLine] = "T*";
			operatorCache[PdfContentStreamOperatorType.SetCharacterSpacing] = "Tc";
			operatorCache[PdfContentStreamOperatorType.MoveTextPosition] = "Td";
			operatorCache[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = "TD";
			operatorCache[PdfContentStreamOperatorType.SetTextFontAndSize] = "Tf";
			operatorCache[PdfContentStreamOperatorType.ShowText] = "Tj";
			operatorCache[PdfContentStreamOperatorType.ShowText2] = "TJ";
			operatorCache[PdfContentStreamOperatorType.SetTextLeading] = "TL";
			operatorCache[PdfContentStreamOperatorType.SetTextMatrix] = "Tm";
			operatorCache[PdfContentStreamOperatorType.SetTextRendering] = "Tr";
			operatorCache[PdfContentStreamOperatorType.SetTextRise] = "Ts";
			operatorCache[PdfContentStreamOperatorType.SetWordSpacing] = "Tw";
			operatorCache[PdfContentStreamOperatorType.SetTextHorizontalScaling] = "Tz";
			operatorCache[PdfContentStreamOperatorType.VCurveTo] = "v";
			operatorCache[PdfContentStreamOperatorType.SetLineWidth] = "w";
			operatorCache[PdfContentStreamOperatorType.SetClipNonZero] = "W";
			operatorCache[PdfContentStreamOperatorType.SetClipEvenOdd] = "W*";
			operatorCache[PdfContentStreamOperatorType.YCurveTo] = "y";
			operatorCache[PdfContentStreamOperatorType.ShowText3] = "'";
			operatorCache[PdfContentStreamOperatorType.ShowText4] = "\"";
		}

		/// <summary>
		/// Creates an instance of PdfContentStreamOperator class.
		/// </summary>
		public PdfContentStreamOperator(PdfContentStreamOperatorType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Gets the PDF Content Stream Container.
		/// </summary>
		public PdfContentStreamContainer Context
		{
			get { return context; }
			internal set { context = value; }
		}

		/// <summary>
		/// Gets and sets the type of operator.
		/// </summary>
		public PdfContentStreamOperatorType Type
		{
			get { return type; }
			// Changing Type changes the opcode written by the base Write, but not the
			// operands a subclass writes.
			set { type = value; }
		}

		/// <summary>
		/// Gets OpCode.
		/// </summary>
		public string OpCode
		{
			// Throws KeyNotFoundException if Type was set to a value the table does not map.
			get { return operatorCache[type]; }
		}

		internal virtual void Write(Stream output)
		{
			// Writes only the opcode and adds no separator of its own. A subclass that writes
			// operands must do so before calling this method so that the opcode follows them.
			ContentStreamWriter.WriteText(output, operatorCache[type]);
		}

		/// <summary>
		/// Treats the opcode as a big-endian number in base 256, one character per byte. For
		/// example, "cm" gives 0x63 * 256 + 0x6D = 0x636D. An empty string gives 0.
		/// </summary>
		internal static PdfContentStreamOperatorType GetOperatorType(string opcode)
		{
			int intValue = 0;
			int mul = 1;

			// Walks from the last character to the first, so the last character lands in the
			// lowest byte and each earlier one is shifted up by 256. More than four characters run
			// past what an int can hold.
			for (int index = opcode.Length - 1; index >= 0; --index)
			{
				intValue += opcode[index] * mul;
				mul *= 256;
			}

			// The cast does not check that a member with this value exists. An unknown opcode
			// yields an unnamed enum value instead of throwing.
			return (PdfContentStreamOperatorType)intValue;
		}

		internal static string GetOperatorText(PdfContentStreamOperatorType type)
		{
			return operatorCache[type];
		}

		/// <summary>
		/// Same packing as the string overload, but over the first length bytes of a buffer. length must
		/// not exceed opcode.Length.
		/// </summary>
		internal static PdfContentStreamOperatorType GetOperatorType(byte[] opcode, int length)
		{
			int intValue = 0;
			int mul = 1;

			// Uses the same packing, so bytes {0x42, 0x54} with length 2 give 0x4254, the same
			// value the string overload gives for "BT".
			for (int index = length - 1; index >= 0; --index)
			{
				intValue += opcode[index] * mul;
				mul *= 256;
			}

			return (PdfContentStreamOperatorType)intValue;
		}

	}
}

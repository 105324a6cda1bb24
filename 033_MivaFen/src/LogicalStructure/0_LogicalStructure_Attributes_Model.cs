/*
 * Two attribute classes expose structure-element attribute entries as typed properties. Each
 * property reads and writes one key of the CosDictionary inherited from
 * PdfStructureElementAttribute, and the classes keep no other state. Getters fall back to a fixed
 * default when the key is missing or holds a different COS type. Setters replace the entry with a
 * newly built COS object. Enum-valued properties pass the stored string and a default to
 * TeltanexQueue.RemoveProject, and write a name built from a slash plus the enum member's name.
 * Properties do not depend on each other, so they can be set in any order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Layout attribute whose properties all share the same dictionary, so a getter reads back
	/// exactly what the matching setter last wrote, subject to the defaults and substitutions noted
	/// below.
	/// </summary>
	public class PdfStandardLayoutAttribute : PdfStructureElementAttribute
	{

		public PdfStandardLayoutAttribute()
		{
			// The constructor stores PdfNames.Layout under PdfNames.O before any property is
			// touched, so even an attribute with no other entries carries it.
			CosDictionary[PdfNames.O] = PdfNames.Layout;
		}

		public PdfStandardLayoutPlacement Placement
		{
			get
			{
				// The stored string, or an empty string when the key is absent, goes to
				// TeltanexQueue.RemoveProject with Block as the fallback; the other enum
				// properties repeat this pattern with their own defaults.
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.Placement, ""), PdfStandardLayoutPlacement.Block);
			}
			set
			{
				// Enum ToString yields the member name, so the written name is a slash followed by
				// that name; renaming an enum member changes what ends up in the dictionary.
				CosDictionary[PdfNames.Placement] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardLayoutWritingMode WritingMode
		{
			get
			{
				// Returned when the key is missing or holds any string other than the eight names
				// recognised below.
				PdfStandardLayoutWritingMode result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;

				string writingMode = CosDictionary.GetKeyValueAsString(PdfNames.WritingMode, "");
				if (writingMode != null)
				{
					// Every recognised name is a slash plus four letters, five characters in all,
					// so any other length skips the comparisons and keeps the default.
					switch (writingMode.Length)
					{
						case 5:
							// The character after the slash picks a pair of candidates; for
							// example "/TbLr" has 'T' at index 1, fails "/TbRl" and matches the
							// second test, giving TopToBottomLeftToRight.
							switch (writingMode[1])
							{
								case 'L' :

									if (writingMode == "/LrTb")
									{
										result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
									}
									else if (writingMode == "/LrBt")
									{
										result = PdfStandardLayoutWritingMode.LeftToRightBottomToTop;
									}

									break;

								case 'R' :

									if (writingMode == "/RlTb")
									{
										result = PdfStandardLayoutWritingMode.RightToLeftTopToBottom;
									}
									else if (writingMode == "/RlBt")
									{
										result = PdfStandardLayoutWritingMode.RightToLeftBottomToTop;
									}

									break;
								case 'T' :

									if (writingMode == "/TbRl")
									{
										result = PdfStandardLayoutWritingMode.TopToBottomRightToLeft;
									}
									else if (writingMode == "/TbLr")
									{
										result = PdfStandardLayoutWritingMode.TopToBottomLeftToRight;
									}

									break;

								case 'B':

									if (writingMode == "/BtRl")
									{
										result = PdfStandardLayoutWritingMode.BottomToTopRightToLeft;
									}
									else if (writingMode == "/BtLr")
									{
										result = PdfStandardLayoutWritingMode.BottomToTopLeftToRight;
									}

									break;

							}


							break;

					}


				}

				return result;
			}
			set
			{
				// Starting value for the setter: an enum value not listed in the switch, such as
				// an integer cast to the enum, is written as /LrTb.
				string mode = "/LrTb";

				switch (value)
				{
					case PdfStandardLayoutWritingMode.LeftToRightTopToBottom:

						mode = "/LrTb";

						break;

					case PdfStandardLayoutWritingMode.RightToLeftTopToBottom:

						mode = "/RlTb";

						break;

					case PdfStandardLayoutWritingMode.TopToBottomRightToLeft:

						mode = "/TbRl";

						break;

					case PdfStandardLayoutWritingMode.TopToBottomLeftToRight:

						mode = "/TbLr";

						break;

					case PdfStandardLayoutWritingMode.LeftToRightBottomToTop:

						mode = "/LrBt";

						break;

					case PdfStandardLayoutWritingMode.RightToLeftBottomToTop:

						mode = "/RlBt";

						break;

					case PdfStandardLayoutWritingMode.BottomToTopRightToLeft:

						mode = "/BtRl";

						break;

					case PdfStandardLayoutWritingMode.BottomToTopLeftToRight:

						mode = "/BtLr";

						break;

				}

				CosDictionary[PdfNames.WritingMode] = new PdfCosName(mode);
			}
		}

		public PdfRgbColor BackgroundColor
		{
			get
			{
				// Null is returned unless the entry is an array of exactly three elements; a
				// missing key, a non-array or an array of another length all give null.
				PdfRgbColor result = null;

				PdfCosArray colorArray = CosDictionary[PdfNames.BackgroundColor] as PdfCosArray;

				if (colorArray != null)
				{
					if (colorArray.Length == 3)
					{
						double[] colors = colorArray.DisableDeployment();
						// Each component is scaled from the 0 to 1 range to a byte with rounding:
						// 0.5 gives 128.0 and becomes 128, 0.2 gives 51.5 and becomes 51, 1.0
						// gives 255.5 and becomes 255.
						result = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
					}
				}

				return result;
			}
			set
			{
				// A null colour stores null under the key; otherwise the array is built from
				// value.RebuildAssembly.
				CosDictionary[PdfNames.BackgroundColor] = (value != null) ? new PdfCosArray(value.RebuildAssembly) : null;
			}
		}

		public PdfRgbColor BorderColor
		{
			get
			{
				PdfRgbColor result = null;

				PdfCosArray colorArray = CosDictionary[PdfNames.BorderColor] as PdfCosArray;
				if (colorArray != null)
				{
					if (colorArray.Length == 3)
					{
						double[] colors = colorArray.DisableDeployment();
						// Same three-element check and rounding as BackgroundColor.
						result = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
					}
				}

				return result;
			}
			set
			{
				CosDictionary[PdfNames.BorderColor] = (value != null) ? new PdfCosArray(value.RebuildAssembly) : null;
			}
		}

		public PdfStandardLayoutBorderStyle BorderStyle
		{
			get
			{
				// Same pattern as Placement, with None returned when the name is missing or not
				// recognised.
				return TeltanexQueue.RemoveProject<PdfStandardLayoutBorderStyle>(CosDictionary.GetKeyValueAsString(PdfNames.BorderStyle, ""), PdfStandardLayoutBorderStyle.None);
			}
			set
			{
				CosDictionary[PdfNames.BorderStyle] = new PdfCosName("/" + value);
			}
		}

		public double BorderThickness
		{
			get
			{
				// The numeric properties that follow return 0 when the key is absent or holds
				// anything other than a PdfCosNumber.
				double thickness = 0;

				PdfCosNumber cosThickness = CosDictionary[PdfNames.BorderThickness] as PdfCosNumber;
				if (cosThickness != null)
				{
					thickness = cosThickness.Value;
				}

				return thickness;
			}
			set
			{
				CosDictionary[PdfNames.BorderThickness] = new PdfCosNumber(value);
			}
		}

		public double Padding
		{
			get
			{
				double padding = 0;

				PdfCosNumber cosPadding = CosDictionary[PdfNames.Padding] as PdfCosNumber;
				if (cosPadding != null)
				{
					padding = cosPadding.Value;
				}

				return padding;
			}
			set
			{
				CosDictionary[PdfNames.Padding] = new PdfCosNumber(value);
			}
		}

		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor result = null;

				PdfCosArray colorArray = CosDictionary[PdfNames.Color] as PdfCosArray;
				if (colorArray != null)
				{
					if (colorArray.Length == 3)
					{
						double[] colors = colorArray.DisableDeployment();
						// Same conversion as BackgroundColor; a two- or four-element array still
						// yields null.
						result = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
					}
				}
				return result;
			}
			set
			{
				CosDictionary[PdfNames.Color] = (value != null) ? new PdfCosArray(value.RebuildAssembly) : null;
			}
		}

		public double SpaceBefore
		{
			get
			{
				double space = 0;

				PdfCosNumber cosSpace = CosDictionary[PdfNames.SpaceBefore] as PdfCosNumber;
				if (cosSpace != null)
				{
					space = cosSpace.Value;
				}

				return space;
			}
			set
			{
				CosDictionary[PdfNames.SpaceBefore] = new PdfCosNumber(value);
			}
		}

		public double SpaceAfter
		{
			get
			{
				double space = 0;

				PdfCosNumber cosSpace = CosDictionary[PdfNames.SpaceAfter] as PdfCosNumber;
				if (cosSpace != null)
				{
					space = cosSpace.Value;
				}

				return space;
			}
			set
			{
				CosDictionary[PdfNames.SpaceAfter] = new PdfCosNumber(value);
			}
		}

		public double StartIndent
		{
			get
			{
				double indent = 0;

				PdfCosNumber cosIndent = CosDictionary[PdfNames.StartIndent] as PdfCosNumber;
				if (cosIndent != null)
				{
					indent = cosIndent.Value;
				}

				return indent;
			}
			set
			{
				CosDictionary[PdfNames.StartIndent] = new PdfCosNumber(value);
			}

		}

		public double EndIndent
		{
			get
			{
				double indent = 0;

				PdfCosNumber cosIndent = CosDictionary[PdfNames.EndIndent] as PdfCosNumber;
				if (cosIndent != null)
				{
					indent = cosIndent.Value;
				}

				return indent;
			}
			set
			{
				CosDictionary[PdfNames.EndIndent] = new PdfCosNumber(value);
			}
		}

		public double TextIndent
		{
			get
			{
				double indent = 0;

				PdfCosNumber cosIndent = CosDictionary[PdfNames.TextIndent] as PdfCosNumber;
				if (cosIndent != null)
				{
					indent = cosIndent.Value;
				}

				return indent;
			}
			set
			{
				CosDictionary[PdfNames.TextIndent] = new PdfCosNumber(value);
			}
		}

		public PdfStandardLayoutTextAlign TextAlign
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.TextAlign, ""), PdfStandardLayoutTextAlign.Start);
			}
			set
			{
				CosDictionary[PdfNames.TextAlign] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardRectangle BoundingBox
		{
			get
			{
				PdfStandardRectangle result = null;

				PdfCosArray bboxArray = CosDictionary[PdfNames.BBox] as PdfCosArray;
				if (bboxArray != null)
				{
					// Only a four-element array produces a rectangle, built from the doubles that
					// DisableDeployment returns; any other shape gives null.
					if (bboxArray.Length == 4)
					{
						result = new PdfStandardRectangle(bboxArray.DisableDeployment());
					}
				}

				return result;
			}
			set
			{
				// A null rectangle stores null; otherwise the object from value.UnregisterClient
				// is stored.
				CosDictionary[PdfNames.BBox] = (value != null) ? value.UnregisterClient : null;
			}
		}

		public double Width
		{
			get
			{
				// -1 means there is no numeric width: it is returned both when the key is missing
				// and when the setter stored /Auto.
				double width = -1;

				PdfCosNumber cosWidth = CosDictionary[PdfNames.Width] as PdfCosNumber;
				if (cosWidth != null)
				{
					width = cosWidth.Value;
				}


				return width;
			}
			set
			{
				// Any negative value is written as the name /Auto rather than as a number, so
				// setting -5 and reading it back gives -1, not -5.
				if (value < 0)
				{
					CosDictionary[PdfNames.Width] = new PdfCosName("/Auto");
				}
				else
				{
					CosDictionary[PdfNames.Width] = new PdfCosNumber(value);
				}
			}
		}

		public double Height
		{
			get
			{
				// Height follows the same -1 and /Auto convention as Width.
				double height = -1;

				PdfCosNumber cosHeight = CosDictionary[PdfNames.Height] as PdfCosNumber;
				if (cosHeight != null)
				{
					height = cosHeight.Value;
				}


				return height;
			}
			set
			{
				if (value < 0)
				{
					CosDictionary[PdfNames.Height] = new PdfCosName("/Auto");
				}
				else
				{
					CosDictionary[PdfNames.Height] = new PdfCosNumber(value);
				}
			}
		}

		public PdfStandardLayoutBlockAlign BlockAlign
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.BlockAlign, ""), PdfStandardLayoutBlockAlign.Before);
			}
			set
			{
				CosDictionary[PdfNames.BlockAlign] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardLayoutInlineAlign InlineAlign
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.InlineAlign, ""), PdfStandardLayoutInlineAlign.Start);
			}
			set
			{
				CosDictionary[PdfNames.InlineAlign] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardLayoutBorderStyle TableCellBorderStyle
		{
			get
			{
				// Same lookup as BorderStyle but under the TBorderStyle key, defaulting to None.
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.TBorderStyle, ""), PdfStandardLayoutBorderStyle.None);
			}
			set
			{
				CosDictionary[PdfNames.TBorderStyle] = new PdfCosName("/" + value);
			}
		}

		public double TableCellPadding
		{
			get
			{
				double padding = 0;
				PdfCosNumber cosPadding = CosDictionary[PdfNames.TPadding] as PdfCosNumber;
				if (cosPadding != null)
				{
					padding = cosPadding.Value;
				}

				return padding;
			}
			set
			{
				CosDictionary[PdfNames.TPadding] = new PdfCosNumber(value);
			}
		}

		public double BaselineShift
		{
			get
			{
				double shift = 0;
				PdfCosNumber cosShift = CosDictionary[PdfNames.BaselineShift] as PdfCosNumber;
				if (cosShift != null)
				{
					shift = cosShift.Value;
				}

				return shift;
			}
			set
			{
				CosDictionary[PdfNames.BaselineShift] = new PdfCosNumber(value);
			}
		}

		public double LineHeight
		{
			get
			{
				// A name entry reads back as -1, whether the setter wrote /Normal or /Auto.
				double height = -1;
				PdfCosNumber cosHeight = CosDictionary[PdfNames.LineHeight] as PdfCosNumber;
				if (cosHeight != null)
				{
					height = cosHeight.Value;
				}

				return height;

			}
			set
			{
				// Three bands: values of -2 or below write /Normal, values above -2 up to 0 (for
				// example -1 or 0) write /Auto, and positive values are stored as numbers. Reading
				// -1 from the getter and setting it again therefore writes /Auto.
				if (value <= -2)
				{
					CosDictionary[PdfNames.LineHeight] = new PdfCosName("/Normal");
				}
				else if (value <= 0)
				{
					CosDictionary[PdfNames.LineHeight] = new PdfCosName("/Auto");
				}
				else
				{
					CosDictionary[PdfNames.LineHeight] = new PdfCosNumber(value);
				}

			}
		}

		public PdfStandardLayoutTextPosition TextPosition
		{
			get
			{
				PdfStandardLayoutTextPosition result = PdfStandardLayoutTextPosition.Normal;

				string position = CosDictionary.GetKeyValueAsString(PdfNames.TextPosition, "");

				// Only the exact names /Sub, /Sup and /Normal are recognised; any other string,
				// including the empty default, leaves Normal.
				switch (position)
				{
					case "/Sub":

						result = PdfStandardLayoutTextPosition.Subscript;

						break;

					case "/Sup":

						result = PdfStandardLayoutTextPosition.Superscript;

						break;

					case "/Normal":

						result = PdfStandardLayoutTextPosition.Normal;

						break;

				}

				return result;
			}
			set
			{
				// An enum value outside the three cases below is written as /Normal.
				string position = "/Normal";
				switch (value)
				{
					case PdfStandardLayoutTextPosition.Normal:

						position = "/Normal";

						break;

					case PdfStandardLayoutTextPosition.Subscript:

						position = "/Sub";

						break;

					case PdfStandardLayoutTextPosition.Superscript:

						position = "/Sup";

						break;

				}
				CosDictionary[PdfNames.TextPosition] = new PdfCosName(position);
			}
		}

		public PdfRgbColor TextDecorationColor
		{
			get
			{
				PdfRgbColor result = null;

				PdfCosArray colorArray = CosDictionary[PdfNames.TextDecorationColor] as PdfCosArray;
				if (colorArray != null)
				{
					if (colorArray.Length == 3)
					{
						double[] colors = colorArray.DisableDeployment();
						// Same three-element check and rounding as BackgroundColor.
						result = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
					}
				}


				return result;
			}
			set
			{
				CosDictionary[PdfNames.TextDecorationColor] = (value != null) ? new PdfCosArray(value.RebuildAssembly) : null;
			}
		}

		public double TextDecorationThickness
		{
			get
			{
				double thickness = 0;
				PdfCosNumber cosThickness = CosDictionary[PdfNames.TextDecorationThickness] as PdfCosNumber;
				if (cosThickness != null)
				{
					thickness = cosThickness.Value;
				}

				return thickness;
			}
			set
			{
				// Negative thicknesses are clamped, so setting -0.5 stores 0.
				if (value < 0)
				{
					value = 0;
				}
				CosDictionary[PdfNames.TextDecorationThickness] = new PdfCosNumber(value);
			}
		}

		public PdfStandardLayoutTextDecorationType TextDecorationType
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.TextDecorationType, ""), PdfStandardLayoutTextDecorationType.None);
			}
			set
			{
				CosDictionary[PdfNames.TextDecorationType] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardLayoutRubyAlign RubyAlign
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.RubyAlign, ""), PdfStandardLayoutRubyAlign.Distribute);
			}
			set
			{
				CosDictionary[PdfNames.RubyAlign] = new PdfCosName("/" + value);
			}
		}

		public PdfStandardLayoutRubyPosition RubyPosition
		{
			get
			{
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.RubyPosition, ""), PdfStandardLayoutRubyPosition.Before);
			}
			set
			{
				CosDictionary[PdfNames.RubyPosition] = new PdfCosName("/" + value);
			}
		}

		public int GlyphOrientationVertical
		{
			get
			{
				int result = -1;

				PdfCosNumber cosOrientation = CosDictionary[PdfNames.GlyphOrientationVertical] as PdfCosNumber;

				if (cosOrientation != null)
				{
					// The cast drops any fractional part, so a stored 90.7 reads as 90; a missing
					// or non-numeric entry gives -1.
					result = (int)cosOrientation.Value;
				}

				return result;
			}
			set
			{
				// Negative values are written as /Auto, which the getter then reports as -1.
				if (value < 0)
				{

					CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosName("/Auto");
				}
				else
				{

					CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosNumber(value);
				}
			}
		}

		public int ColumnCount
		{
			get
			{
				// One column is assumed when the key is absent or not a number; a fractional count
				// is truncated by the cast.
				int count = 1;

				PdfCosNumber cosCount = CosDictionary[PdfNames.ColumnCount] as PdfCosNumber;
				if (cosCount != null)
				{
					count = (int)cosCount.Value;
				}
				return count;
			}
			set
			{
				// Values below 1 store null under the key, after which the getter again reports
				// the default of 1.
				CosDictionary[PdfNames.ColumnCount] = (value < 1) ? null : new PdfCosNumber(value);
			}
		}

		public double ColumnGap
		{
			get
			{
				// The gap defaults to 1, not 0, when the key is absent or not a number.
				double gap = 1;

				PdfCosNumber cosGap = CosDictionary[PdfNames.ColumnGap] as PdfCosNumber;
				if (cosGap != null)
				{
					gap = cosGap.Value;
				}

				return gap;
			}
			set
			{
				CosDictionary[PdfNames.ColumnGap] = new PdfCosNumber(value);
			}
		}

		public double[] ColumnWidths
		{
			get
			{
				double[] result = null;

				// The entry may be a single number or an array: a number becomes a one-element
				// array, an array is returned through DisableDeployment, and anything else gives
				// null.
				PdfCosNumber oneWidth = CosDictionary[PdfNames.ColumnWidths] as PdfCosNumber;
				if (oneWidth != null)
				{
					result = new double[] { oneWidth.Value };
				}
				else
				{
					PdfCosArray widths = CosDictionary[PdfNames.ColumnWidths] as PdfCosArray;
					if (widths != null)
					{
						result = widths.DisableDeployment();
					}
				}

				return result;
			}
			set
			{
				// Mirrors the getter: null or empty stores null, one width is stored as a plain
				// number and two or more as an array, so {12} is written as 12 and read back as
				// {12}.
				if (value == null || value.Length == 0)
				{
					CosDictionary[PdfNames.ColumnWidths] = null;
				}
				else if (value.Length == 1)
				{
					CosDictionary[PdfNames.ColumnWidths] = new PdfCosNumber(value[0]);
				}
				else
				{
					CosDictionary[PdfNames.ColumnWidths] = new PdfCosArray(value);
				}
			}
		}

	}

	/// <summary>
	/// List attribute that shares the same dictionary-backed pattern as the layout attribute.
	/// </summary>
	public class PdfStandardListAttribute : PdfStructureElementAttribute
	{

		public PdfStandardListAttribute()
		{
			// Stores PdfNames.List under PdfNames.O at construction.
			CosDictionary[PdfNames.O] = PdfNames.List;
		}

		public PdfStandardListNumbering ListNumbering
		{
			get
			{
				// Falls back to None when the name is missing or not recognised.
				return TeltanexQueue.RemoveProject(CosDictionary.GetKeyValueAsString(PdfNames.ListNumbering, ""), PdfStandardListNumbering.None);
			}
			set
			{
				CosDictionary[PdfNames.ListNumbering] = new PdfCosName("/" + value);
			}
		}

		public bool IsContinuedList
		{
			get
			{
				// Reports false when the key is absent.
				return CosDictionary.GetKeyValueAsBool(PdfNames.ContinuedList, false);
			}
			set
			{
				CosDictionary[PdfNames.ContinuedList] = new PdfCosBoolean(value);
			}
		}

		public string ContinuedFrom
		{
			get
			{
				// Null, not an empty string, is the default, so a missing entry can be told apart
				// from an empty one.
				return CosDictionary.GetKeyValueAsString(PdfNames.ContinuedFrom, null);
			}
			set
			{
				// Assigning null stores null under the key; any other string is wrapped in a
				// PdfCosString.
				CosDictionary[PdfNames.ContinuedFrom] = (value != null) ? new PdfCosString(value) : null;
			}
		}

	}


}

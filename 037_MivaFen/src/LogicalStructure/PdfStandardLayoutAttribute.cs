/*
 * Exposes the layout attributes of a structure element as typed properties over the attribute
 * dictionary `CosDictionary` inherited from the base class. Every property reads and writes one
 * key directly, so the dictionary is the only state and calls need no set order after
 * construction. Name-valued keys go through `EnumHelper.ParseName` with a per-property default, or
 * through explicit switch tables for writing mode and text position. Colours are three-number
 * arrays scaled to bytes. Several numeric keys use negative sentinels that the setters turn into
 * `/Auto` or `/Normal` names.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// No fields are cached here, so a getter always reflects the current dictionary entry,
	/// including entries written by other code that shares the same dictionary.
	/// </summary>
	public class PdfStandardLayoutAttribute : PdfStructureElementAttribute
	{

		public PdfStandardLayoutAttribute() : base()
		{
			// The constructor writes the owner key `/O` as `Layout`, so every instance built
			// through this constructor is tagged as a layout attribute before any property is set.
			CosDictionary[PdfNames.O] = PdfNames.Layout;
		}

		public PdfStandardLayoutPlacement Placement
		{
			// A missing key yields the empty string, and `Block` is passed as the default for
			// `ParseName`.
			get { return EnumHelper.ParseName<PdfStandardLayoutPlacement>(CosDictionary.GetKeyValueAsString(PdfNames.Placement, ""), PdfStandardLayoutPlacement.Block); }
			// The enum member name is written verbatim after a slash, for example `Block` becomes
			// `/Block`. Renaming an enum member therefore changes the name written to the file.
			set { CosDictionary[PdfNames.Placement] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardLayoutWritingMode WritingMode
		{
			get
			{
				PdfStandardLayoutWritingMode result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
				string writingModeName = CosDictionary.GetKeyValueAsString(PdfNames.WritingMode, "");
				// The string read back includes the leading slash, which is why each case label
				// carries one. A missing key (empty string) or a name not listed here leaves
				// `result` at `LeftToRightTopToBottom`.
				switch (writingModeName)
				{
					case "/LrTb":
						result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
						break;
					case "/RlTb":
						result = PdfStandardLayoutWritingMode.RightToLeftTopToBottom;
						break;
					case "/TbRl":
						result = PdfStandardLayoutWritingMode.TopToBottomRightToLeft;
						break;
					case "/TbLr":
						result = PdfStandardLayoutWritingMode.TopToBottomLeftToRight;
						break;
					case "/LrBt":
						result = PdfStandardLayoutWritingMode.LeftToRightBottomToTop;
						break;
					case "/RlBt":
						result = PdfStandardLayoutWritingMode.RightToLeftBottomToTop;
						break;
					case "/BtRl":
						result = PdfStandardLayoutWritingMode.BottomToTopRightToLeft;
						break;
					case "/BtLr":
						result = PdfStandardLayoutWritingMode.BottomToTopLeftToRight;
						break;
				}
				return result;
			}
			set
			{
				// This table mirrors the getter's table in reverse, so each of the eight enum
				// values round-trips. Any value not covered falls through with `/LrTb`.
				string writingModeName = "/LrTb";
				switch (value)
				{
					case PdfStandardLayoutWritingMode.LeftToRightTopToBottom:
						writingModeName = "/LrTb";
						break;
					case PdfStandardLayoutWritingMode.RightToLeftTopToBottom:
						writingModeName = "/RlTb";
						break;
					case PdfStandardLayoutWritingMode.TopToBottomRightToLeft:
						writingModeName = "/TbRl";
						break;
					case PdfStandardLayoutWritingMode.TopToBottomLeftToRight:
						writingModeName = "/TbLr";
						break;
					case PdfStandardLayoutWritingMode.LeftToRightBottomToTop:
						writingModeName = "/LrBt";
						break;
					case PdfStandardLayoutWritingMode.RightToLeftBottomToTop:
						writingModeName = "/RlBt";
						break;
					case PdfStandardLayoutWritingMode.BottomToTopRightToLeft:
						writingModeName = "/BtRl";
						break;
					case PdfStandardLayoutWritingMode.BottomToTopLeftToRight:
						writingModeName = "/BtLr";
						break;
				}
				CosDictionary[PdfNames.WritingMode] = new PdfCosName(writingModeName);
			}
		}

		public PdfRgbColor BackgroundColor
		{
			get
			{
				PdfRgbColor result = null;
				// The `as` cast gives null both when the key is absent and when it holds something
				// other than an array, and either case returns null.
				PdfCosArray cosBackgroundColor = CosDictionary[PdfNames.BackgroundColor] as PdfCosArray;
				if (cosBackgroundColor != null)
				{
					// Only three-component arrays are converted. An array of any other length,
					// such as one or four numbers, also yields null.
					if (cosBackgroundColor.Length == 3)
					{
						double[] rgb = cosBackgroundColor.ToDoubleArray();
						// Each 0..1 component is scaled to 0..255 and rounded by adding 0.5 before
						// the truncating byte cast. For example, 0.5 gives 127.5 + 0.5 = 128, and
						// 1.0 gives 255.5, which truncates to 255.
						result = new PdfRgbColor((byte)((255 * rgb[0]) + 0.5), (byte)((255 * rgb[1]) + 0.5), (byte)((255 * rgb[2]) + 0.5));
					}
				}
				return result;
			}
			// The setter stores the colour's normalized components as a new array. A null colour
			// assigns null to the entry.
			set { CosDictionary[PdfNames.BackgroundColor] = (value != null) ? new PdfCosArray(value.NormalizedComponents) : null; }
		}

		public PdfRgbColor BorderColor
		{
			get
			{
				PdfRgbColor result = null;
				// This getter uses the same rule as `BackgroundColor`: only a three-number array
				// becomes a colour, and anything else returns null.
				PdfCosArray cosBorderColor = CosDictionary[PdfNames.BorderColor] as PdfCosArray;
				if (cosBorderColor != null)
				{
					if (cosBorderColor.Length == 3)
					{
						double[] rgb = cosBorderColor.ToDoubleArray();
						result = new PdfRgbColor((byte)((255 * rgb[0]) + 0.5), (byte)((255 * rgb[1]) + 0.5), (byte)((255 * rgb[2]) + 0.5));
					}
				}
				return result;
			}
			set { CosDictionary[PdfNames.BorderColor] = (value != null) ? new PdfCosArray(value.NormalizedComponents) : null; }
		}

		public PdfStandardLayoutBorderStyle BorderStyle
		{
			// When the key is absent, `None` is the default passed for parsing.
			// `TableCellBorderStyle` shares the same enum and default under a separate key.
			get { return EnumHelper.ParseName<PdfStandardLayoutBorderStyle>(CosDictionary.GetKeyValueAsString(PdfNames.BorderStyle, ""), PdfStandardLayoutBorderStyle.None); }
			set { CosDictionary[PdfNames.BorderStyle] = new PdfCosName("/" + value.ToString()); }
		}

		public double BorderThickness
		{
			get
			{
				double result = 0;
				// The getter returns 0 when the key is missing or does not hold a number.
				// `Padding`, the spacing, indent, baseline-shift and table-padding getters below
				// follow this same pattern.
				PdfCosNumber cosBorderThickness = CosDictionary[PdfNames.BorderThickness] as PdfCosNumber;
				if (cosBorderThickness != null)
				{
					result = cosBorderThickness.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.BorderThickness] = new PdfCosNumber(value); }
		}

		public double Padding
		{
			get
			{
				double result = 0;
				PdfCosNumber cosPadding = CosDictionary[PdfNames.Padding] as PdfCosNumber;
				if (cosPadding != null)
				{
					result = cosPadding.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.Padding] = new PdfCosNumber(value); }
		}

		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor result = null;
				PdfCosArray cosColor = CosDictionary[PdfNames.Color] as PdfCosArray;
				if (cosColor != null)
				{
					if (cosColor.Length == 3)
					{
						double[] rgb = cosColor.ToDoubleArray();
						result = new PdfRgbColor((byte)((255 * rgb[0]) + 0.5), (byte)((255 * rgb[1]) + 0.5), (byte)((255 * rgb[2]) + 0.5));
					}
				}
				return result;
			}
			set { CosDictionary[PdfNames.Color] = value != null ? new PdfCosArray(value.NormalizedComponents) : null; }
		}

		public double SpaceBefore
		{
			get
			{
				double result = 0;
				PdfCosNumber cosSpaceBefore = CosDictionary[PdfNames.SpaceBefore] as PdfCosNumber;
				if (cosSpaceBefore != null)
				{
					result = cosSpaceBefore.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.SpaceBefore] = new PdfCosNumber(value); }
		}

		public double SpaceAfter
		{
			get
			{
				double result = 0;
				PdfCosNumber cosSpaceAfter = CosDictionary[PdfNames.SpaceAfter] as PdfCosNumber;
				if (cosSpaceAfter != null)
				{
					result = cosSpaceAfter.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.SpaceAfter] = new PdfCosNumber(value); }
		}

		public double StartIndent
		{
			get
			{
				double result = 0;
				PdfCosNumber cosStartIndent = CosDictionary[PdfNames.StartIndent] as PdfCosNumber;
				if (cosStartIndent != null)
				{
					result = cosStartIndent.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.StartIndent] = new PdfCosNumber(value); }
		}

		public double EndIndent
		{
			get
			{
				double result = 0;
				PdfCosNumber cosEndIndent = CosDictionary[PdfNames.EndIndent] as PdfCosNumber;
				if (cosEndIndent != null)
				{
					result = cosEndIndent.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.EndIndent] = new PdfCosNumber(value); }
		}

		public double TextIndent
		{
			get
			{
				double result = 0;
				PdfCosNumber cosTextIndent = CosDictionary[PdfNames.TextIndent] as PdfCosNumber;
				if (cosTextIndent != null)
				{
					result = cosTextIndent.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.TextIndent] = new PdfCosNumber(value); }
		}

		public PdfStandardLayoutTextAlign TextAlign
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutTextAlign>(CosDictionary.GetKeyValueAsString(PdfNames.TextAlign, ""), PdfStandardLayoutTextAlign.Start); }
			set { CosDictionary[PdfNames.TextAlign] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardRectangle BoundingBox
		{
			get
			{
				PdfStandardRectangle result = null;
				PdfCosArray cosBoundingBox = CosDictionary[PdfNames.BBox] as PdfCosArray;
				if (cosBoundingBox != null)
				{
					// A bounding box needs exactly four numbers. Arrays of other lengths return
					// null rather than a partial rectangle.
					if (cosBoundingBox.Length == 4)
					{
						result = new PdfStandardRectangle(cosBoundingBox.ToDoubleArray());
					}
				}
				return result;
			}
			// The rectangle's own `CosArray` is assigned as the entry's value, and null assigns
			// null.
			set { CosDictionary[PdfNames.BBox] = (value != null) ? value.CosArray : null; }
		}

		public double Width
		{
			get
			{
				// A result of -1 means "no number". It is returned when the key is absent and also
				// when the entry is the `/Auto` name written by the setter, because the `as` cast
				// fails for names. Writing -1 therefore reads back as -1.
				double result = -1;
				PdfCosNumber cosWidth = CosDictionary[PdfNames.Width] as PdfCosNumber;
				if (cosWidth != null)
				{
					result = cosWidth.Value;
				}
				return result;
			}
			set
			{
				// Any negative width stores the name `/Auto` instead of a number. Zero and
				// positive values are stored as numbers.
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
				// `Height` uses the same -1 sentinel and `/Auto` mapping as `Width`.
				double result = -1;
				PdfCosNumber value = CosDictionary[PdfNames.Height] as PdfCosNumber;
				if (value != null)
				{
					result = value.Value;
				}
				return result;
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
			get { return EnumHelper.ParseName<PdfStandardLayoutBlockAlign>(CosDictionary.GetKeyValueAsString(PdfNames.BlockAlign, ""), PdfStandardLayoutBlockAlign.Before); }
			set { CosDictionary[PdfNames.BlockAlign] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardLayoutInlineAlign InlineAlign
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutInlineAlign>(CosDictionary.GetKeyValueAsString(PdfNames.InlineAlign, ""), PdfStandardLayoutInlineAlign.Start); }
			set { CosDictionary[PdfNames.InlineAlign] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardLayoutBorderStyle TableCellBorderStyle
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutBorderStyle>(CosDictionary.GetKeyValueAsString(PdfNames.TBorderStyle, ""), PdfStandardLayoutBorderStyle.None); }
			set { CosDictionary[PdfNames.TBorderStyle] = new PdfCosName("/" + value.ToString()); }
		}

		public double TableCellPadding
		{
			get
			{
				double result = 0;
				PdfCosNumber cosPadding = CosDictionary[PdfNames.TPadding] as PdfCosNumber;
				if (cosPadding != null)
				{
					result = cosPadding.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.TPadding] = new PdfCosNumber(value); }
		}

		public double BaselineShift
		{
			get
			{
				double result = 0;
				PdfCosNumber cosValue = CosDictionary[PdfNames.BaselineShift] as PdfCosNumber;
				if (cosValue != null)
				{
					result = cosValue.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.BaselineShift] = new PdfCosNumber(value); }
		}

		public double LineHeight
		{
			get
			{
				// -1 is returned when the key is absent or holds either name, `/Normal` or
				// `/Auto`, so the getter cannot tell those two names apart.
				double result = -1;
				PdfCosNumber cosValue = CosDictionary[PdfNames.LineHeight] as PdfCosNumber;
				if (cosValue != null)
				{
					result = cosValue.Value;
				}
				return result;
			}
			set
			{
				// The setter has three bands. For example, -2 or lower writes `/Normal`, -1 or 0
				// writes `/Auto`, and 12 writes the number 12. Writing -2 therefore reads back as
				// -1.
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
				// Absent or unrecognized names leave the position at `Normal`. The names are
				// abbreviated (`/Sub`, `/Sup`) and do not match the enum member names, which is
				// why `ParseName` is not used here.
				PdfStandardLayoutTextPosition result = PdfStandardLayoutTextPosition.Normal;
				string textPositionName = CosDictionary.GetKeyValueAsString(PdfNames.TextPosition, "");
				switch (textPositionName)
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
				string textPositionName = "/Normal";
				switch (value)
				{
					case PdfStandardLayoutTextPosition.Normal:
						textPositionName = "/Normal";
						break;
					case PdfStandardLayoutTextPosition.Subscript:
						textPositionName = "/Sub";
						break;
					case PdfStandardLayoutTextPosition.Superscript:
						textPositionName = "/Sup";
						break;
				}
				CosDictionary[PdfNames.TextPosition] = new PdfCosName(textPositionName);
			}
		}

		public PdfRgbColor TextDecorationColor
		{
			get
			{
				PdfRgbColor result = null;
				PdfCosArray cosValue = CosDictionary[PdfNames.TextDecorationColor] as PdfCosArray;
				if (cosValue != null)
				{
					if (cosValue.Length == 3)
					{
						double[] rgb = cosValue.ToDoubleArray();
						result = new PdfRgbColor((byte)((255 * rgb[0]) + 0.5), (byte)((255 * rgb[1]) + 0.5), (byte)((255 * rgb[2]) + 0.5));
					}
				}
				return result;
			}
			set { CosDictionary[PdfNames.TextDecorationColor] = (value != null) ? new PdfCosArray(value.NormalizedComponents) : null; }
		}

		public double TextDecorationThickness
		{
			get
			{
				double result = 0;
				PdfCosNumber cosValue = CosDictionary[PdfNames.TextDecorationThickness] as PdfCosNumber;
				if (cosValue != null)
				{
					result = cosValue.Value;
				}
				return result;
			}
			set
			{
				// Negative thicknesses are clamped, so -3 is stored as 0.
				if (value < 0)
				{
					value = 0;
				}
				CosDictionary[PdfNames.TextDecorationThickness] = new PdfCosNumber(value);
			}
		}

		public PdfStandardLayoutTextDecorationType TextDecorationType
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutTextDecorationType>(CosDictionary.GetKeyValueAsString(PdfNames.TextDecorationType, ""), PdfStandardLayoutTextDecorationType.None); }
			set { CosDictionary[PdfNames.TextDecorationType] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardLayoutRubyAlign RubyAlign
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutRubyAlign>(CosDictionary.GetKeyValueAsString(PdfNames.RubyAlign, ""), PdfStandardLayoutRubyAlign.Distribute); }
			set { CosDictionary[PdfNames.RubyAlign] = new PdfCosName("/" + value.ToString()); }
		}

		public PdfStandardLayoutRubyPosition RubyPosition
		{
			get { return EnumHelper.ParseName<PdfStandardLayoutRubyPosition>(CosDictionary.GetKeyValueAsString(PdfNames.RubyPosition, ""), PdfStandardLayoutRubyPosition.Before); }
			set { CosDictionary[PdfNames.RubyPosition] = new PdfCosName("/" + value.ToString()); }
		}

		public int GlyphOrientationVertical
		{
			get
			{
				// -1 stands for absent or `/Auto`. A stored number is truncated by the int cast,
				// so 90.0 gives 90 and 89.9 gives 89.
				int result = -1;
				PdfCosNumber cosOrientation = CosDictionary[PdfNames.GlyphOrientationVertical] as PdfCosNumber;
				if (cosOrientation != null)
				{
					result = (int)cosOrientation.Value;
				}
				return result;
			}
			set
			{
				// Negative values write the name `/Auto`, which the getter later reads as -1.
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
				// When no number is stored, the getter returns one column.
				int result = 1;
				PdfCosNumber cosValue = CosDictionary[PdfNames.ColumnCount] as PdfCosNumber;
				if (cosValue != null)
				{
					result = (int)cosValue.Value;
				}
				return result;
			}
			// A count below 1 assigns null to the entry instead of storing a number, so 0 later
			// reads back as the default of 1 if the entry is then absent.
			set { CosDictionary[PdfNames.ColumnCount] = (value >= 1) ? new PdfCosNumber(value) : null; }
		}

		public double ColumnGap
		{
			get
			{
				// The default gap returned when no number is stored is 1, not 0 as with the other
				// spacing properties.
				double result = 1;
				PdfCosNumber cosValue = CosDictionary[PdfNames.ColumnGap] as PdfCosNumber;
				if (cosValue != null)
				{
					result = cosValue.Value;
				}
				return result;
			}
			set { CosDictionary[PdfNames.ColumnGap] = new PdfCosNumber(value); }
		}

		public double[] ColumnWidths
		{
			get
			{
				double[] result = null;
				// The entry may hold either a single number or an array. A single number is
				// returned as a one-element array, and an array is converted whole.
				PdfCosNumber cosValue = CosDictionary[PdfNames.ColumnWidths] as PdfCosNumber;
				if (cosValue != null)
				{
					result = new double[] { cosValue.Value };
				}
				else
				{
					PdfCosArray cosArray = CosDictionary[PdfNames.ColumnWidths] as PdfCosArray;
					if (cosArray != null)
					{
						result = cosArray.ToDoubleArray();
					}
				}
				return result;
			}
			set
			{
				// Null or empty input assigns null to the entry. A single width is stored as a
				// plain number and longer input as an array, matching the two shapes the getter
				// accepts.
				if ((value == null) || (value.Length == 0))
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
}

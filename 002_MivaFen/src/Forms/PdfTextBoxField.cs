/*
 * Models a form text field. Its dictionary is filled with text-field and widget entries, and its
 * options are stored as bits of FieldFlags that the boolean properties set and clear. Several
 * options exclude one another, so setting one resets the others. Assigning Text writes /V and
 * regenerates the appearance of every widget. FDF and XFDF imports go through ApplyFieldFlags and
 * ApplyImportedValue, which lift ReadOnly while the value is written and then restore it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a text box field.
	/// </summary>
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Bit masks within the field-flags word. 4096 is 1 &lt;&lt; 12, and each later constant is
		/// a single higher power of two (up to 1 &lt;&lt; 25), so they combine with | and are
		/// tested with &amp;.
		/// </summary>
		private const int MultilineFlag = 4096;
		private const int PasswordFlag = 8192;
		private const int FileSelectFlag = 1048576;
		private const int DoNotSpellCheckFlag = 4194304;
		private const int DoNotScrollFlag = 8388608;
		private const int CombFlag = 16777216;
		private const int ListLineFlag = 33554432;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxField"/> class with the specified name.
		/// </summary>
		/// <param name="name">The field's name. Partial names are acceptable. Full name is concatenation of all names of all parent fields plus this name, separated by '.' character</param>
		public PdfTextBoxField(string name)
			: base(name)
		{
			ValidateName(name);

			Type = PdfFieldType.TextBox;
			FieldDictionary[PdfNames.FT] = PdfNames.Tx;

			FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
			FieldDictionary[PdfNames.T] = new PdfCosString(name);
			PdfCosDictionary borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1);
			FieldDictionary[PdfNames.BS] = borderStyle;

			// Setting Scroll to true clears the do-not-scroll bit, so new fields start with
			// scrolling enabled.
			this.Scroll = true;
			this.ReadOnly = false;

			this.RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);
			LoadWidgets();

			// Font and color are set after LoadWidgets, which creates the widget this indexes.
			this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			// The default font and color go on the first widget only.
			this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfTextBoxField(string name, PdfCosDictionary dictionary, bool register)
			: base(name)
		{
			Type = PdfFieldType.TextBox;
			this.FieldDictionary = dictionary;

			if (register)
			{
				// When registering, the name is stored, and the root dictionary's /Parent is taken
				// from the source dictionary's /AcroForm entry.
				base.name = name;
				this.RootDictionary = FormFieldHelper.ExpandDottedName(dictionary);
				this.RootDictionary[PdfNames.Parent] = dictionary[PdfNames.AcroForm];
			}

			LoadWidgets();
		}

		/// <summary>
		/// Gets or sets a field's value as string.
		/// </summary>
		public string Text
		{
			get
			{
				// Returns null when /V is absent.
				return this.FieldDictionary.GetKeyValueAsString(PdfNames.V, null);
			}

			set
			{
				this.SetFieldValue(value);
			}
		}

		/// <summary>
		/// Specifies whether this field can contain multiple lines of text.
		/// </summary>
		public bool Multiline
		{
			get
			{
				return ((this.FieldFlags & MultilineFlag) == MultilineFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags | MultilineFlag;
				else
					flags = flags & ~MultilineFlag;

				this.FieldFlags = flags;

				// Turning Multiline on clears Password and Comb. The nested calls stop there,
				// because those setters only reset other options when their own bit ends up set,
				// and here it ends up cleared.
				if (this.Multiline)
				{
					this.Password = false;
					this.Comb = false;
				}
				
			}
		}

		/// <summary>
		/// Specifies whether field scrolls.
		/// </summary>
		public bool Scroll
		{
			get
			{
				// The flag is inverted: the stored bit means do-not-scroll, so Scroll is true when
				// the bit is clear.
				return ((this.FieldFlags & DoNotScrollFlag) != DoNotScrollFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags & ~DoNotScrollFlag;
				else
					flags = flags | DoNotScrollFlag;

				this.FieldFlags = flags;
			}
		}

		/// <summary>
		/// Specifies whether this field can spell checked.
		/// </summary>
		public bool SpellCheck
		{
			get
			{
				// The same inversion as Scroll, applied to the do-not-spell-check bit.
				return ((this.FieldFlags & DoNotSpellCheckFlag) != DoNotSpellCheckFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags & ~DoNotSpellCheckFlag;
				else
					flags = flags | DoNotSpellCheckFlag;

				this.FieldFlags = flags;
			}
		}

		/// <summary>
		/// Specifies whether field will be password masked and not exported.
		/// </summary>
		public bool Password
		{
			get
			{
				return ((this.FieldFlags & PasswordFlag) == PasswordFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags | PasswordFlag;
				else
					flags = flags & ~PasswordFlag;

				this.FieldFlags = flags;

				if (this.Password)
				{
					this.Multiline = false;
					this.Comb = false;
				}
			}
		}

		/// <summary>
		/// Specifies whether field will be divided equaly seperate character box.
		/// </summary>
		public bool Comb
		{
			get
			{
				return ((this.FieldFlags & CombFlag) == CombFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags | CombFlag;
				else
					flags = flags & ~CombFlag;

				this.FieldFlags = flags;

				// This setter tests the requested value rather than re-reading the flag. Both give
				// the same result here, because the flag was just written.
				if (value)
				{
					this.Multiline = false;
					this.Password = false;
				}
			}
		}

		/// <summary>
		/// Specifies whether field will be file select.
		/// </summary>
		public bool FileSelect
		{
			get
			{
				return ((this.FieldFlags & FileSelectFlag) == FileSelectFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags | FileSelectFlag;
				else
					flags = flags & ~FileSelectFlag;

				this.FieldFlags = flags;

				// Turning file select on forces spell check off and scrolling on, and clears
				// Password and Multiline. Comb is left as it was.
				if (this.FileSelect)
				{
					this.SpellCheck = false;
					this.Scroll = true;
					this.Password = false;
					this.Multiline = false;
				}
			}
		}

		internal bool ListLine
		{
			get
			{
				return ((this.FieldFlags & ListLineFlag) == ListLineFlag);
			}

			set
			{
				int flags = this.FieldFlags;
				if (value)
					flags = flags | ListLineFlag;
				else
					flags = flags & ~ListLineFlag;

				this.FieldFlags = flags;
			}
		}

		/// <summary>
		/// Gets or sets a field's value maximum character length. Value less than 1 equals unlimited.
		/// </summary>
		public int MaxLength
		{
			get
			{
				// Read through the literal key "/MaxLen". A missing entry gives 0, which the
				// summary treats as unlimited.
				return this.FieldDictionary.GetKeyValueAsInteger("/MaxLen", 0);
			}

			set
			{
				// The entry is written only when the value changes, so setting 0 on a field
				// without /MaxLen adds no entry.
				if (this.MaxLength != value)
				{
					FieldDictionary[PdfNames.MaxLen] = new PdfCosNumber(value);
				}
			}
		}

		protected override void SetFieldValue(object value)
		{
			// A non-null value is stored as its ToString() text, and null sets /V to null. Every
			// widget's appearance is then regenerated so its display follows the new value.
			if (value != this.Value)
			{
				if (value != null)
				{
					this.FieldDictionary[PdfNames.V] = new PdfCosString(value.ToString());
				}
				else
				{
					this.FieldDictionary[PdfNames.V] = null;
				}

				for (int i = 0; i < this.Widgets.Count; i++)
				{
					this.Widgets[i].GenerateAppearance();
				}
			}
		}

		internal override void ApplyFieldFlags(FdfField fdf)
		{
			// ReadOnly is turned off while the imported value is written and then restored, so the
			// field keeps its own read-only state after the import.
			bool localReadOnly = this.ReadOnly;
			this.ReadOnly = false;
			this.Value = fdf.Value;
			this.Text = fdf.Value;
			this.ReadOnly = localReadOnly;

			base.ApplyFieldFlags(fdf);

			// long.MaxValue marks an absent flags entry. A full FieldFlags value replaces all five
			// options and returns, so SetFieldFlags and ClearFieldFlags are then ignored. Because
			// the options exclude one another, the order of assignment matters: if both the
			// multiline and password bits are set, Password = true runs second and clears
			// Multiline.
			if (fdf.FieldFlags != long.MaxValue)
			{
				this.Multiline = ((fdf.FieldFlags & MultilineFlag) == MultilineFlag);
				this.Password = ((fdf.FieldFlags & PasswordFlag) == PasswordFlag);
				this.SpellCheck = ((fdf.FieldFlags & DoNotSpellCheckFlag) != DoNotSpellCheckFlag);
				this.Scroll = ((fdf.FieldFlags & DoNotScrollFlag) != DoNotScrollFlag);
				this.Comb = ((fdf.FieldFlags & CombFlag) == CombFlag);
				return;
			}

			// Set bits are applied before clear bits, so a bit present in both ends up cleared.
			// Only the bits present are acted on; all other options are left untouched.
			if (fdf.SetFieldFlags != long.MaxValue)
			{
				if ((fdf.SetFieldFlags & MultilineFlag) == MultilineFlag) this.Multiline = true;
				if ((fdf.SetFieldFlags & PasswordFlag) == PasswordFlag) this.Password = true;
				if ((fdf.SetFieldFlags & DoNotSpellCheckFlag) == DoNotSpellCheckFlag) this.SpellCheck = false;
				if ((fdf.SetFieldFlags & DoNotScrollFlag) == DoNotScrollFlag) this.Scroll = false;
				if ((fdf.SetFieldFlags & CombFlag) == CombFlag) this.Comb = true;
			}

			if (fdf.ClearFieldFlags != long.MaxValue)
			{
				if ((fdf.ClearFieldFlags & MultilineFlag) == MultilineFlag) this.Multiline = false;
				if ((fdf.ClearFieldFlags & PasswordFlag) == PasswordFlag) this.Password = false;
				if ((fdf.ClearFieldFlags & DoNotSpellCheckFlag) == DoNotSpellCheckFlag) this.SpellCheck = true;
				if ((fdf.ClearFieldFlags & DoNotScrollFlag) == DoNotScrollFlag) this.Scroll = true;
				if ((fdf.ClearFieldFlags & CombFlag) == CombFlag) this.Comb = false;
			}
		}

		internal override void ApplyImportedValue(XfdfField xfdf)
		{
			// Lifts and restores ReadOnly in the same way as ApplyFieldFlags, but leaves all flags
			// untouched.
			bool localReadOnly = this.ReadOnly;
			this.ReadOnly = false;
			this.Value = xfdf.Value;
			this.Text = xfdf.Value;
			this.ReadOnly = localReadOnly;
		}
	}
}

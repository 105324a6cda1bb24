/*
 * Builds and maintains a PDF AcroForm text box: PdfTextBoxField holds the field and widget entries
 * in one dictionary (SortImage) and maps the text field flag bits to boolean properties, and
 * PdfTextBoxWidget turns the field's text and flags into an appearance content stream. Changing
 * the value through SetFieldValue makes every widget rebuild its appearance with CleanContext.
 * Several flag setters switch off conflicting flags, so the order of assignments decides which
 * flag survives. BatchBuildDrive and UnregisterStub load values and flags from imported form data,
 * with Int64.MaxValue meaning that a flag set was not supplied.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the PDF AcroForm text box field.
	/// </summary>
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Create instance of PdfTextBoxField class.
		/// </summary>
		/// <param name="name">The name of AcroForm field.</param>
		public PdfTextBoxField(String name)
			: base(name)
		{
			this.GenerateServer(name);

			// Set instance field type.
			this.Type = PdfFieldType.TextBox;

			// Init field CosDictionary.
			SortImage[MivaFen.Core.PdfNames.FT] = Core.PdfNames.Tx;
			// The dictionary serves as both field and widget annotation: field type Tx, a Widget
			// annotation with a 1x1 rectangle at the origin, only the Print flag set, and T
			// holding the field name.
			SortImage[Core.PdfNames.Type] = Core.PdfNames.Annot;
			SortImage[Core.PdfNames.Subtype] = Core.PdfNames.Widget;
			SortImage[Core.PdfNames.Rect] = new Core.Cos.PdfCosArray(new Double[] { 0, 0, 1, 1 });
			SortImage[Core.PdfNames.F] = new Core.Cos.PdfCosNumber((int)PdfAnnotationFlags.Print);
			SortImage[Core.PdfNames.T] = new Core.Cos.PdfCosString(name);

			// Set default border style.

			PdfCosDictionary BS = new PdfCosDictionary();
			BS[Core.PdfNames.S] = Core.PdfNames.S;
			BS[Core.PdfNames.W] = new Core.Cos.PdfCosNumber(1);

			SortImage[Core.PdfNames.BS] = BS;

			// Scroll = true clears the DoNotScroll bit.
			Scroll = true;
			ReadOnly = false;

			// Create dynamic CosDictionary.
			UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);

			EnableXmlFile(true);


			// Set default text properties.

			this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal PdfTextBoxField(String fieldName, PdfCosDictionary fieldDictionary, Boolean initDynamic, Boolean enableFlag)
			: base(fieldName)
		{
			// Set field type.
			Type = PdfFieldType.TextBox;

			// Wraps an existing dictionary rather than creating entries, so flags and values are
			// read from what the file already holds.
			SortImage = fieldDictionary;


			// Init dynamic CosDictionary.
			if (initDynamic)
			{
				name = fieldName;
				UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);

				// Set parent topmost CosDictionary.
				UncheckAssembly[Core.PdfNames.Parent] = fieldDictionary[Core.PdfNames.AcroForm];
			}

			EnableXmlFile(enableFlag);
		}

		/// <summary>
		/// Represents the textbox field value.
		/// </summary>
		public String Text
		{
			// Returns the V entry, or null when the field has no value.
			get { return SortImage.JoinForm("/V", null); }
			set { SetFieldValue(value); }
		}
		/// <summary>
		/// The flag indicating whether the field is multiline.
		/// </summary>
		public Boolean Multiline
		{
			get
			{
				// Reads the Multiline bit of the flags integer held in ShowPlugin.
				return (ShowPlugin & (Int32)PdfTextBoxFieldFlags.Multiline) == (Int32)PdfTextBoxFieldFlags.Multiline;
			}
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags |= (Int32)PdfTextBoxFieldFlags.Multiline;
				else
					flags &= ~(Int32)PdfTextBoxFieldFlags.Multiline;

				ShowPlugin = flags;

				// In accordance with PDF specification (see TextBoxFlags enum).

				if (Multiline)
				{
					Password = false;
					Comb = false;
				}
			}
		}
		/// <summary>
		/// The flag indicating whether the field is a Scroll or wrapped text.
		/// </summary>
		/// <value>The scroll.</value>
		public Boolean Scroll
		{
			// Scroll and SpellCheck store inverted bits: the property is true when the DoNot bit
			// is clear.
			get { return !((ShowPlugin & (Int32)PdfTextBoxFieldFlags.DoNotScroll) == (Int32)PdfTextBoxFieldFlags.DoNotScroll); }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags &= ~(Int32)PdfTextBoxFieldFlags.DoNotScroll;
				else
					flags |= (Int32)PdfTextBoxFieldFlags.DoNotScroll;

				ShowPlugin = flags;
			}
		}
		/// <summary>
		/// The flag indicating whether the field is for spell checking.
		/// </summary>
		public Boolean SpellCheck
		{
			get { return !((ShowPlugin & (Int32)PdfTextBoxFieldFlags.DoNotSpellCheck) == (Int32)PdfTextBoxFieldFlags.DoNotSpellCheck); }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags &= ~(Int32)PdfTextBoxFieldFlags.DoNotSpellCheck;
				else
					flags |= (Int32)PdfTextBoxFieldFlags.DoNotSpellCheck;

				ShowPlugin = flags;
			}
		}
		/// <summary>
		/// Specifies whether the field is a password field or not
		/// </summary>
		public Boolean Password
		{
			get { return (ShowPlugin & (Int32)PdfTextBoxFieldFlags.Password) == (Int32)PdfTextBoxFieldFlags.Password; }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags |= (Int32)PdfTextBoxFieldFlags.Password;
				else
					flags &= ~(Int32)PdfTextBoxFieldFlags.Password;

				ShowPlugin = flags;

				// In accordance with PDF specification (see TextBoxFlags enum).

				if (Password)
				{
					Multiline = false;
					Comb = false;
				}
			}
		}
		/// <summary>
		/// The flag indicating whether the field is a comb field which width is divided
		/// into the number of equal parts which number is specified in the MaxLength property.
		/// </summary>
		public Boolean Comb
		{
			get { return (ShowPlugin & (Int32)PdfTextBoxFieldFlags.Comb) == (Int32)PdfTextBoxFieldFlags.Comb; }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags |= (Int32)PdfTextBoxFieldFlags.Comb;
				else
					flags &= ~(Int32)PdfTextBoxFieldFlags.Comb;

				ShowPlugin = flags;

				// In accordance with PDF specification (see TextBoxFlags enum).

				if (value == true)
				{
					Multiline = false;
					Password = false;
				}
			}
		}
		/// <summary>
		/// The flag indicating whether the field is for selecting file in the local file system.
		/// </summary>
		public Boolean FileSelect
		{
			get { return (ShowPlugin & (Int32)PdfTextBoxFieldFlags.FileSelect) == (Int32)PdfTextBoxFieldFlags.FileSelect; }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags |= (Int32)PdfTextBoxFieldFlags.FileSelect;
				else
					flags &= ~(Int32)PdfTextBoxFieldFlags.FileSelect;

				ShowPlugin = flags;

				// In accordance with PDF specification (see TextBoxFlags enum).
				// Disable flag appropriate values.

				if (FileSelect)
				{
					SpellCheck = false;
					Scroll = true;
					Password = false;
					Multiline = false;
				}
			}
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal Boolean ClearPlugin
		{
			// True when the DoNotClear bit is set.
			get { return (ShowPlugin & (Int32)PdfTextBoxFieldFlags.DoNotClear) == (Int32)PdfTextBoxFieldFlags.DoNotClear; }
			set
			{
				Int32 flags = ShowPlugin;

				if (value)
					flags |= (Int32)PdfTextBoxFieldFlags.DoNotClear;
				else
					flags &= ~(Int32)PdfTextBoxFieldFlags.DoNotClear;

				ShowPlugin = flags;
			}
		}
		/// <summary>
		/// The maximum length of the text.
		/// </summary>
		public Int32 MaxLength
		{
			// MaxLen is read with a default of 0 when absent. A value of 0 makes CleanContext skip
			// the comb layout.
			get { return SortImage.HideIcon("/MaxLen", 0); }
			set
			{
				// MaxLen is written only when the value changes, so an unchanged assignment leaves
				// the dictionary untouched.
				if (MaxLength != value)
					SortImage[Core.PdfNames.MaxLen] = new Core.Cos.PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Sets PDF field value. For internal use only.
		/// </summary>
		/// <param name="value"></param>
		protected override void SetFieldValue(Object value)
		{
			// Unless the new value is the current Value, V is replaced (or set to null) and every
			// widget rebuilds its appearance, so the visible text follows the value.
			if (value != Value)
			{
				if (value != null)
					SortImage[Core.PdfNames.V] = new Core.Cos.PdfCosString(value.ToString());
				else
					SortImage[Core.PdfNames.V] = null;

				for (Int32 i = 0; i < Widgets.Count; ++i)
					Widgets[i].CleanContext(true);
			}
		}
		/// <summary>
		/// Used internally to build field appearance from PDF file. For internal use only.
		/// </summary>
		internal override void BatchBuildDrive(ConfigSerializer data)
		{
			// ReadOnly is lowered while the imported value is assigned to both Value and Text,
			// then restored to its saved state.
			Boolean savedReadOnly = this.ReadOnly;

			this.ReadOnly = false;

			Value = data.SelectBitmap;
			Text = data.SelectBitmap;

			this.ReadOnly = savedReadOnly;

			base.BatchBuildDrive(data);

			// The first flag set that is not Int64.MaxValue wins. BatchBuildDrive returns at once,
			// so ReduceComponent is only applied after UnregisterStub or when neither set is
			// given. Comb is assigned last, so when Comb and Multiline bits are both set, the Comb
			// setter turns Multiline off again.
			if (data.BatchBuildDrive != Int64.MaxValue)
			{
				this.Multiline = (data.BatchBuildDrive & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline;
				this.Password = (data.BatchBuildDrive & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password;
				this.SpellCheck = !((data.BatchBuildDrive & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck);
				this.Scroll = !((data.BatchBuildDrive & (long)PdfTextBoxFieldFlags.DoNotScroll) == (long)PdfTextBoxFieldFlags.DoNotScroll);
				this.Comb = (data.BatchBuildDrive & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb;
				return;
			}
			else if (data.UnregisterStub != Int64.MaxValue)
			{
				this.Multiline = (data.UnregisterStub & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline;
				this.Password = (data.UnregisterStub & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password;
				this.SpellCheck = !((data.UnregisterStub & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck);
				this.Scroll = !((data.UnregisterStub & (long)PdfTextBoxFieldFlags.DoNotScroll) == (long)PdfTextBoxFieldFlags.DoNotScroll);
				this.Comb = (data.UnregisterStub & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb;
			}

			// ReduceComponent only removes behaviour: a bit in it clears Multiline, Password or
			// Comb, and turns SpellCheck or Scroll back on by cancelling the DoNot bit.
			if (data.ReduceComponent != Int64.MaxValue)
			{
				this.Multiline = this.Multiline && !((data.ReduceComponent & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline);
				this.Password = this.Password && !((data.ReduceComponent & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password);
				this.SpellCheck = this.SpellCheck || (data.ReduceComponent & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck;
				this.Scroll = this.Scroll || (data.ReduceComponent & (long)PdfTextBoxFieldFlags.DoNotScroll) == (long)PdfTextBoxFieldFlags.DoNotScroll;
				this.Comb = this.Comb && !((data.ReduceComponent & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb);
			}
		}
		/// <summary>
		/// Used internally to export field data to XFDF file. For internal use only.
		/// </summary>
		internal override void UnregisterStub(ControlEditor field)
		{
			// Only the single value of the imported entry is applied; its value array is not used
			// here.
			Boolean savedReadOnly = this.ReadOnly;

			this.ReadOnly = false;

			Value = field.RebuildActivity;
			Text = field.RebuildActivity;

			this.ReadOnly = savedReadOnly;
		}
	}

	/// <summary>
	/// Represents the PDF AcroForm text box widget annotation.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Create instance of PdfTextBoxWidget class.
		/// </summary>
		public PdfTextBoxWidget()
			: base()
		{ }

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal PdfTextBoxWidget(PdfCosDictionary dictionary, Boolean flag)
			: base(dictionary, flag)
		{
		}

		/// <summary>
		/// Returns textbox field.
		/// </summary>
		internal PdfTextBoxField ExtractPath
		{
			// Null when the owning field is not a PdfTextBoxField; CleanContext relies on it being
			// one.
			get { return Field as PdfTextBoxField; }
		}

		/// <summary>
		/// Gets or sets the alignment of the text content within a text box field.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// The Q entry is looked up on the widget first, then up the Parent chain. A
				// dictionary that is its own parent ends the walk, and a missing Q means 0.
				// Example: a widget without Q whose parent has Q 2 returns 2.
				PdfCosDictionary span = UpdateQueue[Core.PdfNames.Parent] as PdfCosDictionary;
				Int32 timeout = UpdateQueue.HideIcon(Core.PdfNames.Q, -1);

				while (timeout == -1 && span != null)
				{
					timeout = span.HideIcon(Core.PdfNames.Q, -1);

					if (span == span[Core.PdfNames.Parent])
						break;

					span = span[Core.PdfNames.Parent] as PdfCosDictionary;
				}

				if (timeout == -1)
					timeout = 0;

				return (PdfStringHorizontalAlign)timeout;
			}
			set
			{
				// Writes Q on the widget itself and rebuilds the appearance only when the
				// alignment actually changes.
				if (value != Align)
				{
					UpdateQueue[Core.PdfNames.Q] = new PdfCosNumber((int)value);
					CleanContext(true);
				}
			}
		}

		/// <summary>
		/// Builds the widget appearance.
		/// </summary>
		internal override void CleanContext(Boolean compress)
		{
			// No appearance is built when ToggleView is set on the widget rectangle.
			if (AllocateView.ToggleView)
				return;

			PdfStandardRectangle rect = AllocateView;

			Int32 angle = Rotation;

			Double width = rect.Width;
			Double height = rect.Height;

			// For quarter-turn rotations, width and height are swapped so the appearance box
			// matches the rotated orientation. Example: a 200x20 rectangle at 90 degrees gives a
			// 20x200 box.
			if (angle == 90 || angle == 270 || angle == -90 || angle == -270)
			{
				Double temp = width;
				width = height;
				height = temp;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;

			NormalAppearance.Graphics.CloseConnection();

			PdfCosArray matrix = ExitAssistant();
			appearance.ContentStreamContainer[Core.PdfNames.Matrix] = matrix;

			ProcessDirectory(appearance);

			// Save field appearance borders.
			Double[] borderSize = SaveConfig(appearance, false);

			// Set Clip.
			SolutionCollection.CheckEditor(appearance.Graphics.Allocate.InternalStream, borderSize[0], borderSize[1], width - borderSize[0] - borderSize[2], height - borderSize[1] - borderSize[3], 0);
			SolutionCollection.EnableXmlFile(appearance.Graphics.Allocate.InternalStream);

			// Comb cells split the full width evenly. Example: width 100 and MaxLength 5 give
			// 20-unit cells. Divider lines at 20, 40, 60 and 80 are drawn only when the dictionary
			// has an XFld entry and the left border is non-zero.
			Double cellwidth = 0;

			if (ExtractPath.Comb)
			{
				if (ExtractPath.MaxLength > 0)
				{
					cellwidth = width / ExtractPath.MaxLength;

					if (ExtractPath.SortImage["/XFld"] != null)
					{
						if (borderSize[0] > 0)
						{
							PdfPen pen = new PdfPen(this.BorderColor, 1);

							for (Int32 i = 1; i < ExtractPath.MaxLength; ++i)
								appearance.Graphics.DrawLine(pen, i * cellwidth, 0, i * cellwidth, height);
						}
					}
				}
			}

			// Without a font, only the border and comb dividers are drawn; no DA, resources or
			// text are written.
			if (Font == null)
				return;

			// Set field default resource CosDictionary.

			PdfCosDictionary DR = UpdateQueue[Core.PdfNames.DR] as PdfCosDictionary;

			if (DR == null)
			{
				DR = new Core.Cos.PdfCosDictionary();
				UpdateQueue[Core.PdfNames.DR] = DR;
			}

			// Set default resource font CosDictionary.

			PdfCosDictionary fontDict = new Core.Cos.PdfCosDictionary();
			DR[Core.PdfNames.Font] = fontDict;
			fontDict[Font.SortWindow] = Font.CosFont;

			// Maintain default appearance resources.

			String defAppearance = HideIcon(Font, Font.SortWindow, TextColor);
			UpdateQueue[Core.PdfNames.DA] = new Core.Cos.PdfCosString(defAppearance);

			String text = ExtractPath.Text ?? "";

			// Appearance font.
			PdfFont appFont = this.appearanceFont;
			if (appFont == null)
			{
				appFont = Font;

				PdfTrueTypeFont ttf = appFont as PdfTrueTypeFont;

				if (ttf != null && !(ttf is PdfUnicodeTrueTypeFont))
				{
					if (!ttf.SplitAssistant.GenerateServer(text))
					{
						appFont = ttf.UncheckConnection();
					}
				}
			}

			appFont.EditToolbar(text);

			VectorDictionary vector = VectorDictionary.ReduceComponent(text, appFont, Field.TextDirection);

			// Set graph resources.

			appearance.ContentStreamContainer[(PdfCosName)Core.PdfCustomNames.firstOptions] = Core.PdfCustomNames.userDataAvailable;

			PdfCosDictionary resources = appearance.ContentStreamContainer[Core.PdfNames.Resources] as PdfCosDictionary;

			if (resources == null)
			{
				resources = new Core.Cos.PdfCosDictionary();
				appearance.ContentStreamContainer[Core.PdfNames.Resources] = resources;
			}

			PdfCosDictionary resourceFontDict = resources[Core.PdfNames.Font] as PdfCosDictionary;

			if (resourceFontDict == null)
			{
				resourceFontDict = new Core.Cos.PdfCosDictionary();
				resources[Core.PdfNames.Font] = resourceFontDict;
			}

			// The resource name is derived from the widget's hash code, so each widget writes its
			// own entry into the shared Font resource dictionary.
			String fontResource = "/F_" + GetHashCode();
			resourceFontDict[fontResource] = appFont.CosFont;

			Core.Cos.PdfCosArray procset = new Core.Cos.PdfCosArray();
			procset.Add(Core.PdfNames.PDF);
			procset.Add(Core.PdfNames.Text);
			procset.Add(Core.PdfNames.ImageC);
			procset.Add(Core.PdfNames.ImageB);
			procset.Add(Core.PdfNames.ImageI);

			resources[Core.PdfNames.ProcSet] = procset;

			// Dump header.
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "/Tx BMC\nBT\n0 Tr\n0 Tc\n");
			String op = HideIcon(appFont, fontResource, base.TextColor);

			// Line height factor: each line takes font size times 1.2.
			double lineSize = 1.2f;

			PdfTextLineCollection lines = null;

			// A font size of 0 means autosize; layout starts at 10 points.
			Boolean autosizeFont = Font.Size == 0;

			PdfStringLayoutOptions linesOptions = new PdfStringLayoutOptions();

			if (autosizeFont)
			{
				appFont.Size = 10;

				if (text != "")
				{
					// Multiline.
					if (ExtractPath.Multiline)
					{
						// Set layout options.

						if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
							linesOptions.Width = width - 4;	//pdf
						else
							linesOptions.Width = width - 4;	// acrobat

						linesOptions.ForceLongWordsWrap = true;

						Boolean hasSmallSize = false;

						lines = vector.Allocate(linesOptions);
						// Shrinks by 0.25 points until the lines fit or the 4-point floor is
						// reached. Example: height 30 with three lines needs 36 units at 10
						// points; if the line count stays three, it fits at 8.25, since 3 x 8.25 x
						// 1.2 = 29.7.
						while (lines.Count * appFont.Size * lineSize > height && !hasSmallSize)
						{
							appFont.Size -= 0.25;

							if (appFont.Size <= 4)
							{
								appFont.Size = 4;
								hasSmallSize = true;
							}

							lines = vector.Allocate(linesOptions);
						}
					}
					// Single line.
					else
					{
						Double textWidth = vector.ExtractResource();

						// Scales the size so the text fills the width less 4. Example: width 104
						// and measured text width 50 give a factor of 2, so 10 becomes 20.
						Double fsize = (width - 4) / textWidth;
						appFont.Size = appFont.Size * fsize;

						if (appFont.Size < 4)
							appFont.Size = 4;

						// Set minimal field height.

						double sizeLimit = (appFont.Metrics.BoundingBox.URY - appFont.Metrics.BoundingBox.LLY) * appFont.Size / 1000;

						// Caps the size when the font bounding box is taller than the field.
						// Example: a 1000-unit box at size 20 gives 20; for height 15 the size
						// becomes 20 x 12 / 20 = 12.
						if (sizeLimit >= height)
							appFont.Size = appFont.Size * (0.8 * height) / sizeLimit;
					}
				}

				// Rebuilds the font operator with the final autosized value.
				op = HideIcon(appFont, fontResource, base.TextColor);
			}

			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, op);
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "\n");

			// Calculate show position.

			// build new layouts object with new sizes, if font sizes was modified after autosize.

			Double lineY = 0;

			// Starts false and becomes true only when the form dictionary has an XFA entry.
			Boolean hasNoForm = 0 > 1;
			if (Field.Form != null)
				hasNoForm = Field.Form.CosDictionary[Core.PdfNames.XFA] != null;

			if (ExtractPath.Multiline)
			{
				if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
					linesOptions.Width = width - 4;	//pdf
				else
					linesOptions.Width = width - 4;	// acrobat

				linesOptions.ForceLongWordsWrap = true;

				if (!hasNoForm)
				{
					// First baseline for multiline text. Example: height 50 and size 10 give 50 -
					// 2 - 12 = 36 on the padded path, or 40 otherwise. Autosizing always takes the
					// second path when a form is present.
					if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autosizeFont))
						lineY = height - 2 - appFont.Size * lineSize;	// pdf
					else
						lineY = height - appFont.Size;	// acrobat
				}
				else
					lineY = height - 1 - appFont.UncheckAssembly;
			}
			else
			{
				linesOptions.Width = 999999;

				// Single-line text starts vertically centred using the value of UncheckAssembly.
				lineY = (height - appFont.UncheckAssembly) / 2;// line size

				// Correct field align & baseline according to font descent.

				if (appFont.Metrics != null)
				{
					// Calculate descent in points.
					double fontDescentPt = -appFont.Size * appFont.Metrics.Descent / 1000;

					if (fontDescentPt > lineY) // sometimes partial descent displayed
					{
						lineY = fontDescentPt;

						// Calculate ascent in points.
						double fontAscentPt = appFont.Size * appFont.Metrics.Ascent / 1000;

						// Align text if ascent + descent more than field height.
						if (fontAscentPt + fontDescentPt > height)
						{
							lineY = height * fontDescentPt / (fontAscentPt + fontDescentPt);
						}
					}
				}
			}


			if (ExtractPath.Multiline)
			{
				// Only multiline text is wrapped into several lines; otherwise the whole text
				// forms a single line.
				if (linesOptions.Width > 0)
					lines = vector.Allocate(linesOptions);
				else
					lines = new PdfTextLineCollection(new List<PdfTextLine>() { vector.RemoveProject() });
			}
			else
				lines = new PdfTextLineCollection(new List<PdfTextLine>() { vector.RemoveProject() });


			// Dump text.

			if (lineY < 0)
				lineY = 1;

			// Td moves are relative: the first move carries the absolute Y, later ones 0 for comb
			// cells or minus one line height for wrapped lines.
			double offsety = lineY;
			double deltaX = borderSize[0] * 2;
			double previousX = 0;

			Boolean combRendered = false;

			// Comb layout.

			if (ExtractPath.Comb)
			{
				if (ExtractPath.MaxLength > 0)
				{
					// Right alignment shifts the text into the last cells. Example: MaxLength 5
					// and "abc" give an offset of 2, so the characters fill cells 2 to 4; other
					// alignments start at cell 0.
					Int32 xcellbias = 0;

					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
							xcellbias = 0;
							break;
						case PdfStringHorizontalAlign.Right:
							xcellbias = ExtractPath.MaxLength - text.Length;
							break;
					}

					Double prevX = 0;

					for (Int32 i = 0; i < text.Length; ++i)
					{
						String textch = ExtractPath.Text.Substring(i, 1);

						Double textch_w = appFont.DisconnectBookmark(textch);

						// Each character is centred in its cell and moved by the difference from
						// the previous position. Example: 20-unit cells and an 8-unit glyph give x
						// = 6, then 26, a relative move of 20.
						Double cbCx = (xcellbias + i) * cellwidth + (cellwidth - textch_w) / 2;

						Double tdx = cbCx - prevX;

						ControlFactory.EnableClient((Stream)appearance.Graphics.Allocate.InternalStream, tdx, offsety);
						ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n");

						Byte[] truly = appFont.CleanServer(text.Substring(i, 1), false);
						appearance.Graphics.Allocate.InternalStream.Write(truly, 0, truly.Length);

						ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, " Tj\n");

						prevX = cbCx;
						offsety = 0;
					}

					// When MaxLength is 0, the comb flag is ignored and the text falls through to
					// normal line layout.
					combRendered = true;
				}
			}

			if (!combRendered)
			{
				if (autosizeFont)
				{
					if (ExtractPath.Multiline)
					{
						// Autosized multiline text is checked again after the final layout. If it
						// is still too tall, the size is scaled by height over text height, a new
						// font operator is emitted and the start offset is recomputed.
						Double txh = lines.Count * appFont.Size * lineSize;

						if (txh > height)
						{
							appFont.Size = appFont.Size * height / txh;

							op = HideIcon(appFont, fontResource, base.TextColor);

							ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, op);
							ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "\n");

							if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autosizeFont))
								offsety = height - 2 - appFont.Size * lineSize;
							else
								offsety = height - appFont.Size;
						}
					}
				}

				// Per-line horizontal position: left or justified at max(2 x left border, 2),
				// centred at (width - line width) / 2, right at width - (right border + 2) - line
				// width. Example: width 100 centred lines of 40 and 60 give 30 then 20, a relative
				// move of -10.
				for (Int32 i = 0; i < lines.Count; ++i)
				{
					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							deltaX = Math.Max(borderSize[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							deltaX = (width - lines[i].ExtractResource) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							deltaX = width - (borderSize[2] + 2) - lines[i].ExtractResource;
							break;
					}

					ControlFactory.EnableClient((Stream)appearance.Graphics.Allocate.InternalStream, deltaX - previousX, offsety);
					ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n"); // shift line position

					lines[i].RemoveProject(appearance.Graphics.Allocate.InternalStream, appearance.Graphics.HideRegistry, appearance.Graphics.RebuildActivity, 0);

					previousX = deltaX;
					// Every line after the first moves down one line height.
					offsety = -appFont.Size * lineSize;
				}
			}

			// Restores the autosize marker so the next rebuild autosizes again. This only happens
			// when the font that was resized is Font itself.
			if (autosizeFont && Font == appFont)
				Font.Size = 0;	// reset autosized font.

			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "ET\nEMC\n");

			// The content stream is compressed only when the caller asks for it.
			if (compress)
				appearance.Graphics.CompressAndClose();
		}
	}
}

/*
 * Configures a PDF choice field as a combo box. The public constructor writes a fresh field and
 * widget dictionary: choice type, flags, a placeholder rectangle, the print flag, the name, empty
 * options and a one-point border. It then gives the first widget black Helvetica 10. The internal
 * constructor wraps an existing dictionary instead. Editable and EnableSpellCheck toggle single
 * bits of the field flags in ExitActivity, and ReplaceGroup applies TemplateScope flag settings
 * after the base class handling.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;
using System;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the combo box form field.
	/// </summary>
	public class PdfComboBoxField : PdfListField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfComboBoxField"/> class.
		/// </summary>
		/// <param name="name">The name of the new <see cref="PdfComboBoxField"/>.</param>
		public PdfComboBoxField(string name)
			: base(name)
		{
			ListBuilder(name);

			Type = PdfFieldType.ComboBox;

			ListBuilder(name);

			Type = PdfFieldType.ComboBox;

			FindPlugin[PdfNames.FT] = PdfNames.Ch;
			// Bit 18 (131072) of the field flags is the PDF Combo flag; without it the choice
			// field is a list box.
			FindPlugin[PdfNames.Ff] = new PdfCosNumber(131072); // combo box flag
			FindPlugin[PdfNames.Type] = PdfNames.Annot;
			FindPlugin[PdfNames.Subtype] = PdfNames.Widget;
			FindPlugin[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			FindPlugin[PdfNames.F] = new PdfCosNumber(4); // print flag
			FindPlugin[PdfNames.T] = new PdfCosString(name);
			FindPlugin[PdfNames.Opt] = new PdfCosArray();

			PdfCosDictionary borderStyleCosDictionary = new PdfCosDictionary();

			borderStyleCosDictionary[PdfNames.S] = PdfNames.S;
			borderStyleCosDictionary[PdfNames.W] = new PdfCosNumber(1);

			FindPlugin[PdfNames.BS] = borderStyleCosDictionary;

			DisableDevice = IconStack.DisconnectFile(FindPlugin);
			NavigatePage(true);

			// Widgets[0] must exist here, so this relies on NavigatePage(true) having created the
			// widget.
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfComboBoxField(string fieldName, PdfCosDictionary cosDictionary, bool setName, bool initialize)
			: base(fieldName)
		{
			Type = PdfFieldType.ComboBox;

			// A missing or non-array Opt entry is replaced by an empty array written back into the
			// dictionary, so Opt holds an array before PopulateField runs.
			PdfCosArray options = cosDictionary[PdfNames.Opt] as PdfCosArray;

			if (options == null)
			{
				options = new PdfCosArray();
				cosDictionary[PdfNames.Opt] = options;
			}

			FindPlugin = cosDictionary;

			if (setName)
			{
				name = fieldName;
				DisableDevice = IconStack.DisconnectFile(FindPlugin);
			}

			NavigatePage(initialize);

			PopulateField();
		}

		/// <summary>
		/// Gets or sets value whether combo box should provide text box for editing.
		/// </summary>
		public bool Editable
		{
			get
			{
				// Bit 19 (262144) is the PDF Edit flag, which gives the combo box an editable text
				// box.
				return (ExitActivity & 262144) == 262144;
			}
			set
			{
				int fieldFlags = ExitActivity;

				if (value)
				{
					fieldFlags = fieldFlags | 262144;
				}
				else
				{
					fieldFlags = fieldFlags & ~262144;
				}

				ExitActivity = fieldFlags;

				// The edit field is refreshed from the flags just written, keeping it in step with
				// the stored bit.
				edit = Editable;
			}
		}

		/// <summary>
		/// Gets or sets value whether combo box should be spell checker enabled.
		/// </summary>
		public bool EnableSpellCheck
		{
			get
			{
				// Bit 23 (4194304) is DoNotSpellCheck, so spell checking is on when the bit is
				// clear.
				return !((ExitActivity & 4194304) == 4194304);
			}
			set
			{
				int fieldFlags = ExitActivity;

				if (value)
				{
					fieldFlags = fieldFlags & ~4194304; // clear DoNotSpellCheck bit.
				}
				else
				{
					fieldFlags = fieldFlags | 4194304; // set DoNotSpellCheck bit
				}

				ExitActivity = fieldFlags;
			}
		}

		internal override void ReplaceGroup(TemplateScope settings)
		{
			// ReadOnly is cleared only around the ReduceResource assignment and then restored, so
			// the caller's read-only state survives.
			bool beforeReadOnly = ReadOnly;

			ReadOnly = false;

			ReduceResource = settings.DeleteNode;

			ReadOnly = beforeReadOnly;

			base.ReplaceGroup(settings);

			// long.MaxValue marks a setting as absent. A full flag value overrides the set and
			// clear masks. The bits tested are 262144 Edit, 524288 Sort, 4194304 DoNotSpellCheck
			// and 67108864 CommitOnSelChange.
			if (settings.ReplaceGroup != long.MaxValue)
			{
				Editable = (settings.ReplaceGroup & 262144) == 262144;
				Sort = (settings.ReplaceGroup & 524288) == 524288;
				EnableSpellCheck = !((settings.ReplaceGroup & 4194304) == 4194304);
				CommitOnSelectionChange = (settings.ReplaceGroup & 67108864) == 67108864;
			}
			else
			{
				if (settings.ResolveActivity != long.MaxValue)
				{
					Editable = (settings.ResolveActivity & 262144) == 262144;
					Sort = (settings.ResolveActivity & 524288) == 524288;
					EnableSpellCheck = !((settings.ResolveActivity & 4194304) == 4194304);
					CommitOnSelectionChange = (settings.ResolveActivity & 67108864) == 67108864;
				}

				// The clear mask runs after the set mask, so it wins when both are given. It
				// assigns every property, not just the masked ones: UncheckGroup = 262144 gives
				// Editable false, Sort true, EnableSpellCheck false and CommitOnSelectionChange
				// true.
				if (settings.UncheckGroup != long.MaxValue)
				{
					Editable = !((settings.UncheckGroup & 262144) == 262144);
					Sort = !((settings.UncheckGroup & 524288) == 524288);
					EnableSpellCheck = (settings.UncheckGroup & 4194304) == 4194304;
					CommitOnSelectionChange = !((settings.UncheckGroup & 67108864) == 67108864);
				}
			}
		}
	}
}

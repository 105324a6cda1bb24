/*
 * Models PDF radio-button groups and signature form fields, with their widget annotations, as
 * wrappers around COS dictionaries. A radio field holds no selection of its own: its selected
 * index, export value and checked state are all read from and written to its widgets' checked
 * flags. Import paths lift ReadOnly while they assign the selection, then restore it. A signature
 * field stores its signature in the V entry and its lock rules in the Lock entry, and it redraws
 * its first widget whenever the signature changes. That widget renders the signer details as text
 * lines into a form XObject, which is scaled to the widget's box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Forms;
/// <summary>
/// A radio-button group field whose value is the export value of whichever of its widgets is
/// checked.
/// </summary>
public class PdfRadioButtonField : PdfField
{
	/// <summary>
	/// Builds a new empty group as a button field, with value Off and no kids. Then it snapshots
	/// the dictionary into UncheckAssembly.
	/// </summary>
	public PdfRadioButtonField(string name) : base(name)
	{
		GenerateServer(name);
		Type = PdfFieldType.RadioButton;
		SortImage[PdfNames.FT] = PdfNames.Btn;
		SortImage[PdfNames.T] = new PdfCosString(name);
		SortImage[PdfNames.V] = PdfNames.Off;
		SortImage[PdfNames.Kids] = new PdfCosArray();
		// 32768 is bit 16 of the field flags, the bit the PDF format uses to mark a button field
		// as a radio group rather than a checkbox.
		SortImage[PdfNames.Ff] = new PdfCosNumber(32768d);
		UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
	}

	/// <summary>
	/// Wraps an existing field dictionary. The state snapshot is taken only when initializeState is
	/// set, and widget setup is left to EnableXmlFile.
	/// </summary>
	internal PdfRadioButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool initializeState, bool initializeWidgets) : base(fieldName)
	{
		GenerateServer(fieldName);
		Type = PdfFieldType.RadioButton;
		SortImage = fieldDictionary;
		if (initializeState)
		{
            name = fieldName;
			UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
		}
		EnableXmlFile(initializeWidgets);
	}

	/// <summary>
	/// Bit 15 (value 16384) of the field flags. Clearing it uses the complement -16385, so only
	/// that bit changes: for example 49152 becomes 32768.
	/// </summary>
	public bool NoToggleToOff
	{
		get
		{
			return (ShowPlugin & 16384) == 16384;
		}
		set
		{
			int num = ShowPlugin;
			if (value)
			{
				num |= 16384;
			}
			else
			{
				num &= -16385;
			}
			ShowPlugin = num;
		}
	}

	/// <summary>
	/// Bit 26 (value 33554432) of the field flags, read and written with the same
	/// mask-and-complement pattern as NoToggleToOff.
	/// </summary>
	public bool RadiosInUnison
	{
		get
		{
			return (ShowPlugin & 33554432) == 33554432;
		}
		set
		{
			int num = ShowPlugin;
			if (value)
			{
				num |= 33554432;
			}
			else
			{
				num &= -33554433;
			}
			ShowPlugin = num;
		}
	}

	public int SelectedIndex
	{
		// Returns the position of the first checked widget, or -1 when none is checked or the
		// group has no widgets.
		get
		{
			int result = -1;
			for (int i = 0; i < Widgets.Count; i++)
			{
				if ((Widgets[i] as PdfRadioButtonWidget).Checked)
				{
					result = i;
					break;
				}
			}
			return result;
		}
		set
		{
			// Only -1 through Count-1 are accepted. -1 unchecks every widget through Checked, and
			// any other index checks just that one widget.
			if (value < -1 || value >= Widgets.Count)
			{
				throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex is out of range.");
			}
			if (value == -1)
			{
				Checked = false;
			}
			else
			{
				(Widgets[value] as PdfRadioButtonWidget).Checked = true;
			}
		}
	}

	/// <summary>
	/// Gets or sets the selection by export value. The getter returns null when nothing is
	/// selected.
	/// </summary>
	internal string Deploy
	{
		get
		{
			if (SelectedIndex != -1)
			{
				return (Widgets[SelectedIndex] as PdfCheckWidget).ExportValue;
			}
			return null;
		}
		set
		{
			// Both null and the name Off clear the selection. Otherwise the first widget whose
			// export value matches is selected: with exports A and B, the value B selects index 1.
			if (value == null || value == "Off")
			{
				SelectedIndex = -1;
				return;
			}
			bool flag = false;
			for (int i = 0; i < Widgets.Count; i++)
			{
				if ((Widgets[i] as PdfCheckWidget).ExportValue == value)
				{
					SelectedIndex = i;
					flag = true;
					break;
				}
			}
			// An empty string that matches no widget clears the selection. Any other unmatched
			// value throws.
			if (!flag)
			{
				if (value != string.Empty)
				{
					throw new ArgumentOutOfRangeException("SelectedValue", "Field \"" + Name + "\" does not contain the value \"" + value + "\"");
				}
				SelectedIndex = -1;
			}
		}
	}

	public bool Checked
	{
		// True if at least one widget is checked, and false for a group with no widgets.
		get
		{
			bool flag = false;
			for (int i = 0; i < Widgets.Count; i++)
			{
				PdfRadioButtonWidget pdfRadioButtonWidget = Widgets[i] as PdfRadioButtonWidget;
				flag = (flag || pdfRadioButtonWidget.Checked);
			}
			return flag;
		}
		set
		{
			// Assigning applies the same state to every widget, so true checks all of them at
			// once.
			for (int i = 0; i < Widgets.Count; i++)
			{
				(Widgets[i] as PdfRadioButtonWidget).Checked = value;
			}
		}
	}

	protected override object GetFieldValue()
	{
		// Returns the first checked widget's export value, or an empty string when none is
		// checked.
		for (int i = 0; i < Widgets.Count; i++)
		{
			PdfRadioButtonWidget pdfRadioButtonWidget = Widgets[i] as PdfRadioButtonWidget;
			if (pdfRadioButtonWidget.Checked)
			{
				return pdfRadioButtonWidget.ExportValue;
			}
		}
		return "";
	}

	/// <summary>
	/// A null value unchecks every widget, and a bool is applied to all of them through Checked.
	/// </summary>
	protected override void SetFieldValue(object value)
	{
		if (value == null)
		{
			Checked = false;
			return;
		}
		if (value.GetType() == typeof(bool))
		{
			Checked = (bool)value;
			return;
		}
		string b = value.ToString();
		// Every widget is unchecked before the export values are matched, so a value that matches
		// nothing leaves the group with no selection.
		Checked = false;
		for (int i = 0; i < Widgets.Count; i++)
		{
			PdfRadioButtonWidget pdfRadioButtonWidget = Widgets[i] as PdfRadioButtonWidget;
			if (pdfRadioButtonWidget.ExportValue == b)
			{
				pdfRadioButtonWidget.Checked = true;
				return;
			}
		}
	}

	protected override void SetFieldDefaultValue(object value)
	{
		// Since both operands are object, this is a reference comparison. The default is stored as
		// a name, and null becomes an empty name.
		if (value != Value)
		{
			string text = (value != null) ? value.ToString() : "";
			SortImage[PdfNames.DV] = new PdfCosName(text);
		}
	}

	/// <summary>
	/// Applies imported field data. The value is assigned while ReadOnly is lifted, so the import
	/// can change a read-only field.
	/// </summary>
	internal override void BatchBuildDrive(ConfigSerializer fieldData)
	{
		bool readOnly = ReadOnly;
		ReadOnly = false;
		if (fieldData.SelectBitmap.Length > 0)
		{
			// A leading slash is stripped before the value is matched, so /Yes is looked up as
			// Yes.
			bool flag = fieldData.SelectBitmap.StartsWith("/");
			int startIndex = flag ? 1 : 0;
			Deploy = fieldData.SelectBitmap.Substring(startIndex);
		}
		ReadOnly = readOnly;
		base.BatchBuildDrive(fieldData);
		// long.MaxValue marks an absent value. A BatchBuildDrive flag value wins outright and
		// returns early.
		if (fieldData.BatchBuildDrive != long.MaxValue)
		{
			NoToggleToOff = ((fieldData.BatchBuildDrive & 16384L) == 16384L);
			return;
		}
		if (fieldData.UnregisterStub != long.MaxValue)
		{
			NoToggleToOff = ((fieldData.UnregisterStub & 16384L) == 16384L);
		}
		// This runs after the UnregisterStub check, so it overrides it. Here NoToggleToOff becomes
		// true when bit 16384 is clear in ReduceComponent.
		if (fieldData.ReduceComponent != long.MaxValue)
		{
			NoToggleToOff = ((fieldData.ReduceComponent & 16384L) != 16384L);
		}
	}

	internal override void UnregisterStub(ControlEditor fieldData)
	{
		// Takes the selection from RebuildActivity, again lifting ReadOnly for the duration. A
		// null value or Off clears the group.
		bool readOnly = ReadOnly;
		ReadOnly = false;
		Deploy = fieldData.RebuildActivity;
		ReadOnly = readOnly;
	}
}
public class PdfRadioButtonWidget : PdfCheckWidget
{
	public PdfRadioButtonWidget()
	{
		// Fills in a printable widget annotation (F 4) with a 1x1 placeholder Rect, an unchecked
		// appearance state, a normal appearance entry for Yes, a ZapfDingbats size-1 font and
		// black text.
		UpdateQueue[PdfNames.Type] = PdfNames.Annot;
		UpdateQueue[PdfNames.Subtype] = PdfNames.Widget;
		UpdateQueue[PdfNames.H] = PdfNames.I;
		UpdateQueue[PdfNames.AS] = PdfNames.Off;
		UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[4]
		{
			0.0,
			0.0,
			1.0,
			1.0
		});
		UpdateQueue[PdfNames.F] = new PdfCosNumber(4.0);
		PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
		pdfCosDictionary[PdfNames.Yes] = PdfCosNull.PrintDockingPane;
		PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
		pdfCosDictionary2[PdfNames.N] = pdfCosDictionary;
		UpdateQueue[PdfNames.AP] = pdfCosDictionary2;
		Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1.0);
		TextColor = new PdfRgbColor(0, 0, 0);
		CheckedStateNormalAppearance = new PdfAnnotationAppearance(1.0, 1.0);
		UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1.0, 1.0);
	}

	internal PdfRadioButtonWidget(PdfCosDictionary widgetDictionary, bool initialize) : base(widgetDictionary, initialize)
	{
	}

	/// <summary>
	/// Fills the whole appearance box with the background color, as an ellipse for the circle style
	/// or a rectangle otherwise. Nothing is drawn when there is no background color.
	/// </summary>
	internal override void ProcessDirectory(PdfAnnotationAppearance targetAppearance)
	{
		PdfColor backgroundColor = BackgroundColor;
		if (backgroundColor != null)
		{
			PdfBrush pdfBrush = new PdfBrush(backgroundColor);
			if (CheckStyle == PdfCheckStyle.Circle)
			{
				targetAppearance.Graphics.DrawEllipse(pdfBrush, 0.0, 0.0, targetAppearance.Width, targetAppearance.Height);
			}
			else
			{
				targetAppearance.Graphics.DrawRectangle(pdfBrush, 0.0, 0.0, targetAppearance.Width, targetAppearance.Height);
			}
		}
	}

	internal override double[] SaveConfig(PdfAnnotationAppearance targetAppearance, bool state)
	{
		// Settles the border before drawing it: a zero width with a color becomes width 1, and a
		// nonzero width without a color becomes black.
		PdfColor borderColor = BorderColor;
		double num = BorderWidth;
		if (num == 0.0)
		{
			if (borderColor != null)
			{
				num = 1.0;
			}
		}
		if (num != 0.0 && borderColor == null)
		{
			borderColor = new PdfRgbColor(0, 0, 0);
		}
		double num2 = 0.0;
		double num3 = 0.0;
		double num4 = 0.0;
		double num5 = 0.0;
		if (borderColor != null)
		{
			PdfPen pen = new PdfPen(borderColor, num);
			if (CheckStyle == PdfCheckStyle.Circle)
            {
                // The stroke is inset by half its width so it stays inside the box. On a 20x20
                // appearance with width 2, the shape is drawn at (1,1) with size 18x18.
                targetAppearance.Graphics.DrawEllipse(pen, num / 2.0, num / 2.0, targetAppearance.Width - num, targetAppearance.Height - num);
            }
			else
            {
                targetAppearance.Graphics.DrawRectangle(pen, num / 2.0, num / 2.0, targetAppearance.Width - num, targetAppearance.Height - num);
            }

			double num6 = num;
			num5 = num6;
			num4 = num6;
			num3 = num6;
			num2 = num6;
		}
        // Returns the border width for each of the four sides, or four zeros when no border was
        // drawn.
        return new double[4]
        {
            num2,
            num3,
            num4,
            num5
        };
	}
}
/// <summary>
/// A signature field whose field and widget entries live in a single dictionary.
/// </summary>
public class PdfSignatureField : PdfField
{
	private PdfBaseDigitalSignature signature;

	private PdfSignatureLockFieldAction lockFieldAction;
	/// <summary>
	/// Creates the merged field and widget with a 1x1 placeholder Rect, print flag 4 and a solid
	/// border of width 1. Then it snapshots the state and initializes its widgets.
	/// </summary>
	public PdfSignatureField(string name) : base(name)
	{
		GenerateServer(name);
		Type = PdfFieldType.Signature;
		SortImage[PdfNames.FT] = PdfNames.Sig;
		SortImage[PdfNames.T] = new PdfCosString(name);
		SortImage[PdfNames.Type] = PdfNames.Annot;
		SortImage[PdfNames.Subtype] = PdfNames.Widget;
		SortImage[PdfNames.Rect] = new PdfCosArray(new double[4]
		{
			0.0,
			0.0,
			1.0,
			1.0
		});
		SortImage[PdfNames.F] = new PdfCosNumber(4.0);
		PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
		pdfCosDictionary[PdfNames.S] = PdfNames.S;
		pdfCosDictionary[PdfNames.W] = new PdfCosNumber(1.0);
		SortImage[PdfNames.BS] = pdfCosDictionary;
		UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
		EnableXmlFile(true);
	}

	internal PdfSignatureField(string fieldName, PdfCosDictionary fieldDictionary, bool initializeState, bool initializeWidgets) : base(fieldName)
	{
		Type = PdfFieldType.Signature;
		SortImage = fieldDictionary;
		// Wraps an existing Lock dictionary in place, so edits made through LockFieldAction write
		// back into this field's dictionary.
		PdfCosDictionary pdfCosDictionary = SortImage[PdfNames.Lock] as PdfCosDictionary;
		if (pdfCosDictionary != null)
		{
			lockFieldAction = new PdfSignatureLockFieldAction(pdfCosDictionary);
		}
		if (initializeState)
		{
			UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
		}
		PdfCosDictionary pdfCosDictionary2 = SortImage[PdfNames.V] as PdfCosDictionary;
		if (pdfCosDictionary2 != null)
		{
			string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.SubFilter, "");
			// Only these four SubFilter values produce a signature object. Any other value, or a
			// missing V entry, leaves Signature null.
			if (keyValueAsString == "/adbe.pkcs7.detached" || keyValueAsString == "/adbe.pkcs7.sha1" || keyValueAsString == "/ETSI.CAdES.detached" || keyValueAsString == "/ETSI.RFC3161")
			{
				signature = new PdfComputedDigitalSignature(pdfCosDictionary2);
			}
		}
		EnableXmlFile(initializeWidgets);
	}

	public PdfBaseDigitalSignature Signature
	{
		get
		{
			return signature;
		}
		// Writes the signature's dictionary to V, or removes V when the value is null, and then
		// rebuilds the appearance.
		set
		{
			signature = value;
			if (signature == null)
			{
				SortImage[PdfNames.V] = null;
			}
			else
			{
				SortImage[PdfNames.V] = signature.RebuildActivity;
			}
			CreateAppearance();
		}
	}

	public PdfSignatureLockFieldAction LockFieldAction
	{
		get
		{
			return lockFieldAction;
		}
		// Adds or removes the Lock entry so that it tracks the assigned action.
		set
		{
			lockFieldAction = value;
			if (lockFieldAction == null)
			{
				SortImage[PdfNames.Lock] = null;
			}
			else
			{
				SortImage[PdfNames.Lock] = lockFieldAction.CosDictionary;
			}
		}
	}

	/// <summary>
	/// Works on the first widget only, so the field needs at least one widget. Without a signature
	/// the normal appearance is dropped, and otherwise the widget redraws it.
	/// </summary>
	protected internal override void CreateAppearance()
	{
		PdfSignatureWidget pdfSignatureWidget = Widgets[0] as PdfSignatureWidget;
		if (signature == null)
		{
			pdfSignatureWidget.NormalAppearance = null;
		}
		else
		{
			pdfSignatureWidget.CleanContext(true);
		}
	}
}
/// <summary>
/// Lock settings that say which form fields a signature locks.
/// </summary>
public class PdfSignatureLockFieldAction
{
	private PdfCosDictionary dictionary;
    /// <summary>
    /// Chains to the wrapping constructor with a fresh dictionary, then defaults the action to All
    /// with P set to 1.
    /// </summary>
    public PdfSignatureLockFieldAction() : this(new PdfCosDictionaryContainer())
	{
		dictionary[PdfNames.Type] = PdfNames.SigFieldLock;
		dictionary[PdfNames.Action] = PdfNames.All;
		dictionary[PdfNames.P] = new PdfCosNumber(1.0);
	}

	internal PdfSignatureLockFieldAction(PdfCosDictionary dictionary)
	{
		this.dictionary = dictionary;
	}

	public PdfCosDictionary CosDictionary
	{
		get
		{
			return dictionary;
		}
	}

	public PdfSignatureLockType SignatureLockType
	{
		get
		{
			// Reads /Action with /All as the default. Any unrecognized name also falls back to
			// All.
			PdfSignatureLockType result = PdfSignatureLockType.All;
			string text = dictionary.JoinForm("/Action", "/All");
			if (text == "/All")
			{
				result = PdfSignatureLockType.All;
			}
			else if (text == "/Exclude")
			{
				result = PdfSignatureLockType.Exclude;
			}
			else if (text == "/Include")
			{
				result = PdfSignatureLockType.Include;
			}
			return result;
		}
		set
		{
			// The name comes from the enum text, so Exclude is stored as /Exclude.
			dictionary[PdfNames.Action] = new PdfCosName("/" + value.ToString());
		}
	}

	public string[] Fields
	{
		// Returns an empty array when the Fields entry is absent.
		get
		{
			List<string> list = new List<string>();
			PdfCosArray pdfCosArray = dictionary[PdfNames.Fields] as PdfCosArray;
			if (pdfCosArray != null)
			{
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					list.Add(pdfCosArray.GetElementAsString(i));
				}
			}
			return list.ToArray();
		}
		set
		{
			// Null removes the Fields entry. Otherwise the entry is replaced by a new array of
			// strings.
			if (value == null)
			{
				dictionary[PdfNames.Fields] = null;
				return;
			}
			PdfCosArray pdfCosArray = new PdfCosArray();
			for (int i = 0; i < value.Length; i++)
			{
				pdfCosArray.Add(new PdfCosString(value[i]));
			}
			dictionary[PdfNames.Fields] = pdfCosArray;
		}
	}
}
/// <summary>
/// The widget of a signature field, drawing the signer details as its normal appearance.
/// </summary>
public class PdfSignatureWidget : PdfFieldWidget
{
	internal PdfSignatureField DetachDeployment
	{
		get
		{
			return Field as PdfSignatureField;
		}
	}

	public PdfSignatureWidget()
	{
	}

	internal PdfSignatureWidget(PdfCosDictionary widgetDictionary, bool initialize) : base(widgetDictionary, initialize)
	{
	}

	internal override void CleanContext(bool force)
	{
		// With no signature on the owning field, the current appearance is left untouched.
		if (DetachDeployment.Signature == null)
		{
			return;
		}
		PdfStandardRectangle pdfStandardRectangle = AllocateView;
		int rotation = Rotation;
		double num = pdfStandardRectangle.Width;
		double num2 = pdfStandardRectangle.Height;
		// For quarter-turn rotations the width and height are swapped, so a 100x40 box rotated 90
		// yields a 40x100 appearance.
		switch (rotation)
		{
		case 90:
		case 270:
		case -90:
		case -270:
		{
			double num3 = num;
			num = num2;
			num2 = num3;
			break;
		}
		}
		NormalAppearance = new PdfAnnotationAppearance(num, num2);
		hasStandardAppearance = true;
		// A zero-size box cannot hold text, so the appearance just created is dropped again.
		if (num == 0.0 || num2 == 0.0)
		{
			NormalAppearance = null;
			return;
		}
		PdfCosArray value = ExitAssistant();
		appearance.ContentStreamContainer[PdfNames.Matrix] = value;
		PdfFont pdfFont = AppearanceFont;
		// The font falls back from AppearanceFont to Font and then to 10-point Helvetica. A size
		// of zero or less is forced to 10 on that font object.
		if (pdfFont == null)
		{
			pdfFont = Font;
			if (pdfFont == null)
			{
				pdfFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
			}
		}
		if (pdfFont.Size <= 0.0)
		{
			pdfFont.Size = 10.0;
		}
		PdfBrush pdfBrush = new PdfBrush((TextColor != null) ? TextColor : new PdfRgbColor(0, 0, 0));
		// Each detail line is empty when its source value is missing, and empty lines are skipped
		// when drawing.
		string value2 = string.IsNullOrEmpty(DetachDeployment.Signature.ContactInfo) ? "" : ("Digitally signed by " + DetachDeployment.Signature.ContactInfo);
		string value3 = string.IsNullOrEmpty(DetachDeployment.Signature.Reason) ? "" : ("Reason: " + DetachDeployment.Signature.Reason);
		string value4 = string.IsNullOrEmpty(DetachDeployment.Signature.Location) ? "" : ("Location: " + DetachDeployment.Signature.Location);
		string value5 = "";
		PdfCosString pdfCosString = DetachDeployment.Signature.RebuildActivity[PdfNames.M] as PdfCosString;
		if (pdfCosString != null)
		{
			// The date line is built from the signature's M entry, and stays empty when that entry
			// is not a string.
			value5 = string.Format(CultureInfo.InvariantCulture, "{0}", WindowTree.ClearStub(pdfCosString.Value));
		}
		double num4 = pdfFont.DisconnectBookmark(value2);
		double num5 = pdfFont.DisconnectBookmark(value3);
		double num6 = pdfFont.DisconnectBookmark(value4);
		double num7 = pdfFont.DisconnectBookmark(value5);
		// Sized to the widest line plus 2 units wide, and four font sizes tall so that all four
		// possible lines fit.
		PdfFormXObject pdfFormXObject = new PdfFormXObject(Math.Max(Math.Max(Math.Max(num4, num5), num6), num7) + 2.0, pdfFont.Size * 4.0);
		pdfFormXObject.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n2");
		// Lines are drawn at x=1, starting at y=1 and stepping down by the font size. With a
		// 10-point font and three lines, they land at y 1, 11 and 21.
		double y = 1.0;
		if (value2 != "")
		{
			pdfFormXObject.Graphics.DrawString(value2, pdfFont, pdfBrush, 1.0, y);
			y += pdfFont.Size;
		}
		if (value3 != "")
		{
			pdfFormXObject.Graphics.DrawString(value3, pdfFont, pdfBrush, 1.0, y);
			y += pdfFont.Size;
		}
		if (value4 != "")
		{
			pdfFormXObject.Graphics.DrawString(value4, pdfFont, pdfBrush, 1.0, y);
			y += pdfFont.Size;
		}
		if (value5 != "")
		{
			pdfFormXObject.Graphics.DrawString(value5, pdfFont, pdfBrush, 1.0, y);
			y += pdfFont.Size;
		}
		// The text form is scaled to fill the whole appearance box, so longer text shrinks rather
		// than being clipped.
		appearance.Graphics.DrawFormXObject(pdfFormXObject, 0.0, 0.0, num, num2);
	}
}

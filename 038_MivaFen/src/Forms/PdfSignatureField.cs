/*
 * Models signature fields and text-box fields as wrappers over their PDF dictionaries. Property
 * getters read from each field's COS dictionary and setters write back to it, so the dictionary is
 * the state they share. A signature field keeps its signature under V and an optional lock action
 * under Lock. Setting the signature rebuilds the first widget's appearance, which stacks the
 * signer's contact, reason, location and date as text lines. The text-box field maps its options
 * onto bits of the inherited flags, keeps Multiline, Password and Comb mutually exclusive, and
 * pushes each value change to every widget's appearance.
 */
using System;
using System.Collections;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
	public class PdfSignatureField : PdfField
	{
		private PdfBaseDigitalSignature m_signature;

		private PdfSignatureLockFieldAction m_lockFieldAction;

		/// <summary>
		/// The signature's dictionary becomes the field's V entry, and null removes it. The
		/// appearance is then rebuilt through CreateAppearance, so at least one widget must already
		/// exist.
		/// </summary>
		public PdfBaseDigitalSignature Signature
		{
			get
			{
				return m_signature;
			}
			set
			{
				m_signature = value;
				if (m_signature == null)
				{
					base.CosDictionary[PdfNames.V] = null;
				}
				else
				{
					base.CosDictionary[PdfNames.V] = m_signature.CosDictionary;
				}
				CreateAppearance();
			}
		}

		/// <summary>
		/// Mirrors the Lock entry of the field dictionary: a non-null action stores its own
		/// dictionary there, and null clears the key.
		/// </summary>
		public PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return m_lockFieldAction;
			}
			set
			{
				m_lockFieldAction = value;
				if (m_lockFieldAction == null)
				{
					base.CosDictionary[PdfNames.Lock] = null;
				}
				else
				{
					base.CosDictionary[PdfNames.Lock] = m_lockFieldAction.CosDictionary;
				}
			}
		}

		/// <summary>
		/// Builds a new field that is also its own widget annotation. It gets a placeholder 1x1
		/// Rect, annotation flags 4 (the PDF Print flag) and a 1-wide solid border. It is
		/// registered as an indirect object before widgets are created, so the widgets can refer to
		/// it.
		/// </summary>
		public PdfSignatureField(string name)
			: base(name)
		{
			InitNameAndDefaultAppearance(name);
			base.Type = PdfFieldType.Signature;
			base.CosDictionary[PdfNames.FT] = PdfNames.Sig;
			base.CosDictionary[PdfNames.T] = new PdfCosString(name);
			base.CosDictionary[PdfNames.Type] = PdfNames.Annot;
			base.CosDictionary[PdfNames.Subtype] = PdfNames.Widget;
			base.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			base.CosDictionary[PdfNames.F] = new PdfCosNumber(4.0);
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.S] = PdfNames.S;
			pdfCosDictionary[PdfNames.W] = new PdfCosNumber(1.0);
			base.CosDictionary[PdfNames.BS] = pdfCosDictionary;
			base.ObjectReference = PdfEncryptor.RegisterIndirectObject(base.CosDictionary);
			CreateWidgets(forInitialization: true);
		}

		/// <summary>
		/// Wraps an existing dictionary. When createReference is false it is not registered as a
		/// new indirect object.
		/// </summary>
		internal PdfSignatureField(string name, PdfCosDictionary cosDictionary, bool createReference, bool isNew)
			: base(name)
		{
			base.Type = PdfFieldType.Signature;
			base.CosDictionary = cosDictionary;
			if (base.CosDictionary[PdfNames.Lock] is PdfCosDictionary cosDictionary2)
			{
				m_lockFieldAction = new PdfSignatureLockFieldAction(cosDictionary2);
			}
			if (createReference)
			{
				base.ObjectReference = PdfEncryptor.RegisterIndirectObject(base.CosDictionary);
			}
			// A signature object is built only for the four listed SubFilter values. Any other or
			// missing SubFilter leaves Signature null, even though V is present.
			if (base.CosDictionary[PdfNames.V] is PdfCosDictionary pdfCosDictionary)
			{
				string keyValueAsString = pdfCosDictionary.GetKeyValueAsString(PdfNames.SubFilter, string.Empty);
				if (keyValueAsString == "adbe.pkcs7.detached" || keyValueAsString == "adbe.pkcs7.sha1" || keyValueAsString == "ETSI.CAdES.detached" || keyValueAsString == "ETSI.RFC3161")
				{
					m_signature = new PdfComputedDigitalSignature(pdfCosDictionary);
				}
			}
			CreateWidgets(isNew);
		}

		/// <summary>
		/// Only the first widget is updated. With no signature its normal appearance is removed;
		/// otherwise it is redrawn with forceUpdate set.
		/// </summary>
		protected internal override void CreateAppearance()
		{
			PdfSignatureWidget pdfSignatureWidget = base.Widgets[0] as PdfSignatureWidget;
			if (m_signature == null)
			{
				pdfSignatureWidget.NormalAppearance = null;
			}
			else
			{
				pdfSignatureWidget.UpdateStandardAppearance(true);
			}
		}
	}
	/// <summary>
	/// Wraps a signature field lock dictionary, reading and writing it directly with no cached
	/// copies.
	/// </summary>
	public class PdfSignatureLockFieldAction
	{
		private PdfCosDictionary m_cosDictionary;

		public PdfCosDictionary CosDictionary => m_cosDictionary;

		/// <summary>
		/// A missing Action key reads as "All", and any unrecognised value also falls through to
		/// the All default.
		/// </summary>
		public PdfSignatureLockType SignatureLockType
		{
			get
			{
				PdfSignatureLockType result = PdfSignatureLockType.All;
				string keyValueAsString = m_cosDictionary.GetKeyValueAsString("Action", "All");
				if (keyValueAsString == "All")
				{
					result = PdfSignatureLockType.All;
				}
				else if (keyValueAsString == "Exclude")
				{
					result = PdfSignatureLockType.Exclude;
				}
				else if (keyValueAsString == "Include")
				{
					result = PdfSignatureLockType.Include;
				}
				return result;
			}
			set
			{
				// Stores the enum's name with a leading slash. For example, Exclude is written as
				// "/Exclude".
				m_cosDictionary[PdfNames.Action] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Reading returns an empty array when there is no Fields array. Setting null removes the
		/// key, and setting an empty array stores an empty PDF array.
		/// </summary>
		public string[] Fields
		{
			get
			{
				ArrayList arrayList = new ArrayList();
				if (m_cosDictionary[PdfNames.Fields] is PdfCosArray pdfCosArray)
				{
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						arrayList.Add(pdfCosArray.GetElementAsString(i));
					}
				}
				return (string[])arrayList.ToArray(typeof(string));
			}
			set
			{
				if (value == null)
				{
					m_cosDictionary[PdfNames.Fields] = null;
					return;
				}
				PdfCosArray pdfCosArray = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					pdfCosArray.Add(new PdfCosString(value[i]));
				}
				m_cosDictionary[PdfNames.Fields] = pdfCosArray;
			}
		}

		/// <summary>
		/// The new dictionary gets a Type of SigFieldLock, an Action of All and a P of 1 before it
		/// is attached to any field.
		/// </summary>
		public PdfSignatureLockFieldAction()
			: this(new PdfCosDictionaryContainer())
		{
			m_cosDictionary[PdfNames.Type] = PdfNames.SigFieldLock;
			m_cosDictionary[PdfNames.Action] = PdfNames.All;
			m_cosDictionary[PdfNames.P] = new PdfCosNumber(1.0);
		}

		internal PdfSignatureLockFieldAction(PdfCosDictionary cosDictionary)
		{
			m_cosDictionary = cosDictionary;
		}
	}
	public class PdfSignatureWidget : PdfFieldWidget
	{
		internal PdfSignatureField ParentSignatureField => base.Field as PdfSignatureField;

		public PdfSignatureWidget()
		{
		}

		internal PdfSignatureWidget(PdfCosDictionary cosDictionary, bool isNew)
			: base(cosDictionary, isNew)
		{
		}

		/// <summary>
		/// Nothing is drawn without a signature. Any existing appearance is left in place here, and
		/// CreateAppearance handles the null case.
		/// </summary>
		internal override void UpdateStandardAppearance(bool forceUpdate)
		{
			if (ParentSignatureField.Signature == null)
			{
				return;
			}
			PdfStandardRectangle boundingBox = BoundingBox;
			int rotation = Rotation;
			double width = boundingBox.Width;
			double height = boundingBox.Height;
			// For quarter-turn rotations the box's width and height are swapped, so a 100x30 box
			// rotated 90 gets a 30x100 appearance. Other angles keep the box as is.
			switch (rotation)
			{
			case 0:
			case 180:
			case -180:
				break;
			case 90:
			case 270:
			case -90:
			case -270:
			{
				double width2 = width;
				width = height;
				height = width2;
				break;
			}
			}
			base.NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.hasStandardAppearance = true;
			// A zero-size box leaves the widget with no normal appearance, after the flag has
			// already been set.
			if (width == 0.0 || height == 0.0)
			{
				base.NormalAppearance = null;
				return;
			}
			PdfCosArray appearanceMatrix = CreateAppearanceMatrix();
			appearance.ContentStreamContainer[PdfNames.Matrix] = appearanceMatrix;
			// The font falls back from the appearance font to the widget font, then to Helvetica
			// 10. A non-positive size is replaced by 10 on that font object itself.
			PdfFont pdfFont = AppearanceFont;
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
			PdfBrush pdfBrush = new PdfBrush(base.TextColor ?? new PdfRgbColor(0, 0, 0));
			// Each label line is empty when its source value is null or empty. Empty lines are
			// skipped when drawing.
			string text = string.IsNullOrEmpty(ParentSignatureField.Signature.ContactInfo) ? "" : ("Contact: " + ParentSignatureField.Signature.ContactInfo);
			string text2 = string.IsNullOrEmpty(ParentSignatureField.Signature.Reason) ? "" : ("Reason: " + ParentSignatureField.Signature.Reason);
			string text3 = string.IsNullOrEmpty(ParentSignatureField.Signature.Location) ? "" : ("Location: " + ParentSignatureField.Signature.Location);
			string text4 = "";
			// The date line appears only when the signature dictionary has an M string, which is
			// parsed and printed in invariant culture.
			if (ParentSignatureField.Signature.CosDictionary[PdfNames.M] is PdfCosString pdfCosString)
			{
				text4 = string.Format(CultureInfo.InvariantCulture, "Date: {0}", PdfString.ParseDate(pdfCosString.Value));
			}
			double num = pdfFont.GetTextWidth(text);
			double num2 = pdfFont.GetTextWidth(text2);
			double num3 = pdfFont.GetTextWidth(text3);
			double num4 = pdfFont.GetTextWidth(text4);
			// The inner form is as wide as the longest line plus 2 and always four font sizes
			// tall, whatever the number of lines. With size 10 it is 40 high, and lines start at y
			// 1, 11, 21 and 31, moving up only past non-empty lines.
			PdfFormXObject pdfFormXObject = new PdfFormXObject(Math.Max(Math.Max(Math.Max(num, num2), num3), num4) + 2.0, pdfFont.Size * 4.0);
			pdfFormXObject.ContentStreamContainer[PdfNames.Name] = new PdfCosName("n2");
			double num5 = 1.0;
			if (text != "")
			{
				pdfFormXObject.Graphics.DrawString(text, pdfFont, pdfBrush, 1.0, num5);
				num5 += pdfFont.Size;
			}
			if (text2 != "")
			{
				pdfFormXObject.Graphics.DrawString(text2, pdfFont, pdfBrush, 1.0, num5);
				num5 += pdfFont.Size;
			}
			if (text3 != "")
			{
				pdfFormXObject.Graphics.DrawString(text3, pdfFont, pdfBrush, 1.0, num5);
				num5 += pdfFont.Size;
			}
			if (text4 != "")
			{
				pdfFormXObject.Graphics.DrawString(text4, pdfFont, pdfBrush, 1.0, num5);
				num5 += pdfFont.Size;
			}
			// The whole form is scaled to fill the appearance box. A two-line text therefore still
			// takes the four-line height, and its proportions change with the box.
			appearance.Graphics.DrawFormXObject(pdfFormXObject, 0.0, 0.0, width, height);
		}
	}
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Reads V as a string and returns null when it is absent. Writing goes through
		/// SetFieldValue, so every widget is redrawn.
		/// </summary>
		public string Text
		{
			get
			{
				return base.CosDictionary.GetKeyValueAsString("V", null);
			}
			set
			{
				this.SetFieldValue(value);
			}
		}

		/// <summary>
		/// Setting true clears Password and Comb. Clearing the others does not cascade back, so the
		/// mutual resets end after one level.
		/// </summary>
		public bool Multiline
		{
			get
			{
				return (m_flags & 0x1000) == 4096;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num & -4097) : (num | 0x1000));
				m_flags = num;
				if (Multiline)
				{
					Password = false;
					Comb = false;
				}
			}
		}

		/// <summary>
		/// Uses inverted logic: Scroll is true while bit 0x800000 is clear, and setting it true
		/// clears that bit.
		/// </summary>
		public bool Scroll
		{
			get
			{
				return (m_flags & 0x800000) != 8388608;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num | 0x800000) : (num & -8388609));
				m_flags = num;
			}
		}

		/// <summary>
		/// Also inverted: SpellCheck is true while bit 0x400000 is clear.
		/// </summary>
		public bool SpellCheck
		{
			get
			{
				return (m_flags & 0x400000) != 4194304;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num | 0x400000) : (num & -4194305));
				m_flags = num;
			}
		}

		public bool Password
		{
			get
			{
				return (m_flags & 0x2000) == 8192;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num & -8193) : (num | 0x2000));
				m_flags = num;
				if (Password)
				{
					Multiline = false;
					Comb = false;
				}
			}
		}

		/// <summary>
		/// Turning Comb on turns Multiline and Password off, using the same one-level reset as
		/// those two properties.
		/// </summary>
		public bool Comb
		{
			get
			{
				return (m_flags & 0x1000000) == 16777216;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num & -16777217) : (num | 0x1000000));
				m_flags = num;
				if (value)
				{
					Multiline = false;
					Password = false;
				}
			}
		}

		/// <summary>
		/// Turning FileSelect on sets bit 0x400000 to disable spell checking, clears 0x800000 to
		/// allow scrolling, and turns off Password and Multiline.
		/// </summary>
		public bool FileSelect
		{
			get
			{
				return (m_flags & 0x100000) == 1048576;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num & -1048577) : (num | 0x100000));
				m_flags = num;
				if (FileSelect)
				{
					SpellCheck = false;
					Scroll = true;
					Password = false;
					Multiline = false;
				}
			}
		}

		internal bool DoNotSpellCheck
		{
			get
			{
				return (m_flags & 0x2000000) == 33554432;
			}
			set
			{
				int num = m_flags;
				num = ((!value) ? (num & -33554433) : (num | 0x2000000));
				m_flags = num;
			}
		}

		/// <summary>
		/// Reads 0 when MaxLen is absent. The setter writes only on a change, so setting 0 on a
		/// field without MaxLen adds nothing.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return base.CosDictionary.GetKeyValueAsInt("MaxLen", 0);
			}
			set
			{
				if (MaxLength != value)
				{
					base.CosDictionary[PdfNames.MaxLen] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Creates a new text box with the same widget defaults as a signature field. Scrolling is
		/// allowed, and the first widget gets black Helvetica 10.
		/// </summary>
		public PdfTextBoxField(string name)
			: base(name)
		{
			InitNameAndDefaultAppearance(name);
			base.Type = PdfFieldType.TextBox;
			base.CosDictionary[PdfNames.FT] = PdfNames.Tx;
			base.CosDictionary[PdfNames.Type] = PdfNames.Annot;
			base.CosDictionary[PdfNames.Subtype] = PdfNames.Widget;
			base.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			base.CosDictionary[PdfNames.F] = new PdfCosNumber(4.0);
			base.CosDictionary[PdfNames.T] = new PdfCosString(name);
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.S] = PdfNames.S;
			pdfCosDictionary[PdfNames.W] = new PdfCosNumber(1.0);
			base.CosDictionary[PdfNames.BS] = pdfCosDictionary;
			Scroll = true;
			ReadOnly = false;
			base.ObjectReference = PdfEncryptor.RegisterIndirectObject(base.CosDictionary);
			CreateWidgets(forInitialization: true);
			base.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
			base.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		/// <summary>
		/// When a reference is created, the registered object's Parent is set to whatever the
		/// supplied dictionary holds under AcroForm.
		/// </summary>
		internal PdfTextBoxField(string name, PdfCosDictionary cosDictionary, bool createReference, bool isNew)
			: base(name)
		{
			base.Type = PdfFieldType.TextBox;
			base.CosDictionary = cosDictionary;
			if (createReference)
			{
				this.name = name;
				base.ObjectReference = PdfEncryptor.RegisterIndirectObject(base.CosDictionary);
				base.ObjectReference[PdfNames.Parent] = cosDictionary[PdfNames.AcroForm];
			}
			CreateWidgets(isNew);
		}

		/// <summary>
		/// A changed value is stored as its ToString text under V, and null removes V. Every widget
		/// then redraws with forceUpdate so all views match.
		/// </summary>
		protected override void SetFieldValue(object value)
		{
			if (value != Value)
			{
				if (value != null)
				{
					base.CosDictionary[PdfNames.V] = new PdfCosString(value.ToString());
				}
				else
				{
					base.CosDictionary[PdfNames.V] = null;
				}
				for (int i = 0; i < base.Widgets.Count; i++)
				{
					base.Widgets[i].UpdateStandardAppearance(true);
				}
			}
		}

		/// <summary>
		/// ReadOnly is lowered while Value and Text are written, then restored. A FieldFlags word
		/// other than long.MaxValue replaces all five options and skips the set and clear words.
		/// Assignment order matters: flags 0x3000 set Multiline, then Password clears it, leaving
		/// only Password.
		/// </summary>
		internal override void ApplyProperties(PdfFormInfo formInfo)
		{
			bool readOnly = ReadOnly;
			ReadOnly = false;
			Value = formInfo.TextItemValue;
			Text = formInfo.TextItemValue;
			ReadOnly = readOnly;
			base.ApplyProperties(formInfo);
			if (formInfo.FieldFlags != long.MaxValue)
			{
				Multiline = (formInfo.FieldFlags & 0x1000) == 4096;
				Password = (formInfo.FieldFlags & 0x2000) == 8192;
				SpellCheck = (formInfo.FieldFlags & 0x400000) != 4194304;
				Scroll = (formInfo.FieldFlags & 0x800000) != 8388608;
				Comb = (formInfo.FieldFlags & 0x1000000) == 16777216;
				return;
			}
			// The set word is applied before the clear word, so a bit named in both ends up
			// cleared.
			if (formInfo.SetFieldFlags != long.MaxValue)
			{
				if ((formInfo.SetFieldFlags & 0x1000) == 4096) Multiline = true;
				if ((formInfo.SetFieldFlags & 0x2000) == 8192) Password = true;
				if ((formInfo.SetFieldFlags & 0x400000) == 4194304) SpellCheck = false;
				if ((formInfo.SetFieldFlags & 0x800000) == 8388608) Scroll = false;
				if ((formInfo.SetFieldFlags & 0x1000000) == 16777216) Comb = true;
			}
			// Only the options whose bits the clear word names are changed here.
			if (formInfo.ClearFieldFlags != long.MaxValue)
			{
				if ((formInfo.ClearFieldFlags & 0x1000) == 4096) Multiline = false;
				if ((formInfo.ClearFieldFlags & 0x2000) == 8192) Password = false;
				if ((formInfo.ClearFieldFlags & 0x400000) == 4194304) SpellCheck = true;
				if ((formInfo.ClearFieldFlags & 0x800000) == 8388608) Scroll = true;
				if ((formInfo.ClearFieldFlags & 0x1000000) == 16777216) Comb = false;
			}
		}

		/// <summary>
		/// The style string is written as both the value and the text. ReadOnly is lowered around
		/// the writes and restored afterwards.
		/// </summary>
		internal override void ApplyStyle(ActionEventInfo actionEventInfo)
		{
			bool readOnly = ReadOnly;
			ReadOnly = false;
			Value = actionEventInfo.FolderStyle;
			Text = actionEventInfo.FolderStyle;
			ReadOnly = readOnly;
		}
	}
}

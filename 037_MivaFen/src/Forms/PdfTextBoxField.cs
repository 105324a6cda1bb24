/*
 * Models a PDF text box form field. Its flag bits live in the integer HideDialog, and its value
 * lives in the OpenToolbar dictionary. Each boolean property tests or flips one bit. Turning on
 * Multiline, Password, Comb or FileSelect also switches off the options it conflicts with. Writes
 * to Text go through SetFieldValue, which stores the value and has every widget redraw. The public
 * constructor fills a fresh dictionary and one widget in Helvetica 10 black, the internal one
 * wraps a loaded dictionary, and EditToolbar and DeletePath copy imported values and flags onto
 * the field.
 */
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the PDF text box form field item.
	/// </summary>	
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxField"/> class.
		/// </summary>
		/// <param name="name">The field name.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="name"/> is null.</exception>
		public PdfTextBoxField(string name) :
			base(name)
		{
			CloneDevice(name);
			Type = PdfFieldType.TextBox;

			OpenToolbar[PdfNames.FT] = PdfNames.Tx;
			OpenToolbar[PdfNames.Type] = PdfNames.Annot;
			OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;
			// The rectangle starts as 1 by 1 at the origin. The flags start as the Print bit, cast
			// through int because PdfCosNumber is built from a double.
			OpenToolbar[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			OpenToolbar[PdfNames.F] = new PdfCosNumber((double)(int)PdfAnnotationFlags.Print);
			OpenToolbar[PdfNames.T] = new PdfCosString(name);
			// Border style dictionary: its S entry is set to the S name and its W entry to 1.
			PdfCosDictionary bs = new PdfCosDictionary();
			bs[PdfNames.S] = PdfNames.S;
			bs[PdfNames.W] = new PdfCosNumber(1D);
			OpenToolbar[PdfNames.BS] = bs;

			// Setting Scroll to true clears the AllowDoNotScroll bit, so a new field scrolls by
			// default.
			Scroll = true;
			ReadOnly = false;
			SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);
			// Widgets[0] is indexed right below, so the widgets must be built before the font and
			// color are set.
			BuildPartition(true);
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10D);
			Widgets[0].TextColor = new PdfRgbColor(0,0,0);
		}

		/// <summary>
		/// Wraps a dictionary that has already been loaded instead of building one. Only a root
		/// field takes the name and gets a SaveQueue, whose Parent is copied from the dictionary's
		/// AcroForm entry.
		/// </summary>
		internal PdfTextBoxField(string fieldName, PdfCosDictionary dictionary, bool isRoot, bool loadWidgets)
			: base(fieldName)
		{
			Type = PdfFieldType.TextBox;
			OpenToolbar = dictionary;
			if (isRoot)
			{
				name = fieldName;
				SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);
				SaveQueue[PdfNames.Parent] = dictionary[PdfNames.AcroForm];
			}
			BuildPartition(loadWidgets);
		}

		/// <summary>
		/// Gets or sets the value text.
		/// </summary>
		/// <value>The value text.</value>
		public string Text
		{
			get
			{
				// The key comes from MemoryInfo.BatchBuildMethod, and null is the fallback handed
				// to DetachIcon.
				return (string)OpenToolbar.DetachIcon(MemoryInfo.BatchBuildMethod(25895), null);
			}
			set
			{
				SetFieldValue(value);
			}
		}

		/// <summary>
		/// Determines if text is multiple-line form.
		/// </summary>
		public bool Multiline
		{
			get
			{
				return (HideDialog & (int)PdfTextBoxFieldFlags.Multiline) == (int)PdfTextBoxFieldFlags.Multiline;
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags |= (int)PdfTextBoxFieldFlags.Multiline;
				}
				else
				{
					flags &= ~(int)PdfTextBoxFieldFlags.Multiline;
				}
				HideDialog = flags;

				// Clearing Password and Comb here cannot loop back, because their setters only
				// cascade when switched on.
				if (Multiline)
				{
					Password = false;
					Comb = false;
				}
			}
		}

		/// <summary>
		/// Determines if text field content scrolls beyond widget limits.
		/// </summary>
		public bool Scroll
		{
			get
			{
				// The stored bit is the negative, so a clear AllowDoNotScroll bit reads as true.
				// SpellCheck below follows the same inverted pattern.
				return !((HideDialog & (int)PdfTextBoxFieldFlags.AllowDoNotScroll) == (int)PdfTextBoxFieldFlags.AllowDoNotScroll);
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags &= ~(int)PdfTextBoxFieldFlags.AllowDoNotScroll;
				}
				else
				{
					flags |= (int)PdfTextBoxFieldFlags.AllowDoNotScroll;
				}
				HideDialog = flags;
			}
		}

		/// <summary>
		/// Determines enable or disable spell check for the form field.
		/// </summary>
		public bool SpellCheck
		{
			get
			{
				return !((HideDialog & (int)PdfTextBoxFieldFlags.DoNotSpellCheck) == (int)PdfTextBoxFieldFlags.DoNotSpellCheck);
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags &= ~(int)PdfTextBoxFieldFlags.DoNotSpellCheck;
				}
				else
				{
					flags |= (int)PdfTextBoxFieldFlags.DoNotSpellCheck;
				}
				HideDialog = flags;
			}
		}

		/// <summary>
		/// Determines if text is used to store password.
		/// </summary>
		public bool Password
		{
			get
			{
				return (HideDialog & (int)PdfTextBoxFieldFlags.Password) == (int)PdfTextBoxFieldFlags.Password;
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags |= (int)PdfTextBoxFieldFlags.Password;
				}
				else
				{
					flags &= ~(int)PdfTextBoxFieldFlags.Password;
				}
				HideDialog = flags;

				if (Password)
				{
					Multiline = false;
					Comb = false;
				}
			}
		}

		/// <summary>
		/// Determines if text is spread on differents segments.
		/// </summary>
		public bool Comb
		{
			get
			{
				return (HideDialog & (int)PdfTextBoxFieldFlags.Comb) == (int)PdfTextBoxFieldFlags.Comb;
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags |= (int)PdfTextBoxFieldFlags.Comb;
				}
				else
				{
					flags &= ~(int)PdfTextBoxFieldFlags.Comb;
				}
				HideDialog = flags;

				if (value)
				{
					Multiline = false;
					Password = false;
				}
			}
		}

		/// <summary>
		/// Determines if form field accepts value of path.
		/// </summary>
		public bool FileSelect
		{
			get
			{
				return (HideDialog & (int)PdfTextBoxFieldFlags.FileSelect) == (int)PdfTextBoxFieldFlags.FileSelect;
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags |= (int)PdfTextBoxFieldFlags.FileSelect;
				}
				else
				{
					flags &= ~(int)PdfTextBoxFieldFlags.FileSelect;
				}
				HideDialog = flags;

				// Turning FileSelect on sets DoNotSpellCheck, clears AllowDoNotScroll and switches
				// off Password and Multiline. Comb is left as it is.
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
		/// Gets or sets field rich text, only for XFA forms. (reserved, not supported)
		/// </summary>
		internal bool ResolveSolution
		{
			get
			{
				return (HideDialog & (int)PdfTextBoxFieldFlags.RichText) == (int)PdfTextBoxFieldFlags.RichText;
			}
			set
			{
				int flags = HideDialog;
				if (value)
				{
					flags |= (int)PdfTextBoxFieldFlags.RichText;
				}
				else
				{
					flags &= ~(int)PdfTextBoxFieldFlags.RichText;
				}
				HideDialog = flags;
			}
		}

		/// <summary>
		/// Gets or sets the field text limit.
		/// </summary>
		/// <value>The text limit.</value>
		public int MaxLength
		{
			get
			{
				return (int)OpenToolbar.AddQueue(MemoryInfo.BatchBuildMethod(138531), 0);
			}
			set
			{
				if (MaxLength != value)
				{
					// Writes only on change. Setting 0 on a field with no stored length adds no
					// entry, since the getter already returns 0.
					OpenToolbar[PdfNames.MaxLen] = new PdfCosNumber((double)value);
				}
			}
		}

		protected override void SetFieldValue(object value)
		{
			// When value equals the current Value, nothing is written and no widget redraws.
			if (value != Value)
			{
				if (value != null)
				{
					OpenToolbar[PdfNames.V] = new PdfCosString(value.ToString());
				}
				else
				{
					OpenToolbar[PdfNames.V] = null;
				}
				int h = 0;
				// Each widget rebuilds its appearance with compression, so the new text shows.
				while (h < Widgets.Count)
				{
					Widgets[h].ShowNode(true);
					h++;
				}
			}
		}

		internal override void EditToolbar(ControlFactory data)
		{
			// ReadOnly is cleared just for the two assignments and then restored to what it was.
			bool readOnly = ReadOnly;
			ReadOnly = false;
			Value = data.ShowDockingPane;
			Text = data.ShowDockingPane;
			ReadOnly = readOnly;

			base.EditToolbar(data);
			// long.MaxValue marks a flag set as not supplied. A supplied EditToolbar set wins, and
			// the return skips DeletePath and OpenDevice.
			if (data.EditToolbar != long.MaxValue)
			{
				// Order matters because of the cascades. If both the Multiline and Password bits
				// are set, Multiline turns on, then Password turns on and clears Multiline,
				// leaving only Password.
				Multiline = (data.EditToolbar & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline;
				Password = (data.EditToolbar & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password;
				SpellCheck = !((data.EditToolbar & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck);
				Scroll = !((data.EditToolbar & (long)PdfTextBoxFieldFlags.AllowDoNotScroll) == (long)PdfTextBoxFieldFlags.AllowDoNotScroll);
				Comb = (data.EditToolbar & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb;

				return;
			}

			// When EditToolbar is absent, DeletePath gives the full flag state, and OpenDevice may
			// then clear flags on top of it.
			if (data.DeletePath != long.MaxValue)
			{
				Multiline = (data.DeletePath & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline;
				Password = (data.DeletePath & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password;
				SpellCheck = !((data.DeletePath & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck);
				Scroll = !((data.DeletePath & (long)PdfTextBoxFieldFlags.AllowDoNotScroll) == (long)PdfTextBoxFieldFlags.AllowDoNotScroll);
				Comb = (data.DeletePath & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb;
			}

			if (data.OpenDevice != long.MaxValue)
			{
				// This branch reads its bits from OpenDevice, where a set bit clears the flag and a
				// clear bit leaves it as it is.
				Multiline = Multiline && !((data.OpenDevice & (long)PdfTextBoxFieldFlags.Multiline) == (long)PdfTextBoxFieldFlags.Multiline);
				Password = Password && !((data.OpenDevice & (long)PdfTextBoxFieldFlags.Password) == (long)PdfTextBoxFieldFlags.Password);
				SpellCheck = SpellCheck || (data.OpenDevice & (long)PdfTextBoxFieldFlags.DoNotSpellCheck) == (long)PdfTextBoxFieldFlags.DoNotSpellCheck;
				Scroll = Scroll || (data.OpenDevice & (long)PdfTextBoxFieldFlags.AllowDoNotScroll) == (long)PdfTextBoxFieldFlags.AllowDoNotScroll;
				Comb = Comb && !((data.OpenDevice & (long)PdfTextBoxFieldFlags.Comb) == (long)PdfTextBoxFieldFlags.Comb);
			}
		}

		/// <summary>
		/// Only the value and text are copied, under the same ReadOnly bracket. The text box flags
		/// are left untouched.
		/// </summary>
		internal override void DeletePath(ConnectionFactory data)
		{
			bool readOnly = ReadOnly;
			ReadOnly = false;
			Value = data.ConnectPath;
			Text = data.ConnectPath;
			ReadOnly = readOnly;
		}
	}
}

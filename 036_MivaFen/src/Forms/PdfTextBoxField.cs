using System;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Handlers;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents text box field.
	/// </summary>
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxField"/> class.
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <exception cref="System.ArgumentException">
		/// <para>No field name is specified.</para>
		/// </exception>
		public PdfTextBoxField(string name) : base(name)
		{
			FindSolution(name);

			Type = PdfFieldType.TextBox;

			IncreaseSelection[PdfNames.FT] = PdfNames.Tx;

			IncreaseSelection[PdfNames.Type] = PdfNames.Annot;

			IncreaseSelection[PdfNames.Subtype] = PdfNames.Widget;

			// A placeholder 1 x 1 rectangle and print flag 4 give the new widget valid annotation
			// entries until it is placed.
			IncreaseSelection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

			IncreaseSelection[PdfNames.F] = new PdfCosNumber(4);

			IncreaseSelection[PdfNames.T] = new PdfCosString(name);

			PdfCosDictionary description = new PdfCosDictionary();

			description[PdfNames.S] = PdfNames.S;

			description[PdfNames.W] = new PdfCosNumber(1);

			IncreaseSelection[PdfNames.BS] = description;

			Scroll = true;

			ReadOnly = false;

			ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);

			RemoveAssistant(true);

			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		#region Internal constructors

		internal PdfTextBoxField(string fieldName, PdfCosDictionary dictionary, bool isMerged, bool loadWidgets) : base(fieldName)
		{
			Type = PdfFieldType.TextBox;

			IncreaseSelection = dictionary;

			// A merged field shares its dictionary with the widget, so the widget's parent is
			// taken from the dictionary's AcroForm entry.
			if (isMerged)
			{
				name = fieldName;

				ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);

				ConnectMemory[PdfNames.Parent] = dictionary[PdfNames.AcroForm];
			}

			RemoveAssistant(loadWidgets);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets field text value.
		/// </summary>
		public string Text
		{
			get { return (string)IncreaseSelection.ClearEditor(ActivatorEditor.ConnectActivity(25046), null); }

			set { SetFieldValue(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether field has multiple lines of text.
		/// </summary>
		public bool Multiline
		{
			get { return (EditDatabase & 4096) == 4096; }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags |= 4096;
				}
				else
				{
					flags &= ~4096;
				}

				EditDatabase = flags;

				// Multiline excludes password and comb, so turning it on clears both.
				if (Multiline)
				{
					Password = false;

					Comb = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text field can scroll text when the text ends.
		/// </summary>
		public bool Scroll
		{
			// The bit stores "do not scroll", so the property is its inverse and a clear flag
			// means scrolling is on.
			get { return !((EditDatabase & 8388608) == 8388608); }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags &= ~8388608;
				}
				else
				{
					flags |= 8388608;
				}

				EditDatabase = flags;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether spell checker is applied when editing text field. Default value is True, if DoNotSpellCheck flag is specified field has False value.
		/// </summary>
		public bool SpellCheck
		{
			// The bit stores "do not spell check", so a clear flag means spell checking is on.
			get { return !((EditDatabase & 4194304) == 4194304); }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags &= ~4194304;
				}
				else
				{
					flags |= 4194304;
				}

				EditDatabase = flags;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text in field should be represented as asterisks or bullet characters instead of actual characters.
		/// </summary>
		public bool Password
		{
			get { return (EditDatabase & 8192) == 8192; }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags |= 8192;
				}
				else
				{
					flags &= ~8192;
				}

				EditDatabase = flags;

				// A password field is single-line and not combed.
				if (Password)
				{
					Multiline = false;

					Comb = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets text field with fixed number of spaced positions for characters. When this value is set to True, text is spread equally. To use comb functionality MaxLength has to be set to specify width of comb in characters.
		/// </summary>
		public bool Comb
		{
			get { return (EditDatabase & 16777216) == 16777216; }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags |= 16777216;
				}
				else
				{
					flags &= ~16777216;
				}

				EditDatabase = flags;

				// Comb needs a single, plain line, so multiline and password are cleared.
				if (value)
				{
					Multiline = false;

					Password = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text field used for file selection.
		/// </summary>
		public bool FileSelect
		{
			get { return (EditDatabase & 1048576) == 1048576; }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags |= 1048576;
				}
				else
				{
					flags &= ~1048576;
				}

				EditDatabase = flags;

				// A file selection field is single-line, scrolling, not a password and not spell
				// checked.
				if (FileSelect)
				{
					SpellCheck = false;

					Scroll = true;

					Password = false;

					Multiline = false;
				}
			}
		}

		internal bool ListComponent
		{
			get { return (EditDatabase & 33554432) == 33554432; }

			set
			{
				int flags = EditDatabase;

				if (value)
				{
					flags |= 33554432;
				}
				else
				{
					flags &= ~33554432;
				}

				EditDatabase = flags;
			}
		}

		/// <summary>
		/// Gets or sets maximum number of characters that can be placed in text field.
		/// </summary>
		public int MaxLength
		{
			get { return (int)IncreaseSelection.SplitCommand(ActivatorEditor.ConnectActivity(171161), 0); }

			// MaxLen is written only on change, so an unchanged value adds no entry to a
			// dictionary that lacked one.
			set { if (MaxLength != value) IncreaseSelection[PdfNames.MaxLen] = new PdfCosNumber(value); }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Sets field value.
		/// </summary>
		/// <param name="value">Field value.</param>
		protected override void SetFieldValue(object value)
		{
			if (value != Value)
			{
				if (value != null)
				{
					IncreaseSelection[PdfNames.V] = new PdfCosString(value.ToString());
				}
				else
				{
					IncreaseSelection[PdfNames.V] = null;
				}

				// A value change makes every widget rebuild its appearance, so the drawn text
				// matches V.
				int i = 0;

				while (i < Widgets.Count)
				{
					Widgets[i].ToggleStream(true);

					i++;
				}
			}
		}

		internal override void DisconnectFile(StoreScope data)
		{
			// ReadOnly is cleared around the assignments so the value loads even for read-only
			// fields, then restored.
			bool readOnly = ReadOnly;

			ReadOnly = false;

			Value = data.BatchBuildDatabase;

			Text = data.BatchBuildDatabase;

			ReadOnly = readOnly;

			base.DisconnectFile(data);

			// Flags from DisconnectFile take precedence; AllocatePartition is read only when
			// DisconnectFile is long.MaxValue, which marks an absent value.
			if (data.DisconnectFile != long.MaxValue)
			{
				Multiline = (data.DisconnectFile & 4096) == 4096;

				Password = (data.DisconnectFile & 8192) == 8192;

				SpellCheck = !((data.DisconnectFile & 4194304) == 4194304);

				Scroll = !((data.DisconnectFile & 8388608) == 8388608);

				Comb = (data.DisconnectFile & 16777216) == 16777216;

				return;
			}

			if (data.AllocatePartition != long.MaxValue)
			{
				Multiline = (data.AllocatePartition & 4096) == 4096;

				Password = (data.AllocatePartition & 8192) == 8192;

				SpellCheck = !((data.AllocatePartition & 4194304) == 4194304);

				Scroll = !((data.AllocatePartition & 8388608) == 8388608);

				Comb = (data.AllocatePartition & 16777216) == 16777216;
			}

			if (data.OrderEditor != long.MaxValue)
			{
				if ((data.OrderEditor & 4096) == 4096)
				{
					Multiline = false;
				}

				if ((data.OrderEditor & 8192) == 8192)
				{
					Password = false;
				}

				if ((data.OrderEditor & 4194304) == 4194304)
				{
					SpellCheck = true;
				}

				if ((data.OrderEditor & 8388608) == 8388608)
				{
					Scroll = true;
				}

				if ((data.OrderEditor & 16777216) == 16777216)
				{
					Comb = false;
				}
			}
		}

		internal override void AllocatePartition(ContextDesigner data)
		{
			bool readOnly = ReadOnly;

			ReadOnly = false;

			Value = data.DisconnectMemory;

			Text = data.DisconnectMemory;

			ReadOnly = readOnly;
		}

		#endregion
	}
}

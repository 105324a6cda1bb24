/*
 * Models a PDF check box form field whose checked state lives in its widgets. The public
 * constructor fills a new field dictionary with button, widget-annotation, Off-state and
 * appearance entries, then builds widgets and styles the first one. The internal constructor
 * adopts an existing dictionary instead. Checked and the value accessors read or write the
 * widgets: the field counts as checked when any widget is, and a string value checks the widget
 * whose export value matches. The two internal overrides at the end assign Value with ReadOnly
 * cleared, then restore ReadOnly.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// The field type for a check box in a form.
	/// </summary>
	public class PdfCheckBoxField : PdfField
	{
		/// <summary>
		/// Initializes new instance of the PdfCheckBoxField class.
		/// </summary>
		/// <param name="name">The field name.</param>
		public PdfCheckBoxField(string name)
			: base(name)
		{
			CloneDevice(name);
			Type = PdfFieldType.CheckBox;
			OpenToolbar[PdfNames.FT] = PdfNames.Btn;
			OpenToolbar[PdfNames.Type] = PdfNames.Annot;
			OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;
			OpenToolbar[PdfNames.H] = PdfNames.I;
			// A new field starts unchecked, because both the appearance state AS and the value V
			// are Off.
			OpenToolbar[PdfNames.AS] = PdfNames.Off;
			OpenToolbar[PdfNames.V] = PdfNames.Off;
			// The rectangle is 1x1 at the origin, and both widget appearances set below are also
			// 1x1.
			OpenToolbar[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
			OpenToolbar[PdfNames.F] = new PdfCosNumber(4d);
			OpenToolbar[PdfNames.T] = new PdfCosString(name);
			PdfCosDictionary bs = new PdfCosDictionary();
			bs[PdfNames.S] = PdfNames.S;
			bs[PdfNames.W] = new PdfCosNumber(1d);
			OpenToolbar[PdfNames.BS] = bs;
			PdfCosDictionary yes = new PdfCosDictionary();
			yes[PdfNames.Yes] = PdfCosNull.DisableDrive;
			PdfCosDictionary ap = new PdfCosDictionary();
			ap[PdfNames.N] = yes;
			OpenToolbar[PdfNames.AP] = ap;
			SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);

			// Widgets[0] is used right after this call, so the constructor relies on this call
			// leaving at least one widget.
			BuildPartition(true);
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0d);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
			(Widgets[0] as PdfCheckBoxWidget).CheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1, 1);
			(Widgets[0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1, 1);
		}

		internal PdfCheckBoxField(string name, PdfCosDictionary dictionary, bool mapped, bool loaded)
			: base(name)
		{
			Type = PdfFieldType.CheckBox;
			OpenToolbar = dictionary;

			// Unmapped fields skip both the name assignment and the SaveQueue setup.
			if (mapped)
			{
				this.name = name;
				SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);
			}

			BuildPartition(loaded);
		}

		/// <summary>
		/// Gets or sets the checked state of check box field.
		/// </summary>
		public bool Checked
		{
			get
			{
				// The widgets are combined with OR, so with no widgets the result is false, and
				// with two widgets of which one is checked it is true.
				bool result = false;

				for (int i = 0; i < Widgets.Count; i++)
				{
					var widget = (Widgets[i] as PdfCheckBoxWidget);
					result = result || widget.Checked;
				}

				return result;
			}
			set
			{
				for (int i = 0; i < Widgets.Count; i++)
					(Widgets[i] as PdfCheckBoxWidget).Checked = value;
			}
		}

		/// <summary>
		/// Return a value for the field.
		/// </summary>
		/// <returns>The current field value.</returns>
		protected override object GetFieldValue()
		{
			// This returns the export value of the first checked widget, or an empty string when
			// none is checked.
			for (int i = 0; i < Widgets.Count; i++)
			{
				var widget = (Widgets[i] as PdfCheckBoxWidget);

				if (widget.Checked)
					return widget.ExportValue;
			}

			return "";
		}

		/// <summary>
		/// Sets the field value.
		/// </summary>
		/// <param name="value">The value to set.</param>
		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				Checked = false;
			}
			else if (value.GetType() == typeof(bool))
			{
				// Only an exact bool takes this path, and any other non-null value is matched as a
				// string.
				Checked = (bool)value;
			}
			else
			{
				string stringValue = value.ToString();

				// Every widget is cleared first, and then only the first widget whose export value
				// equals the string is checked. A string that matches no widget leaves the field
				// unchecked.
				Checked = false;

				for (int i = 0; i < Widgets.Count; i++)
				{
					var widget = (Widgets[i] as PdfCheckBoxWidget);

					if (widget.ExportValue == stringValue)
					{
						widget.Checked = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Sets the field default value.
		/// </summary>
		/// <param name="value">The value to set.</param>
		protected override void SetFieldDefaultValue(object value)
		{
			if (value != Value)
			{
				// A null value is stored under DV as an empty name object.
				string defaultValue = value == null ? "" : value.ToString();
				OpenToolbar[PdfNames.DV] = new PdfCosName(defaultValue);
			}
		}

		internal override void EditToolbar(ControlFactory source)
		{
			// ReadOnly is cleared around the Value assignment, and its earlier state is restored
			// before the base call.
			bool isFieldReadOnly = ReadOnly;
			ReadOnly = false;

			if (source.ShowDockingPane.Length > 0)
			{
				// When the text starts with the string that MemoryInfo.BatchBuildMethod(202)
				// returns, exactly one leading character is dropped, whatever that string's
				// length.
				int startIndex = source.ShowDockingPane.StartsWith(MemoryInfo.BatchBuildMethod(202)) ? 1 : 0;
				Value = source.ShowDockingPane.Substring(startIndex);
			}

			ReadOnly = isFieldReadOnly;

			base.EditToolbar(source);
		}

		internal override void DeletePath(ConnectionFactory source)
		{
			bool isFieldReadOnly = ReadOnly;
			ReadOnly = false;

			// This uses the same ReadOnly save and restore as EditToolbar, but makes no base call.
			Value = source.ConnectPath;

			ReadOnly = isFieldReadOnly;
		}
	}
}

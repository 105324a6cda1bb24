/*
 * Represents a checkbox form field whose state is kept both in a COS dictionary (FindPlugin) and
 * in its PdfCheckBoxWidget widgets. The public constructor builds a new dictionary with button,
 * widget-annotation, border and appearance entries and then loads widgets from it, while the
 * internal one adopts an existing dictionary. Checked and the value overrides convert between
 * export values and the checked state of each widget. The import overrides lift ReadOnly while
 * they assign Value and then restore it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Forms
{
	/// <summary>
	/// PDF checkbox field.
	/// </summary>
	public class PdfCheckBoxField : PdfField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCheckBoxField"/> class.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		public PdfCheckBoxField(string name)
			: base(name)
		{
            ListBuilder(name);
			Type = PdfFieldType.CheckBox;

			// The one dictionary holds both field keys and widget annotation keys, as the PDF
			// format allows for a merged field and widget.
			FindPlugin[PdfNames.FT] = PdfNames.Btn;

			FindPlugin[PdfNames.Type] = PdfNames.Annot;
			FindPlugin[PdfNames.Subtype] = PdfNames.Widget;
			FindPlugin[PdfNames.H] = PdfNames.I;
			// Both the appearance state and the value start as Off, so a new checkbox is
			// unchecked.
			FindPlugin[PdfNames.AS] = PdfNames.Off;
			FindPlugin[PdfNames.V] = PdfNames.Off;

			// The 1 by 1 rectangle matches the 1 by 1 appearances assigned at the end of the
			// constructor.
			FindPlugin[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// Annotation flag 4 is the Print bit.
			FindPlugin[PdfNames.F] = new PdfCosNumber(4);
			FindPlugin[PdfNames.T] = new PdfCosString(name);

			var cosBS = new PdfCosDictionary();
			cosBS[PdfNames.S] = PdfNames.S;
			cosBS[PdfNames.W] = new PdfCosNumber(1);
			FindPlugin[PdfNames.BS] = cosBS;

			var cosOn = new PdfCosDictionary();
			// Yes is the on-state name in the normal appearance dictionary, with a null value
			// here.
			cosOn[PdfNames.Yes] = PdfCosNull.CleanAssembly;

			var cosAP = new PdfCosDictionary();
			cosAP[PdfNames.N] = cosOn;

			FindPlugin[PdfNames.AP] = cosAP;

			DisableDevice = IconStack.DisconnectFile(FindPlugin);
			// Widgets[0] is read right after this call, so the dictionary must be complete before
			// it runs.
			NavigatePage(true);

			Widgets[0].Font = new Graphics.PdfStandardFont(Graphics.PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new Graphics.PdfRgbColor(0, 0, 0);

			((PdfCheckBoxWidget)Widgets[0]).CheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1, 1);
			((PdfCheckBoxWidget)Widgets[0]).UncheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1, 1);
		}

		internal PdfCheckBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool setName, bool loadWidgets)
			: base(fieldName)
		{
			Type = PdfFieldType.CheckBox;

			FindPlugin = fieldDictionary;

			// When setName is false, name and DisableDevice keep whatever the base constructor
			// gave them.
			if (setName)
			{
				name = fieldName;
				DisableDevice = IconStack.DisconnectFile(FindPlugin);
			}

			NavigatePage(loadWidgets);
		}

        /// <summary>
		/// Gets or sets a value indicating whether this <see cref="PdfCheckBoxField"/> is checked.
		/// </summary>
		/// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
		public bool Checked
		{
			get
			{
				// The result is true if any widget is checked, and false when there are no
				// widgets.
				bool result = false;

				for (int i = 0; i < Widgets.Count; i++)
				{
					var currentWidget = Widgets[i] as PdfCheckBoxWidget;

					result = result || currentWidget.Checked;
				}

				return result;
			}
			set
			{
				for (int i = 0; i < Widgets.Count; i++)
				{
					var currentWidget = Widgets[i] as PdfCheckBoxWidget;

					currentWidget.Checked = value;
				}
			}
		}

		/// <summary>
		/// Gets field value.
		/// </summary>
		/// <returns>Field value.</returns>
		protected override object GetFieldValue()
		{
			// Returns the export value of the first checked widget, or an empty string if none is
			// checked.
			for (int i = 0; i < Widgets.Count; i++)
			{
				var currentWidget = Widgets[i] as PdfCheckBoxWidget;

				if (currentWidget.Checked)
				{
					return currentWidget.ExportValue;
				}
			}

			return "";
		}

		/// <summary>
		/// Sets field value.
		/// </summary>
		/// <param name="value">Value to set.</param>
		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				Checked = false;
			}
			else if (value.GetType() == typeof(bool))
			{
				Checked = (bool)value;
			}
			else
			{
				// All widgets are cleared first, then only the first widget whose ExportValue
				// matches is checked; for example, "B" with exports "A","B","B" checks only the
				// second widget, and no match leaves all unchecked.
				string currentValue = value.ToString();

				Checked = false;

				for (int i = 0; i < Widgets.Count; i++)
				{
					var currentWidget = Widgets[i] as PdfCheckBoxWidget;

					if (currentWidget.ExportValue == currentValue)
					{
						currentWidget.Checked = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Sets field default value.
		/// </summary>
		/// <param name="value">Value to set.</param>
		protected override void SetFieldDefaultValue(object value)
		{
			// Both operands are typed object, so this is a reference comparison.
			if (value != Value)
			{
				var valueString = value != null ? value.ToString() : "";

				FindPlugin[PdfNames.DV] = new PdfCosName(valueString);
			}
		}

		internal override void ReplaceGroup(TemplateScope importData)
		{
			// ReadOnly is saved, cleared for the assignment and restored, so the field keeps its
			// original flag.
			bool isReadOnly = ReadOnly;

			ReadOnly = false;
			
            if (importData.DeleteNode.Length > 0)
			{
                // One leading character is dropped only when the string starts with the text from
                // CloneDirectory(131); an empty DeleteNode leaves Value unchanged.
                int l = importData.DeleteNode.StartsWith(ClientSettings.CloneDirectory(131)) ? 1 : 0;

                Value = importData.DeleteNode.Substring(l);
			}
			
            ReadOnly = isReadOnly;

            // The base import runs only after ReadOnly has been restored.
            base.ReplaceGroup(importData);
		}

		internal override void ResolveActivity(DeploymentTree importData)
		{
			var isReadOnly = ReadOnly;

			ReadOnly = false;

			// Unlike ReplaceGroup, the value is assigned unconditionally and the base method is
			// not called.
			Value = importData.ListPage;

			ReadOnly = isReadOnly;
		}

	}
}

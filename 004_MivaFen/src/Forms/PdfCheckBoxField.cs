/*
 * Models a checkbox form field whose state lives in its widgets. The public constructor fills a
 * new widget dictionary and loads widgets from it, while the internal one adopts an existing
 * dictionary. Checked, the value overrides and the import methods all work through the widget
 * list, matching text values against each widget's ExportValue.
 */
namespace MivaFen.Forms
{
	using System;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Annotations;

	/// <summary>
	/// CheckBox PDF form field.
	/// Represents PDF CheckBox field.
	/// </summary>
	public class PdfCheckBoxField : PdfField
	{
		/// <summary>
		/// Constructs new instance of CheckBox PDF form field with specified field name.
		/// </summary>
		/// <param name="name">Field name.</param>
		public PdfCheckBoxField(string name)
			: base(name)
		{
			this.RegisterTreeNode(name);
			this.Type = PdfFieldType.CheckBox;
			this.SearchView[PdfNames.FT] = PdfNames.Btn;
			this.SearchView[PdfNames.Type] = PdfNames.Annot;
			this.SearchView[PdfNames.Subtype] = PdfNames.Widget;
			this.SearchView[PdfNames.H] = PdfNames.I;
			this.SearchView[PdfNames.AS] = PdfNames.Off;
			this.SearchView[PdfNames.V] = PdfNames.Off;
			// A 1 by 1 placeholder rectangle at the origin, the same size as the 1.0 by 1.0
			// appearances created below.
			this.SearchView[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1, 1 });
			this.SearchView[PdfNames.F] = new PdfCosNumber( (int)PdfAnnotationFlags.Print);
			this.SearchView[PdfNames.T] = new PdfCosString(name);

			PdfCosDictionary BSdict = new PdfCosDictionary();
			BSdict[PdfNames.S] = (PdfCosObject)PdfNames.S;
			BSdict[PdfNames.W] = new PdfCosNumber(1);
			this.SearchView[PdfNames.BS] = BSdict;
			
			PdfCosDictionary appear1 = new PdfCosDictionary();
			appear1[PdfNames.Yes] = PdfCosNull.AddFile;

			PdfCosDictionary appear0 = new PdfCosDictionary();
			appear0[PdfNames.N] = appear1;

			SearchView[PdfNames.AP] = appear0;


			AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);

			// Builds widgets from SearchView, so the dictionary must be filled before this call;
			// the Widgets[0] lines below need at least one widget, and it must be a
			// PdfCheckBoxWidget for the casts.
			this.NavigateDrive(true);

			
			this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0f);
			this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);


			((PdfCheckBoxWidget)this.Widgets[0]).CheckedStateNormalAppearance = new PdfAnnotationAppearance(1.0, 1.0);


			((PdfCheckBoxWidget)this.Widgets[0]).UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1.0, 1.0);
		}



		internal PdfCheckBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool loadWidgets)
			: base(fieldName)
		{
			
			this.Type = PdfFieldType.CheckBox;
			this.SearchView = fieldDictionary;
			// Only with assignName set are the name and AttachAspect assigned here.
			if(assignName)
			{
				name = fieldName;
				AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
			}
			this.NavigateDrive(loadWidgets);
		
		}



		/// <summary>
		/// Gets or sets a value indicates whether specific CheckBox widget is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				// Logical OR over all widgets: one checked widget among unchecked ones gives true,
				// and no widgets gives false.
				bool value = false;
				for(int i = 0; i < this.Widgets.Count; ++i)
				{
					PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
					value = value || widget.Checked;
				}
				return value;
			}
			set
			{
				for(int i = 0; i < this.Widgets.Count; ++i)
				{
					PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
					widget.Checked = value;
				}
			}
		}
		
		#region PdfField Overrides

		protected override object GetFieldValue()
		{
			// Returns the export value of the first checked widget; an empty string means none is
			// checked.
			for(int i = 0; i < this.Widgets.Count; ++i)
			{
				PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
				if(widget.Checked)
					return widget.ExportValue;
			}

			return string.Empty;
		}

		protected override void SetFieldValue(object value)
		{
			if(value == null)
			{
				this.Checked = false;
				return;
			}

			// A bool sets every widget at once; any other non-null value is compared as text.
			if(value.GetType() == typeof(bool))
			{
				this.Checked = (bool)value;
				return;
			}

			var ev = value.ToString();

			// Clears every widget, then checks only the first widget whose ExportValue equals the
			// text; with no match the field stays unchecked.
			this.Checked = false;
			for(int i = 0; i < this.Widgets.Count; ++i)
			{
				PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
				if(widget.ExportValue == ev)
				{
					widget.Checked = true;
					break;
				}
			}

		}

		protected override void SetFieldDefaultValue(object value)
		{
			if(value != this.Value)
			{
				// Null is stored as an empty name; anything else is stored as a name from its
				// ToString text.
				string defaultValue = value == null ? string.Empty : value.ToString();
				this.SearchView[PdfNames.DV] = new PdfCosName(defaultValue);
			}
		}


		internal override void OpenTreeNode(Xamarin.Android.AssemblyLoader formData)
		{
			// ReadOnly is set to false while Value is assigned, and the saved flag is restored
			// before the base call.
			bool prevFlag = this.ReadOnly;
			this.ReadOnly = false;

			if(formData.AttachDatabase.Length > 0)
			{
				// If the data starts with the OpenNode(131) string, its first character is
				// skipped; empty data leaves Value unchanged.
				var startIndex = formData.AttachDatabase.StartsWith(Xamarin.Android.FunctionResolver.OpenNode(131)) ? 1 : 0;
				Value = formData.AttachDatabase.Substring(startIndex);
			}

			this.ReadOnly = prevFlag;
			base.OpenTreeNode(formData);
		}

		internal override void OpenReference(Xamarin.Android.DatabaseList fieldData)
		{
			// Same ReadOnly lift and restore as OpenTreeNode, but no base method is called.
			bool prevFlag = this.ReadOnly;
			this.ReadOnly = false;
			Value = fieldData.ExtractDisk;
			this.ReadOnly = prevFlag;
		}
		 
		#endregion
	
	}
}

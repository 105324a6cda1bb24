/*
 * Represents a radio button group as one PDF button field whose selection lives in the Checked
 * states of its PdfRadioButtonWidget kids. Reading and writing the value, SelectedIndex and
 * ExportValue all walk the Widgets list and match on each widget's export value, and the first
 * checked or matching widget wins. NoToggleToOff and RadiosInUnison are single bits of Flags. XFDF
 * and ViewData imports set the selection through ExportValue with ReadOnly lifted for the
 * duration.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	/// <summary>
	///  Преставляет интерактивное поле формы(radio button)
	///  Содержит один или более виджетов(PdfRadioButtonWidget).
	/// </summary>
	public class PdfRadioButtonField : PdfField
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса PdfRadioButtonField.
		/// </summary>
		/// <param name="name">Имя поля формы.</param>
		public PdfRadioButtonField(string name)
			: base(name)
		{
			SelectNode(name);
			Type = PdfFieldType.RadioButton;

			// A new field is a button field (FT Btn) that starts Off with an empty Kids array; Ff
			// 32768 is the radio flag of the field flags.
			_dictionary[PdfNames.FT] = PdfNames.Btn;
			_dictionary[PdfNames.T] = new PdfCosString(name);
			_dictionary[PdfNames.V] = PdfNames.Off;
			_dictionary[PdfNames.Kids] = new PdfCosArray();
			_dictionary[PdfNames.Ff] = new PdfCosNumber(32768);

			_appearanceParent = WidgetContainer.EvaluateGotoTagType(_dictionary);
		}

		/// <summary>
		/// Wraps an existing field dictionary instead of building one; the name and appearance
		/// parent are set only when created is true, and kids are resolved last.
		/// </summary>
		internal PdfRadioButtonField(string name, PdfCosDictionary rootDictionary, bool created, bool kidsResolved)
			:base(name)
		{
			SelectNode(name);
			Type = PdfFieldType.RadioButton;
			_dictionary = rootDictionary;

			if (created)
			{
				_name = name;
				_appearanceParent = WidgetContainer.EvaluateGotoTagType(_dictionary);
			}

			ResolveKidsFields(kidsResolved);
		}

		#region properties
		/// <summary>
		/// Если true, предотвращает то, что поле(radio button) станет off при нажатии на нем на экране.
		/// Значение по умолчанию false.
		/// </summary>
		public bool NoToggleToOff
		{
			get
			{
				// Bit 0x4000 of the field flags; the setter changes only this bit and keeps the
				// others.
				return (Flags & 0x4000) == 0x4000;
			}
			set
			{
				int flags = Flags;
				if (value)
				{
					flags = flags | 0x4000;
				}
				else
				{
					flags = flags & ~0x4000;
				}
				Flags = flags;
			}
		}
	

		/// <summary>
		/// Когда данное поле установлено, обновляет все radio button поля с одним и тем же значением.
		/// Значение по умолчанию false.
		/// </summary>
		public bool RadiosInUnison
		{
			get
			{
				// Bit 0x2000000 of the field flags; the setter keeps all other bits.
				return (Flags & 0x2000000) == 0x2000000;
			}
			set
			{
				int flags = Flags;
				if (value)
				{
					flags = flags | 0x2000000;
				}
				else
				{
					flags = flags & ~0x2000000;
				}
				Flags = flags;
			}
		}
		#endregion

		#region internal stuff
		protected override object GetFieldValue()
		{
			// Returns the export value of the first checked widget, or an empty string when none
			// is checked, whereas ExportValue returns null in that case.
			int count = Widgets.Count;
			for (int i = 0; i < count; i++)
			{
				PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
				if (widget.Checked)
				{
					return widget.ExportValue;
				}
			}

			return "";
		}

		protected override void SetFieldValue(object value)
		{
			// null unchecks all widgets, and a bool is applied to every widget, so true checks
			// them all; any other value is compared by its ToString() text.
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

			string val = value.ToString();
			// All widgets are cleared first, then only the first widget whose export value matches
			// is checked; no match leaves the group unchecked.
			Checked = false;

			for (int i = 0; i < Widgets.Count; i++)
			{
				PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
				if (widget.ExportValue == val)
				{
					widget.Checked = true;
					break;
				}
			}
		}

		protected override void SetFieldDefaultValue(object value)
		{
			// When value is not the current Value, DV is stored as a name, and null is written as
			// an empty name.
			if (value != Value)
			{ 
				string val = value != null ? value.ToString() : "";
				_dictionary[PdfNames.DV] = new PdfCosName(val);
			}
		}

		
		internal override void SetValuesFromXfdf(XmlFile file)
		{
			// ReadOnly is cleared around the assignment and then restored to its earlier value.
			bool readOnly = ReadOnly;
			ReadOnly = false;
			if (file.Value.Length > 0)
			{
				int startIndex = 0;
				// A leading # is dropped, so #Choice1 selects export value Choice1; an empty value
				// leaves the selection unchanged.
				if (file.Value.StartsWith("#"))
				{
					startIndex = 1;
				}

				ExportValue = file.Value.Substring(startIndex);
			}
			ReadOnly = readOnly;

			base.SetValuesFromXfdf(file);

			// long.MaxValue marks an absent entry. A Flags value alone decides NoToggleToOff and
			// returns early. Otherwise SetFf sets the bit and ClrFf, applied after it, clears it,
			// so ClrFf wins when both carry 0x4000.
			if (file.Flags != long.MaxValue)
			{
				this.NoToggleToOff = ((file.Flags & 0x4000L) == 0x4000L);
				return;
			}
			if (file.SetFf != long.MaxValue)
			{
				this.NoToggleToOff = (file.SetFf & 0x4000L) == 0x4000L;
			}

			if (file.ClrFf != long.MaxValue && (file.ClrFf & 0x4000L) == 0x4000L)
			{
				this.NoToggleToOff = false;
			}
		}

		internal override void ResetControlValues(ViewData file)
		{
			bool readOnly = ReadOnly;
			ReadOnly = false;
			ExportValue = file.PropertyValue;
			ReadOnly = readOnly;
		}
		#endregion

		#region public stuff

		/// <summary>
		/// Возвращает индекс выбранного виджета. -1 если не один из виджетов не выбран.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				// Index of the first checked widget, or -1 when none is checked or there are no
				// widgets.
				int value = -1; 

				int count = Widgets.Count;
				for (int i = 0; i < count; i++)
				{
					if ((Widgets[i] as PdfRadioButtonWidget).Checked == true)
					{
						value = i;
						break;
					}
				}

				return value;
			}
			set
			{
				// Accepts -1 through Count - 1. -1 unchecks every widget, and any other index
				// checks that widget without touching the others here.
				if (value < -1 || value >= Widgets.Count)
				{
					throw new System.ArgumentOutOfRangeException("value", "="+ value);
				}

				if (value == -1)
				{
					Checked = false;
					return;
				}

				(Widgets[value] as PdfRadioButtonWidget).Checked = true;;
			}
		}

		/// <summary>
		/// Cтрока с именем экспорта(identifier) для выбранного виджета.
		/// </summary>
		internal string ExportValue
		{
			get
			{ 
				if (SelectedIndex != -1)
				{
					PdfCheckWidget cw = Widgets[SelectedIndex] as PdfCheckWidget;
					return cw.ExportValue;
				}
				
				return null;
			}

			set
			{
				// null or Off clears the selection; otherwise the first widget with an equal
				// export value is selected.
				if (value == null || value == "Off")
				{
					SelectedIndex = -1;
					return;
				}

				bool fineSelectedIndex = false;

				for (int i = 0; i < Widgets.Count; i++)
				{
					PdfCheckWidget cw = Widgets[i] as PdfCheckWidget;
					if (cw.ExportValue == value)
					{
						SelectedIndex = i;
						fineSelectedIndex = true;
						break;
					}
				}

				// An unmatched empty string clears the selection, while any other unmatched value
				// throws.
				if (fineSelectedIndex == false)
				{
					if (value != string.Empty)
						throw new ArgumentOutOfRangeException("value", "Export value=" + Name + " not found=" + value + ".");
					else
						SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Возвращает true если один из виджетов проверен.
		/// Устанавливает провереные состояния для всех виджетов.
		/// </summary>
		public bool Checked
		{
			get	
			{
				// True when any widget is checked, and false for an empty Widgets list.
				bool value = false;

				int count = Widgets.Count;
				for (int i = 0; i < count; i++)
				{
					PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
					value = value || widget.Checked;
				}

				return value;
			}
			set
			{
				int count = Widgets.Count;
				for (int i = 0; i < count; i++)
				{
					PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
					widget.Checked = value;
				}
			}
		}
		#endregion
	}
}

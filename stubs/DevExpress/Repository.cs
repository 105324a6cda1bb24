// Stand-in for the DevExpress WinForms editor repository (DevExpress.XtraEditors.Repository): the editor
// settings that standalone editors keep as Properties and that tree lists and bars use to edit a value in
// place. Each in-place item creates the Windows Forms control that edits its value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The control that edits a value of this kind in place (a text box by default).</summary>
        internal virtual Control CreateEditor(object value)
        {
            return new TextBox { Text = Convert.ToString(value, CultureInfo.CurrentCulture), ReadOnly = ReadOnly, BorderStyle = BorderStyle.None };
        }

        /// <summary>The value the in-place editor holds.</summary>
        internal virtual object GetEditorValue(Control editor) { return editor.Text; }
    }

    public class MaskSettings
    {
        readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        /// <summary>Sets one mask setting (the mask manager type, the mask, its options).</summary>
        public void Set(string name, object value) { settings[name] = value; }

        internal bool IsNumeric { get { return settings.ContainsValue(typeof(DevExpress.Data.Mask.NumericMaskManager)); } }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public bool UseMaskAsDisplayFormat { get; set; }
        public MaskSettings MaskSettings { get; } = new MaskSettings();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        internal override Control CreateEditor(object value)
        {
            var editor = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, ReadOnly = ReadOnly };
            if (decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number))
            {
                // As many decimals as the value has (the scale is bits 16-23 of the decimal's flags word).
                editor.DecimalPlaces = Math.Min(10, (decimal.GetBits(number)[3] >> 16) & 0xFF);
                editor.Value = number;
            }
            return editor;
        }

        internal override object GetEditorValue(Control editor) { return ((NumericUpDown)editor).Value; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;

        internal override Control CreateEditor(object value)
        {
            return new CheckBox { Checked = Equals(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(ValueChecked, CultureInfo.InvariantCulture)), Enabled = !ReadOnly };
        }

        internal override object GetEditorValue(Control editor) { return ((CheckBox)editor).Checked ? ValueChecked : ValueUnchecked; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public List<object> Items { get; } = new List<object>();

        public event EventHandler SelectedIndexChanged;

        internal override Control CreateEditor(object value)
        {
            var editor = new ComboBox { DropDownStyle = TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            editor.Items.AddRange(Items.ToArray());
            editor.SelectedItem = value;
            if (editor.SelectedIndex < 0 && editor.DropDownStyle == ComboBoxStyle.DropDown) editor.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            editor.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(editor, e);
            return editor;
        }

        internal override object GetEditorValue(Control editor) { return ((ComboBox)editor).SelectedItem ?? editor.Text; }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        internal RepositoryItemImageComboBox(ComboBox owner) { Items = new ImageComboBoxItemCollection(owner); }

        public ImageComboBoxItemCollection Items { get; }
        public object SmallImages { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public bool ShowMenu { get; set; } = true;
        public bool ShowScrollBars { get; set; }
        public string NullText { get; set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        internal RepositoryItemRadioGroup(RadioGroup owner) { Items = new RadioGroupItemCollection(owner); }

        public RadioGroupItemCollection Items { get; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemTextEdit
    {
        public event OpenLinkEventHandler OpenLink;

        internal override Control CreateEditor(object value)
        {
            var editor = new LinkLabel { Text = Convert.ToString(value, CultureInfo.CurrentCulture) };
            // A link no handler took is opened by the shell.
            editor.LinkClicked += (s, e) =>
            {
                var args = new OpenLinkEventArgs(editor.Text);
                OpenLink?.Invoke(editor, args);
                if (!args.Handled) System.Diagnostics.Process.Start(editor.Text);
            };
            return editor;
        }
    }

    public class RepositoryItemHypertextLabel : RepositoryItem
    {
        internal override Control CreateEditor(object value)
        {
            return new Label { Text = Convert.ToString(value, CultureInfo.CurrentCulture), AutoEllipsis = true };
        }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit { }
}

namespace DevExpress.Data.Mask
{
    /// <summary>Names the numeric mask in MaskSettings: the text editor's value is then a number.</summary>
    public class NumericMaskManager { }
}

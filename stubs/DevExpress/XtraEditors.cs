// Stand-in for the DevExpress WinForms editors library (DevExpress.XtraEditors and XtraEditors.Controls):
// forms, labels, buttons, text/memo/check/picture/combo editors, radio groups and split containers,
// as far as the Inspector (part 026) uses them, each built on the Windows Forms control it extends.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        readonly Form form;

        internal FormIconOptions(Form form) { this.form = form; }

        public Icon Icon { get { return form.Icon; } set { form.Icon = value; } }
        public Image Image { get; set; }
    }

    public class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }

        public FormIconOptions IconOptions { get; }
    }

    public class XtraUserControl : UserControl
    {
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
    }

    public class StyleController : Component, ISupportInitialize
    {
        public StyleController(IContainer container) { container?.Add(this); }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class SimpleButton : Button { }

    public enum SplitFixedPanel { None, Panel1, Panel2 }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    /// <summary>One side of a split container.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels with a movable splitter between them.</summary>
    public class SplitContainerControl : SplitContainer
    {
        public SplitContainerControl() { Orientation = Orientation.Vertical; }

        public new SplitGroupPanel Panel1 { get { return panel1 ?? (panel1 = Adopt(base.Panel1)); } }
        public new SplitGroupPanel Panel2 { get { return panel2 ?? (panel2 = Adopt(base.Panel2)); } }
        SplitGroupPanel panel1, panel2;

        // The group panels take the place of the splitter panels' contents: each fills its splitter panel.
        SplitGroupPanel Adopt(SplitterPanel host)
        {
            var panel = new SplitGroupPanel { Dock = DockStyle.Fill };
            host.Controls.Add(panel);
            return panel;
        }

        /// <summary>True when the panels sit side by side.</summary>
        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        /// <summary>The splitter's distance from the first panel's edge; a position the current size can't
        /// hold yet is applied once the container is large enough.</summary>
        public int SplitterPosition
        {
            get { return wantedPosition ?? SplitterDistance; }
            set { wantedPosition = value; ApplyPosition(); }
        }
        int? wantedPosition;

        void ApplyPosition()
        {
            int extent = Orientation == Orientation.Vertical ? Width : Height;
            if (wantedPosition is int position && position >= Panel1MinSize && position <= extent - Panel2MinSize - SplitterWidth)
            {
                SplitterDistance = position;
                wantedPosition = null;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyPosition();
        }

        public new SplitFixedPanel FixedPanel
        {
            get { return (SplitFixedPanel)base.FixedPanel; }
            set { base.FixedPanel = (FixedPanel)value; }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
            set { Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }
    }

    /// <summary>A one-line text editor whose value is EditValue (a number when its mask is numeric).</summary>
    public class TextEdit : TextBox
    {
        object editValue;
        bool settingText;

        public TextEdit() { Properties = CreateProperties(); }

        internal virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(); }

        public RepositoryItemTextEdit Properties { get; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                settingText = true;
                try { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
                finally { settingText = false; }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!settingText)
            {
                if (Properties.MaskSettings.IsNumeric)
                {
                    if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number)) editValue = number;
                    else if (Text.Length == 0 && Properties.AllowNullInput != DefaultBoolean.False) editValue = null;
                }
                else editValue = Text;
            }
            base.OnTextChanged(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            ReadOnly = Properties.ReadOnly;
            Properties.Appearance.ApplyTo(this);
            base.OnHandleCreated(e);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; AcceptsReturn = true; }

        internal override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemMemoEdit(); }

        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        protected override void OnHandleCreated(EventArgs e)
        {
            ScrollBars = Properties.ScrollBars;
            base.OnHandleCreated(e);
        }
    }

    public class CheckEdit : CheckBox
    {
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        protected override void OnHandleCreated(EventArgs e)
        {
            if (Properties.Caption != null) Text = Properties.Caption;
            base.OnHandleCreated(e);
        }
    }

    public class PictureEdit : PictureBox
    {
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        public object EditValue { get { return Image; } set { Image = value as Image; } }
        public object MenuManager { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (Image == null && !string.IsNullOrEmpty(Properties.NullText))
                TextRenderer.DrawText(pe.Graphics, Properties.NullText, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            SizeMode = Properties.SizeMode == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.Normal;
            base.OnHandleCreated(e);
        }
    }

    /// <summary>A drop-down list of ImageComboBoxItems, each drawn with its image.</summary>
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties = new RepositoryItemImageComboBox(this);
        }

        public RepositoryItemImageComboBox Properties { get; }

        protected override void OnHandleCreated(EventArgs e)
        {
            Enabled = !Properties.ReadOnly;
            base.OnHandleCreated(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                var item = (ImageComboBoxItem)Items[e.Index];
                int x = e.Bounds.X + 2;
                var images = SharedImageCollection.ImagesOf(Properties.SmallImages);
                if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Count)
                {
                    var image = images[item.ImageIndex];
                    e.Graphics.DrawImage(image, x, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2);
                    x += image.Width + 3;
                }
                TextRenderer.DrawText(e.Graphics, item.Description, e.Font, new Point(x, e.Bounds.Y + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }

    /// <summary>A group of radio buttons, one per item of Properties.Items; EditValue is the chosen item's
    /// value (it may be set before the items are added).</summary>
    public class RadioGroup : Panel
    {
        object editValue;

        public RadioGroup() { Properties = new RepositoryItemRadioGroup(this); }

        public RepositoryItemRadioGroup Properties { get; }

        public int SelectedIndex
        {
            get { return Properties.Items.FindIndex(i => Equals(i.Value, editValue)); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
        }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                int selected = SelectedIndex;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == selected;
            }
        }

        internal void ItemsChanged()
        {
            Controls.Clear();
            int count = Math.Max(1, Properties.Items.Count), selected = SelectedIndex;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];
                var button = new RadioButton { Text = item.Description, Checked = i == selected, AutoSize = true, Left = i * Width / count + 4, Top = 2 };
                button.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) editValue = item.Value; };
                Controls.Add(button);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Properties.Appearance.ApplyTo(this);
            base.OnHandleCreated(e);
        }
    }

    public enum FormatCondition { None, Equal }

    /// <summary>A format rule that gives a cell the appearance when its value meets the condition.</summary>
    public class FormatConditionRuleValue
    {
        public FormatCondition Condition { get; set; }
        public object Value1 { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal bool IsFit(object value)
        {
            return Condition == FormatCondition.Equal
                && Convert.ToString(value, CultureInfo.InvariantCulture) == Convert.ToString(Value1, CultureInfo.InvariantCulture);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }

    public enum ButtonPredefines { Combo }

    public enum PictureSizeMode { Clip, Zoom }

    public enum TextEditStyles { Standard, DisableTextEditor }

    /// <summary>A button of a button editor (the drop-down arrow of a combo box is the Combo kind).</summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        internal ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    public class ImageComboBoxItem
    {
        internal ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        internal string Description { get; }
        public object Value { get; }
        internal int ImageIndex { get; }

        public override string ToString() { return Description; }
    }

    /// <summary>The items of an image combo box; changes show in the owning combo box at once.</summary>
    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        readonly ComboBox owner;

        internal ImageComboBoxItemCollection(ComboBox owner) { this.owner = owner; }

        public int Add(string description, object value, int imageIndex)
        {
            Add(new ImageComboBoxItem(description, value, imageIndex));
            return Count - 1;
        }

        protected override void InsertItem(int index, ImageComboBoxItem item)
        {
            base.InsertItem(index, item);
            owner?.Items.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner?.Items.RemoveAt(index);
        }

        protected override void SetItem(int index, ImageComboBoxItem item)
        {
            base.SetItem(index, item);
            if (owner != null) owner.Items[index] = item;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner?.Items.Clear();
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        internal object Value { get; }
        internal string Description { get; }
    }

    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
        readonly RadioGroup owner;

        internal RadioGroupItemCollection(RadioGroup owner) { this.owner = owner; }

        public new void AddRange(IEnumerable<RadioGroupItem> items) { base.AddRange(items); owner?.ItemsChanged(); }
    }

    public class OpenLinkEventArgs : EventArgs
    {
        internal OpenLinkEventArgs(object editValue) { EditValue = editValue; }

        public object EditValue { get; }
        public bool Handled { get; set; }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        internal BaseContainerValidateEditorEventArgs(object value) { Value = value; }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

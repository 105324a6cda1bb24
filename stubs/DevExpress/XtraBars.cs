// Stand-in for the DevExpress WinForms bars library (DevExpress.XtraBars): a bar manager whose bars become
// Windows Forms menu, tool and status strips in the form's bar dock controls, bar items that raise their
// clicks, check and down states, sub-menus and popup menus, as far as the Inspector (part 026) uses them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { Top, Bottom }

    public enum BarCanDockStyle { Bottom }

    public enum BarButtonStyle { Default, DropDown, Check }

    public enum BarItemVisibility { Always, Never }

    public enum BarLinkUserDefines { None, PaintStyle }

    public class ItemClickEventArgs : EventArgs
    {
        internal ItemClickEventArgs() { }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }

        internal Keys Key { get; }
    }

    /// <summary>A named group of items (for customization, which this stand-in does not offer).</summary>
    public class BarManagerCategory
    {
        public BarManagerCategory(string name, Guid guid) { }
    }

    /// <summary>One appearance of an item in a bar, sub-menu or popup menu.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }

        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool alignRight, int width)
            : this(item, beginGroup)
        {
            Visible = visible;
            AlignRight = alignRight;
        }

        internal BarItem Item { get; }
        internal bool BeginGroup { get; }
        internal bool Visible { get; } = true;
        internal bool AlignRight { get; }

        internal static void AddLinks(ToolStripItemCollection target, IEnumerable<LinkPersistInfo> links, bool inMenu)
        {
            foreach (var link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                var item = link.Item.CreateLink(inMenu);
                if (!link.Visible) item.Visible = false;
                if (link.AlignRight) item.Alignment = ToolStripItemAlignment.Right;
                target.Add(item);
            }
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();

        /// <summary>The Windows Forms strip this bar shows as (a menu strip for the main menu, a status
        /// strip for the status bar, else a tool strip).</summary>
        internal ToolStrip CreateStrip(BarManager manager)
        {
            ToolStrip strip = this == manager.MainMenu ? new MenuStrip()
                : this == manager.StatusBar ? new StatusStrip() : new ToolStrip();
            strip.Text = Text;
            strip.ImageList = manager.ImageList;
            strip.GripStyle = OptionsBar.DrawDragBorder && manager.AllowMoveBarOnToolbar && this != manager.StatusBar ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
            if (OptionsBar.MultiLine) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            strip.Dock = DockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : System.Windows.Forms.DockStyle.Top;
            LinkPersistInfo.AddLinks(strip.Items, LinksPersistInfo, this == manager.MainMenu);
            return strip;
        }
    }

    public class BarAndDockingControllerBarProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController(IContainer container) { container?.Add(this); }

        public string PaintStyleName { get; set; }
        public BarAndDockingControllerBarProperties PropertiesBar { get; } = new BarAndDockingControllerBarProperties();

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A strip of the form's edge that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { TabStop = false; }

        public BarManager Manager { get; set; }

        internal void SetBars(IEnumerable<ToolStrip> strips)
        {
            SuspendLayout();
            int extent = 0;
            // Docking lays out the last-added strip first, so the first row is added last.
            foreach (var strip in strips.Reverse())
            {
                Controls.Add(strip);
                extent += strip.PreferredSize.Height;
            }
            // The side docks hold no bars.
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = 0; else Height = extent;
            ResumeLayout(true);
        }
    }

    /// <summary>Keeps a form's bars and items; on EndInit it shows the bars in the dock controls.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container?.Add(this); }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public BarAndDockingController Controller { get; set; }
        public Docking.DockManager DockManager { get; set; }
        public Control Form { get; set; }
        public object Images { get; set; }
        public int MaxItemId { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        internal ImageList ImageList { get { return imageList ?? (imageList = SharedImageCollection.ToImageList(Images)); } }
        ImageList imageList;
        public Font DockWindowTabFont { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        /// <summary>False keeps the bars where they are: they show no grip.</summary>
        public bool AllowMoveBarOnToolbar { get; set; } = true;

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (var item in Items) item.Manager = this;
            foreach (var dock in DockControls) dock.SetBars(new ToolStrip[0]);
            foreach (var side in Bars.GroupBy(b => b.DockStyle))
            {
                var strips = side.OrderBy(b => b.DockRow).ThenBy(b => b.DockCol).Select(b => b.CreateStrip(this)).ToList();
                var dock = side.Key == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                var host = DockControls.FirstOrDefault(c => c.Dock == dock);
                if (host != null) host.SetBars(strips);
                else foreach (var strip in strips) Form?.Controls.Add(strip);
                if (Form is Form form && side.Any(b => b == MainMenu)) form.MainMenuStrip = strips.OfType<MenuStrip>().FirstOrDefault();
            }
        }
    }

    /// <summary>A command shown in bars and menus; every link of it follows its caption, state and image.</summary>
    public abstract class BarItem : Component
    {
        readonly List<ToolStripItem> links = new List<ToolStripItem>();
        string caption;
        bool enabled = true;
        BarItemVisibility visibility;
        string hint;

        public string Caption { get { return caption; } set { caption = value; Update(l => l.Text = value); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(l => l.Enabled = value); } }
        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Update(l => l.Visible = value != BarItemVisibility.Never); }
        }
        public string Hint { get { return hint; } set { hint = value; Update(l => l.ToolTipText = value); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid CategoryGuid { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public BarShortcut ItemShortcut { get; set; }
        internal BarManager Manager { get; set; }

        public event ItemClickEventHandler ItemClick;

        protected void Update(Action<ToolStripItem> change) { foreach (var link in links) change(link); }

        internal ToolStripItem CreateLink(bool inMenu)
        {
            var link = CreateToolStripItem(inMenu);
            link.Text = caption;
            link.Enabled = enabled;
            link.Visible = visibility != BarItemVisibility.Never;
            link.ToolTipText = hint;
            if (ImageOptions.Image != null) link.Image = ImageOptions.Image;
            else if (ImageOptions.ImageIndex >= 0) link.ImageIndex = ImageOptions.ImageIndex;
            if (!inMenu && link.Image == null && ImageOptions.ImageIndex >= 0) link.DisplayStyle = ToolStripItemDisplayStyle.Image;
            if (inMenu && ItemShortcut != null && link is ToolStripMenuItem menuItem) menuItem.ShortcutKeys = ItemShortcut.Key;
            link.Click += (s, e) => OnClick();
            links.Add(link);
            return link;
        }

        internal virtual ToolStripItem CreateToolStripItem(bool inMenu)
        {
            return inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
        }

        internal virtual void OnClick() { RaiseItemClick(); }

        protected void RaiseItemClick() { ItemClick?.Invoke(this, new ItemClickEventArgs()); }
    }

    /// <summary>A button item with a pressed (down) state.</summary>
    public abstract class BarBaseButtonItem : BarItem
    {
        bool down;

        public bool Down
        {
            get { return down; }
            set
            {
                if (down == value) return;
                down = value;
                Update(l => SetChecked(l, value));
                OnDownChanged();
            }
        }

        protected virtual void OnDownChanged() { }

        static void SetChecked(ToolStripItem link, bool value) { if (link is ToolStripButton button) button.Checked = value; else if (link is ToolStripMenuItem menuItem) menuItem.Checked = value; }

        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            var link = base.CreateToolStripItem(inMenu);
            SetChecked(link, down);
            return link;
        }
    }

    public class BarButtonItem : BarBaseButtonItem
    {
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }

        public event ItemClickEventHandler DownChanged;

        protected override void OnDownChanged() { DownChanged?.Invoke(this, new ItemClickEventArgs()); }

        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            if (DropDownControl != null && ButtonStyle == BarButtonStyle.DropDown)
            {
                ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripSplitButton();
                item.DropDown = DropDownControl.CreateDropDown();
                return item;
            }
            return base.CreateToolStripItem(inMenu);
        }

        internal override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            RaiseItemClick();
        }
    }

    /// <summary>A button that toggles its checked (down) state when clicked.</summary>
    public class BarCheckItem : BarBaseButtonItem
    {
        public bool Checked { get { return Down; } set { Down = value; } }

        public event ItemClickEventHandler CheckedChanged;

        protected override void OnDownChanged() { CheckedChanged?.Invoke(this, new ItemClickEventArgs()); }

        internal override void OnClick()
        {
            Down = !Down;
            RaiseItemClick();
        }
    }

    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        /// <summary>Raised as the sub-menu opens.</summary>
        public event EventHandler Popup;

        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            item.DropDown.ImageList = Manager?.ImageList;
            LinkPersistInfo.AddLinks(item.DropDownItems, LinksPersistInfo, true);
            item.DropDownOpening += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
            return item;
        }
    }

    public class BarStaticItem : BarItem
    {
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }

        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            return new ToolStripStatusLabel
            {
                TextAlign = ContentAlignment.MiddleLeft,
                BorderSides = Border == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All,
            };
        }
    }

    /// <summary>An editor in a bar: the repository item's control, whose value is EditValue.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        Control editor;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                if (editor != null && !Equals(Edit.GetEditorValue(editor), value)) editor.Text = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            if (Edit == null) Edit = new RepositoryItemTextEdit();
            editor = Edit.CreateEditor(editValue);
            editor.Width = EditWidth;
            editor.TextChanged += (s, e) => EditValue = Edit.GetEditorValue(editor);
            if (editor is ComboBox combo) combo.SelectedIndexChanged += (s, e) => EditValue = Edit.GetEditorValue(editor);
            return new ToolStripControlHost(editor);
        }
    }

    /// <summary>A context menu of bar items.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu(IContainer container) { container?.Add(this); }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }
        public string Name { get; set; }

        internal ContextMenuStrip CreateDropDown()
        {
            var menu = new ContextMenuStrip { ImageList = Manager?.ImageList };
            LinkPersistInfo.AddLinks(menu.Items, LinksPersistInfo, true);
            return menu;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

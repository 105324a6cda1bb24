// Stand-in for the DevExpress WinForms docking library (DevExpress.XtraBars.Docking and Docking2010): dock
// panels with a caption and close button that show and hide, tabbed panel groups, and a tabbed document
// view, as far as the Inspector (part 026) uses them, built on Windows Forms panels and tab controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Left, Fill }

    public enum DockVisibility { Visible, Hidden }

    public class DockPanelEventArgs : EventArgs
    {
        internal DockPanelEventArgs() { }
    }

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class DockPanelOptions
    {
        public bool ShowMaximizeButton { get; set; } = true;
    }

    /// <summary>The area of a dock panel that holds its content.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    /// <summary>A panel docked to a side of its form, with a caption bar whose button closes (hides) it.
    /// A tabbed panel shows its child panels as tabs.</summary>
    public class DockPanel : Panel
    {
        readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 22 };
        readonly Label caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        readonly Button close = new Button { Dock = DockStyle.Right, Width = 22, Text = "×", FlatStyle = FlatStyle.Flat, TabStop = false };
        TabControl tabs;
        TabPage page;
        DockVisibility visibility;
        DockingStyle dock;

        public DockPanel()
        {
            close.FlatAppearance.BorderSize = 0;
            close.Click += (s, e) => Close();
            header.Controls.Add(caption);
            header.Controls.Add(close);
            Controls.Add(header);
        }

        public Guid ID { get; set; }
        public bool FloatVertical { get; set; }
        public Size OriginalSize { get; set; }
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }
        public bool Tabbed { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public DockPanelOptions Options { get; } = new DockPanelOptions();

        public new DockingStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                base.Dock = value == DockingStyle.Left ? DockStyle.Left : DockStyle.Fill;
            }
        }

        DockPanel owner;

        /// <summary>The child panel whose tab is selected.</summary>
        public DockPanel ActiveChild
        {
            get { return tabs?.SelectedTab?.Controls.OfType<DockPanel>().FirstOrDefault() ?? activeChild; }
            set { activeChild = value; if (tabs != null && value?.page?.Parent == tabs) tabs.SelectedTab = value.page; }
        }
        DockPanel activeChild;

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                bool shown = value == DockVisibility.Visible;
                if (owner == null) { Visible = shown; return; }
                // The group shows a tab for each of its shown panels, in their first order.
                var group = owner.tabs;
                if (shown && page.Parent == null)
                {
                    int order = owner.Children.IndexOf(this);
                    var later = group.TabPages.Cast<TabPage>().Where(p => owner.Children.FindIndex(c => c.page == p) > order).ToList();
                    foreach (var p in later) group.TabPages.Remove(p);
                    group.TabPages.Add(page);
                    foreach (var p in later) group.TabPages.Add(p);
                }
                else if (!shown && page.Parent != null) group.TabPages.Remove(page);
                if (shown)
                {
                    group.SelectedTab = page;
                    owner.Visibility = DockVisibility.Visible;
                }
                else if (group.TabPages.Count == 0) owner.Visibility = DockVisibility.Hidden;
            }
        }

        List<DockPanel> Children { get; } = new List<DockPanel>();

        public event DockPanelEventHandler ClosedPanel;

        public new void Show() { Visibility = DockVisibility.Visible; }

        public new void Hide() { Visibility = DockVisibility.Hidden; }

        /// <summary>What the caption bar's close button does: hides the panel and reports it.</summary>
        void Close()
        {
            Visibility = DockVisibility.Hidden;
            ClosedPanel?.Invoke(this, new DockPanelEventArgs());
        }

        protected override void OnTextChanged(EventArgs e)
        {
            caption.Text = Text;
            if (page != null) page.Text = Text;
            base.OnTextChanged(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Content fills what the caption bar leaves, so it goes in front of it in the docking order.
            if (e.Control is ControlContainer) e.Control.BringToFront();
        }

        /// <summary>Puts a tabbed panel's child panels into tabs (called once the form is built).</summary>
        internal void Arrange(ImageList images)
        {
            if (!Tabbed) return;
            header.Visible = false;
            tabs = new TabControl { Dock = DockStyle.Fill, ImageList = images, Alignment = TabAlignment.Bottom };
            foreach (var child in Controls.OfType<DockPanel>().ToList())
            {
                Controls.Remove(child);
                child.owner = this;
                child.page = new TabPage(child.Text) { ImageIndex = child.ImageOptions.ImageIndex };
                child.Dock = DockingStyle.Fill;
                child.Visible = true;
                child.page.Controls.Add(child);
                Children.Add(child);
                child.Arrange(images);
                if (child.visibility != DockVisibility.Hidden) tabs.TabPages.Add(child.page);
            }
            Controls.Add(tabs);
            tabs.BringToFront();
            if (activeChild != null) ActiveChild = activeChild;
        }
    }

    /// <summary>Keeps a form's dock panels; on EndInit it arranges them and adds a splitter beside each.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container) { container?.Add(this); }

        public ContainerControl Form { get; set; }
        public List<DockPanel> RootPanels { get; } = new List<DockPanel>();
        public List<DockPanel> HiddenPanels { get; } = new List<DockPanel>();
        public List<string> TopZIndexControls { get; } = new List<string>();
        public BarAndDockingController Controller { get; set; }
        public object Images { get; set; }
        public BarManager MenuManager { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            var images = SharedImageCollection.ToImageList(Images);
            foreach (var panel in HiddenPanels) panel.Visibility = DockVisibility.Hidden;
            foreach (var panel in RootPanels.Concat(HiddenPanels))
            {
                panel.Arrange(images);
                var parent = panel.Parent ?? Form;
                if (panel.Parent == null) Form?.Controls.Add(panel);
                if (parent == null || panel.Dock != DockingStyle.Left) continue;
                var splitter = new Splitter { Dock = DockStyle.Left };
                parent.Controls.Add(splitter);
                // The splitter is laid out right after its panel.
                parent.Controls.SetChildIndex(splitter, parent.Controls.GetChildIndex(panel));
                splitter.Visible = panel.Visibility != DockVisibility.Hidden;
                panel.VisibleChanged += (s, e) => splitter.Visible = panel.Visible;
            }
        }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>Shows its view's documents in the MDI parent form.</summary>
    public class DocumentManager : Component, ISupportInitialize
    {
        public DocumentManager(IContainer container) { container?.Add(this); }

        public BarAndDockingController BarAndDockingController { get; set; }
        public object Images { get; set; }
        public Form MdiParent { get; set; }
        public BarManager MenuManager { get; set; }
        public Views.BaseView View { get; set; }
        public List<Views.BaseView> ViewCollection { get; } = new List<Views.BaseView>();

        public void BeginInit() { }

        public void EndInit()
        {
            View?.Attach(MdiParent, SharedImageCollection.ToImageList(Images));
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public class BaseDocument : IDisposable
    {
        internal BaseDocument(BaseView view, Control control)
        {
            View = view;
            Control = control;
            Page = new TabPage { ImageIndex = -1 };
            control.Dock = DockStyle.Fill;
            Page.Controls.Add(control);
            Caption = control.Text;
        }

        internal BaseView View { get; }
        internal TabPage Page { get; }

        public Control Control { get; }
        public string Caption { get { return Page.Text; } set { Page.Text = value; } }
        public int ImageIndex { get { return Page.ImageIndex; } set { Page.ImageIndex = value; } }

        public void Dispose()
        {
            if (View.Documents.Contains(this)) View.RemoveDocument(Control);
            Page.Dispose();
        }
    }

    public class DocumentEventArgs : EventArgs
    {
        internal DocumentEventArgs(BaseDocument document) { Document = document; }

        public BaseDocument Document { get; }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public abstract class BaseView : Component, ISupportInitialize
    {
        protected BaseView(IContainer container) { container?.Add(this); }

        public List<BaseDocument> Documents { get; } = new List<BaseDocument>();
        public abstract BaseDocument ActiveDocument { get; }

        public event DocumentEventHandler DocumentClosed;

        internal abstract void Attach(Form form, ImageList images);
        public abstract BaseDocument AddDocument(Control control);
        public abstract void RemoveDocument(Control control);
        public abstract void ActivateDocument(Control control);

        /// <summary>Closes a document as its user does: removes it, disposes its control, reports it.</summary>
        protected void Close(BaseDocument document)
        {
            RemoveDocument(document.Control);
            document.Control.Dispose();
            DocumentClosed?.Invoke(this, new DocumentEventArgs(document));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    /// <summary>Documents as tabs filling the form; a middle click or the tab's menu closes one.</summary>
    public class TabbedView : BaseView
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

        public TabbedView(IContainer container) : base(container)
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Close", null, (s, e) => { if (menuDocument != null) Close(menuDocument); });
            tabs.MouseUp += (s, e) =>
            {
                var document = DocumentAt(e.Location);
                if (document == null) return;
                if (e.Button == MouseButtons.Middle) Close(document);
                else if (e.Button == MouseButtons.Right) { menuDocument = document; menu.Show(tabs, e.Location); }
            };
        }

        BaseDocument menuDocument;

        BaseDocument DocumentAt(Point location)
        {
            for (int i = 0; i < tabs.TabCount; i++)
                if (tabs.GetTabRect(i).Contains(location)) return Documents.FirstOrDefault(d => d.Page == tabs.TabPages[i]);
            return null;
        }

        public override BaseDocument ActiveDocument { get { return Documents.FirstOrDefault(d => d.Page == tabs.SelectedTab); } }

        internal override void Attach(Form form, ImageList images)
        {
            tabs.ImageList = images;
            tabs.Visible = Documents.Count > 0;
            form.Controls.Add(tabs);
            // The documents fill what the docked bars and panels leave.
            tabs.BringToFront();
        }

        public override BaseDocument AddDocument(Control control)
        {
            var document = new BaseDocument(this, control);
            Documents.Add(document);
            tabs.TabPages.Add(document.Page);
            tabs.Visible = true;
            return document;
        }

        public override void RemoveDocument(Control control)
        {
            var document = Documents.FirstOrDefault(d => d.Control == control);
            if (document == null) return;
            Documents.Remove(document);
            tabs.TabPages.Remove(document.Page);
            document.Page.Controls.Remove(control);
            tabs.Visible = Documents.Count > 0;
        }

        public override void ActivateDocument(Control control)
        {
            var document = Documents.FirstOrDefault(d => d.Control == control);
            if (document != null) tabs.SelectedTab = document.Page;
        }
    }
}

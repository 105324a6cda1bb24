// Stand-in for the DevExpress WinForms tree list (DevExpress.XtraTreeList): a tree of nodes with a value per
// column, drawn on a Windows Forms TreeView with one cell per column, with lazy expansion, focus events,
// in-place cell editors from the editor repository, format rules, a row indicator and node context menus,
// as far as the Inspector (part 026) uses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Drawing on a Graphics with brushes kept for reuse.</summary>
    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

        internal GraphicsCache(Graphics graphics) { Graphics = graphics; }

        internal Graphics Graphics { get; }
        public SmoothingMode SmoothingMode { get { return Graphics.SmoothingMode; } set { Graphics.SmoothingMode = value; } }

        public Brush GetSolidBrush(Color color)
        {
            if (!brushes.TryGetValue(color, out SolidBrush brush)) brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public void FillRectangle(Brush brush, Rectangle bounds) { Graphics.FillRectangle(brush, bounds); }
        public void FillEllipse(Brush brush, Rectangle bounds) { Graphics.FillEllipse(brush, bounds); }

        public void Dispose() { foreach (var brush in brushes.Values) brush.Dispose(); brushes.Clear(); }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle { RowFocus, RowFullFocus }

    public enum TreeListBestFitNodes { Visible }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        internal BeforeExpandEventArgs(TreeListNode node) : base(node) { }
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        internal BeforeFocusNodeEventArgs(TreeListNode node) : base(node) { }
    }

    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }

        public TreeListNode OldNode { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        internal CellValueChangedEventArgs(TreeListNode node, object value) : base(node) { Value = value; }

        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        internal GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item) : base(node) { Column = column; RepositoryItem = item; }

        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(DXPopupMenu menu) { Menu = menu; }

        public DXPopupMenu Menu { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>Drawing of one part of a node row; DefaultDraw draws what the tree list draws there.</summary>
    public abstract class CustomDrawNodeEventArgs : NodeEventArgs
    {
        readonly Action defaultDraw;

        protected CustomDrawNodeEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, Action defaultDraw) : base(node)
        {
            Cache = cache;
            Bounds = bounds;
            this.defaultDraw = defaultDraw;
        }

        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }

        public void DefaultDraw() { defaultDraw?.Invoke(); }
    }

    public class CustomDrawNodeIndentEventArgs : CustomDrawNodeEventArgs
    {
        internal CustomDrawNodeIndentEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, Action defaultDraw) : base(cache, bounds, node, defaultDraw) { }
    }

    public delegate void CustomDrawNodeIndentEventHandler(object sender, CustomDrawNodeIndentEventArgs e);

    public class CustomDrawNodeIndicatorEventArgs : CustomDrawNodeEventArgs
    {
        internal CustomDrawNodeIndicatorEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, Action defaultDraw) : base(cache, bounds, node, defaultDraw) { }
    }

    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public TreeListBestFitNodes BestFitNodes { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool InvertSelection { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public DefaultBoolean ShowAddNodeItems { get; set; } = DefaultBoolean.Default;
    }

    public class TreeListOptionsLayout
    {
        public bool AddNewColumns { get; set; } = true;
    }

    public class TreeListOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public DefaultBoolean UseAdvancedCustomizationForm { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AutoFocusCustomizationForm { get; set; } = DefaultBoolean.Default;
    }

    public class TreeListOptionsFilter
    {
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; } = DefaultBoolean.Default;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    /// <summary>A tree whose nodes hold a value for each column.</summary>
    public class TreeList : Control, ISupportInitialize
    {
        internal readonly TreeView View = new TreeView
        {
            Dock = DockStyle.Fill, DrawMode = TreeViewDrawMode.OwnerDrawText, HideSelection = false, FullRowSelect = true, BorderStyle = BorderStyle.None,
        };
        readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 20 };
        readonly Panel indicator = new Panel { Dock = DockStyle.Left, Width = 14 };
        readonly Dictionary<TreeNode, TreeListNode> nodesByView = new Dictionary<TreeNode, TreeListNode>();
        Control editor;
        TreeListColumn editorColumn;
        TreeListNode editorNode;
        RepositoryItem editorItem;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            Controls.Add(View);
            Controls.Add(indicator);
            Controls.Add(header);
            View.BeforeExpand += (s, e) => RaiseBeforeExpand(Find(e.Node));
            View.AfterExpand += (s, e) => AfterExpand?.Invoke(this, new NodeEventArgs(Find(e.Node)));
            View.BeforeSelect += (s, e) =>
            {
                CloseEditor(true);
                BeforeFocusNode?.Invoke(this, new BeforeFocusNodeEventArgs(Find(e.Node)));
                focusedBefore = FocusedNode;
            };
            View.AfterSelect += (s, e) =>
            {
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(focusedBefore, Find(e.Node)));
                indicator.Invalidate();
            };
            View.DrawNode += (s, e) => DrawNode(e);
            View.NodeMouseClick += OnNodeMouseClick;
            header.Paint += (s, e) => DrawHeader(e.Graphics);
            indicator.Paint += (s, e) => DrawIndicator(e.Graphics);
        }

        TreeListNode focusedBefore;

        public TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<TreeListFormatRule> FormatRules { get; } = new List<TreeListFormatRule>();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public object MenuManager { get; set; }
        public int MinWidth { get; set; }
        public int FixedLineWidth { get; set; }
        public int TreeLevelWidth { get { return View.Indent; } set { View.Indent = value; } }
        public int HorzScrollStep { get; set; }

        public object StateImageList
        {
            get { return stateImageList; }
            set { stateImageList = value; View.ImageList = SharedImageCollection.ToImageList(value); }
        }
        object stateImageList;

        public TreeListNode FocusedNode
        {
            get { return Find(View.SelectedNode); }
            set { View.SelectedNode = value?.ViewNode; }
        }

        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomDrawNodeIndentEventHandler CustomDrawNodeIndent;
        public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator;

        TreeListNode Find(TreeNode node)
        {
            return node != null && nodesByView.TryGetValue(node, out TreeListNode found) ? found : null;
        }

        /// <summary>Lets the BeforeExpand handler load the node's children before it opens.</summary>
        void RaiseBeforeExpand(TreeListNode node)
        {
            if (node == null) return;
            BeforeExpand?.Invoke(this, new BeforeExpandEventArgs(node));
            node.DropPlaceholder();
        }

        /// <summary>Adds a node under parentNode (or at the root) with one value per column.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            // A copy: the caller's array may be typed (string[]) and cells take any value.
            var values = nodeData is object[] array ? array.ToArray<object>() : new[] { nodeData };
            var node = new TreeListNode(this, values) { Tag = tag };
            nodesByView[node.ViewNode] = node;
            (parentNode?.Nodes ?? Nodes).Attach(node);
            return node;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { return AppendNode(nodeData, parentNode, null); }

        internal void Forget(TreeListNode node)
        {
            nodesByView.Remove(node.ViewNode);
            foreach (var child in node.Nodes.All) Forget(child);
        }

        /// <summary>Moves a node to a position among its siblings.</summary>
        public void SetNodeIndex(TreeListNode node, int index)
        {
            var siblings = node.ParentNode?.Nodes ?? Nodes;
            siblings.Move(node, index);
        }

        public void BeginUnboundLoad() { View.BeginUpdate(); }
        public void EndUnboundLoad() { View.EndUpdate(); }

        /// <summary>Sizes each visible column to its widest cell among the shown nodes.</summary>
        public void BestFitColumns()
        {
            using (var g = View.CreateGraphics())
            {
                foreach (var column in Columns.VisibleColumns)
                {
                    int width = TextRenderer.MeasureText(g, column.Caption ?? "", Font).Width + 8;
                    foreach (var node in VisibleNodes(View.Nodes.Count > 0 ? View.Nodes[0] : null))
                    {
                        int extra = column.VisibleIndex == 0 ? node.ViewNode.Bounds.X + 4 : 8;
                        width = Math.Max(width, TextRenderer.MeasureText(g, node.GetDisplayText(column), Font).Width + extra);
                    }
                    column.Width = width;
                }
            }
            Relayout();
        }

        /// <summary>The nodes whose parents are all expanded, from the first one on.</summary>
        IEnumerable<TreeListNode> VisibleNodes(TreeNode first)
        {
            for (var node = first; node != null; node = node.NextVisibleNode)
            {
                var found = Find(node);
                if (found != null) yield return found;
            }
        }

        internal void Relayout()
        {
            header.Visible = OptionsView.ShowColumns;
            indicator.Visible = OptionsView.ShowIndicator;
            header.Invalidate();
            View.Invalidate();
        }

        int ColumnLeft(TreeListColumn column)
        {
            int x = 0;
            foreach (var c in Columns.VisibleColumns) { if (c == column) return x; x += CellWidth(c); }
            return x;
        }

        int CellWidth(TreeListColumn column)
        {
            var visible = Columns.VisibleColumns;
            if (OptionsView.AutoWidth && visible.Count > 0 && column == visible[visible.Count - 1])
                return Math.Max(column.MinWidth, View.ClientSize.Width - ColumnLeft(column));
            return column.Width;
        }

        TreeListColumn ColumnAt(int x)
        {
            foreach (var column in Columns.VisibleColumns)
            {
                int left = ColumnLeft(column);
                if (x >= left && x < left + CellWidth(column)) return column;
            }
            return null;
        }

        void DrawHeader(Graphics g)
        {
            int offset = indicator.Visible ? indicator.Width : 0;
            foreach (var column in Columns.VisibleColumns)
            {
                var bounds = new Rectangle(offset + ColumnLeft(column), 0, CellWidth(column), header.Height - 1);
                ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.Etched);
                TextRenderer.DrawText(g, column.Caption ?? "", Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        void DrawIndicator(Graphics g)
        {
            using (var cache = new GraphicsCache(g))
            {
                foreach (var node in VisibleNodes(View.TopNode))
                {
                    var row = node.ViewNode.Bounds;
                    if (row.Top > indicator.Height) break;
                    var bounds = new Rectangle(0, row.Y, indicator.Width, row.Height);
                    var current = node;
                    Action defaultDraw = () =>
                    {
                        if (current != FocusedNode) return;
                        int mid = bounds.Y + bounds.Height / 2;
                        g.FillPolygon(Brushes.Black, new[] { new Point(bounds.X + 4, mid - 4), new Point(bounds.X + 8, mid), new Point(bounds.X + 4, mid + 4) });
                    };
                    var args = new CustomDrawNodeIndicatorEventArgs(cache, bounds, node, defaultDraw);
                    CustomDrawNodeIndicator?.Invoke(this, args);
                    if (!args.Handled) defaultDraw();
                }
            }
        }

        void DrawNode(DrawTreeNodeEventArgs e)
        {
            var node = Find(e.Node);
            if (node == null || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            bool focused = (e.State & TreeNodeStates.Selected) != 0;
            var rowAppearance = focused ? (View.Focused ? Appearance.FocusedRow : Appearance.SelectedRow) : Appearance.Row;
            Color back = focused ? (rowAppearance.Options.UseBackColor ? rowAppearance.BackColor : SystemColors.Highlight) : View.BackColor;
            Color fore = focused ? (rowAppearance.Options.UseForeColor ? rowAppearance.ForeColor : SystemColors.HighlightText) : View.ForeColor;
            var g = e.Graphics;
            using (var cache = new GraphicsCache(g))
            {
                var indent = new Rectangle(0, e.Bounds.Y, e.Bounds.X, e.Bounds.Height);
                var indentArgs = new CustomDrawNodeIndentEventArgs(cache, indent, node, null);
                CustomDrawNodeIndent?.Invoke(this, indentArgs);
                var rowRule = FormatRules.FirstOrDefault(r => r.ApplyToRow && r.Column != null && r.Rule != null && r.Rule.IsFit(node.GetValue(r.Column)));
                var visible = Columns.VisibleColumns;
                foreach (var column in visible)
                {
                    int left = column.VisibleIndex == 0 || column == visible[0] ? e.Bounds.X : ColumnLeft(column);
                    int right = ColumnLeft(column) + CellWidth(column);
                    var cell = new Rectangle(left, e.Bounds.Y, Math.Max(0, right - left), e.Bounds.Height);
                    var rule = rowRule ?? FormatRules.FirstOrDefault(r => !r.ApplyToRow && r.Column == column && r.Rule != null && r.Rule.IsFit(node.GetValue(column)));
                    Color cellBack = !focused && rule != null && rule.Rule.Appearance.Options.UseBackColor ? rule.Rule.Appearance.BackColor : back;
                    Color cellFore = !focused && rule != null && rule.Rule.Appearance.Options.UseForeColor ? rule.Rule.Appearance.ForeColor : fore;
                    cache.FillRectangle(cache.GetSolidBrush(cellBack), cell);
                    var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix
                        | (Appearance.Row.TextOptions.WordWrap == WordWrap.Wrap ? TextFormatFlags.WordBreak : TextFormatFlags.EndEllipsis);
                    TextRenderer.DrawText(g, node.GetDisplayText(column), View.Font, cell, cellFore, flags);
                }
            }
            indicator.Invalidate(new Rectangle(0, e.Bounds.Y, indicator.Width, e.Bounds.Height));
        }

        void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var node = Find(e.Node);
            if (node == null) return;
            if (e.Button == MouseButtons.Right)
            {
                View.SelectedNode = e.Node;
                var menu = new TreeListNodeMenu(node);
                if (OptionsMenu.ShowExpandCollapseItems && node.HasChildren)
                {
                    menu.Items.Add(new DXMenuItem("Expand", (s, a) => node.Expanded = true));
                    menu.Items.Add(new DXMenuItem("Collapse", (s, a) => node.Expanded = false));
                }
                var args = new PopupMenuShowingEventArgs(menu);
                PopupMenuShowing?.Invoke(this, args);
                if (menu.Items.Count > 0) menu.ShowPopup(View, e.Location);
            }
            else if (e.Button == MouseButtons.Left && e.Node == View.SelectedNode && e.X >= e.Node.Bounds.X)
            {
                var column = ColumnAt(e.X);
                if (column != null) ShowEditor(node, column);
            }
        }

        /// <summary>Opens the cell's editor over the cell, when the column and the tree allow editing.</summary>
        void ShowEditor(TreeListNode node, TreeListColumn column)
        {
            if (!OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
            var args = new GetCustomNodeCellEditEventArgs(column, node, column.ColumnEdit);
            CustomNodeCellEdit?.Invoke(this, args);
            var item = args.RepositoryItem ?? new RepositoryItemTextEdit();
            CloseEditor(true);
            editorItem = item;
            editorNode = node;
            editorColumn = column;
            editor = item.CreateEditor(node.GetValue(column));
            if (column.OptionsColumn.ReadOnly || OptionsBehavior.ReadOnly)
            {
                if (editor is TextBoxBase box) box.ReadOnly = true; else editor.Enabled = false;
            }
            int left = column == Columns.VisibleColumns[0] ? node.ViewNode.Bounds.X : ColumnLeft(column);
            editor.Bounds = new Rectangle(left, node.ViewNode.Bounds.Y, ColumnLeft(column) + CellWidth(column) - left, node.ViewNode.Bounds.Height);
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { CloseEditor(true); e.Handled = true; }
                else if (e.KeyCode == Keys.Escape) { CloseEditor(false); e.Handled = true; }
            };
            editor.Leave += (s, e) => { if (s == editor) CloseEditor(true); };
            View.Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>Closes the open editor; with post set its value first goes into its cell, if the
        /// value passes validation (else the editor stays open).</summary>
        void CloseEditor(bool post)
        {
            if (editor == null) return;
            if (post && editor.Enabled && !(editor is TextBoxBase box && box.ReadOnly))
            {
                var value = editorItem.GetEditorValue(editor);
                if (!Equals(Convert.ToString(value, CultureInfo.CurrentCulture), Convert.ToString(editorNode.GetValue(editorColumn), CultureInfo.CurrentCulture)))
                {
                    var args = new BaseContainerValidateEditorEventArgs(value);
                    ValidatingEditor?.Invoke(this, args);
                    if (!args.Valid) return;
                    editorNode.SetValue(editorColumn, args.Value);
                }
            }
            var closing = editor;
            editor = null;
            View.Controls.Remove(closing);
            BeginInvoke(new Action(closing.Dispose));
            View.Focus();
        }

        internal void RaiseCellValueChanged(TreeListNode node, object value)
        {
            node.RefreshText();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, value));
        }

        protected override void OnFontChanged(EventArgs e)
        {
            View.Font = Font;
            base.OnFontChanged(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Relayout();
            base.OnHandleCreated(e);
        }

        public void BeginInit() { }
        public void EndInit() { Relayout(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree list row: its values by column, its child nodes and its expansion state.</summary>
    public class TreeListNode
    {
        static readonly object Placeholder = new object();
        object[] values;
        bool hasChildren;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            TreeList = treeList;
            this.values = values;
            ViewNode = new TreeNode();
            Nodes = new TreeListNodes(treeList, this);
            RefreshText();
        }

        internal TreeNode ViewNode { get; }

        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public TreeListNode ParentNode { get; internal set; }

        public int StateImageIndex
        {
            get { return ViewNode.ImageIndex; }
            set { ViewNode.ImageIndex = value; ViewNode.SelectedImageIndex = value; }
        }

        public bool Expanded
        {
            get { return ViewNode.IsExpanded; }
            set { if (value) ViewNode.Expand(); else ViewNode.Collapse(); }
        }

        /// <summary>Expands the node, and with all set its whole subtree.</summary>
        public void Expand(bool all)
        {
            if (all) ViewNode.ExpandAll(); else ViewNode.Expand();
        }

        /// <summary>Collapses the node; unless ignoreChildren is set its expanded descendants collapse too.</summary>
        public void Collapse(bool ignoreChildren) { ViewNode.Collapse(ignoreChildren); }

        /// <summary>True when the node shows an expand button; a node may have it before its children
        /// are loaded (the BeforeExpand handler loads them).</summary>
        public bool HasChildren
        {
            get { return Nodes.Count > 0 || hasChildren; }
            set
            {
                hasChildren = value;
                if (value && ViewNode.Nodes.Count == 0) ViewNode.Nodes.Add(new TreeNode { Tag = Placeholder });
                else if (!value) DropPlaceholder();
            }
        }

        internal void DropPlaceholder()
        {
            if (ViewNode.Nodes.Count > 0 && ViewNode.Nodes[0].Tag == Placeholder) ViewNode.Nodes.RemoveAt(0);
        }

        internal object GetValue(TreeListColumn column) { return GetValue(column.AbsoluteIndex); }

        public object GetValue(int columnIndex) { return columnIndex >= 0 && columnIndex < values.Length ? values[columnIndex] : null; }

        public void SetValue(TreeListColumn column, object value) { SetValue(column.AbsoluteIndex, value); }

        public void SetValue(int columnIndex, object value)
        {
            if (columnIndex >= values.Length) Array.Resize(ref values, columnIndex + 1);
            values[columnIndex] = value;
            TreeList.RaiseCellValueChanged(this, value);
        }

        public string GetDisplayText(TreeListColumn column) { return GetDisplayText(column.AbsoluteIndex); }

        public string GetDisplayText(int columnIndex) { return Convert.ToString(GetValue(columnIndex), CultureInfo.CurrentCulture) ?? ""; }

        internal void RefreshText()
        {
            var first = TreeList.Columns.VisibleColumns.FirstOrDefault();
            ViewNode.Text = first != null ? GetDisplayText(first) : GetDisplayText(0);
        }

        public void Remove() { (ParentNode?.Nodes ?? TreeList.Nodes).Remove(this); }
    }

    /// <summary>The child nodes of a node (or the root nodes of a tree list).</summary>
    public class TreeListNodes
    {
        readonly List<TreeListNode> nodes = new List<TreeListNode>();
        readonly TreeList treeList;
        readonly TreeListNode owner;

        internal TreeListNodes(TreeList treeList, TreeListNode owner)
        {
            this.treeList = treeList;
            this.owner = owner;
        }

        TreeNodeCollection ViewNodes { get { return owner?.ViewNode.Nodes ?? treeList.View.Nodes; } }

        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return nodes[index]; } }

        internal void Attach(TreeListNode node)
        {
            owner?.DropPlaceholder();
            node.ParentNode = owner;
            nodes.Add(node);
            ViewNodes.Add(node.ViewNode);
        }

        internal void Move(TreeListNode node, int index)
        {
            nodes.Remove(node);
            index = Math.Max(0, Math.Min(index, nodes.Count));
            nodes.Insert(index, node);
            bool selected = treeList.View.SelectedNode == node.ViewNode;
            ViewNodes.Remove(node.ViewNode);
            ViewNodes.Insert(index, node.ViewNode);
            if (selected) treeList.View.SelectedNode = node.ViewNode;
        }

        internal void Remove(TreeListNode node)
        {
            if (!nodes.Remove(node)) return;
            ViewNodes.Remove(node.ViewNode);
            treeList.Forget(node);
            node.ParentNode = null;
        }

        public void Clear()
        {
            foreach (var node in nodes) treeList.Forget(node);
            nodes.Clear();
            ViewNodes.Clear();
        }

        internal IEnumerable<TreeListNode> All { get { return nodes; } }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    public class TreeListColumn
    {
        int width = 75;
        bool visible;
        int visibleIndex = -1;
        string caption;

        internal TreeList TreeList { get; set; }
        internal int AbsoluteIndex { get { return TreeList?.Columns.IndexOf(this) ?? -1; } }
        public string Caption { get { return caption; } set { caption = value; TreeList?.Relayout(); } }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public Type UnboundDataType { get; set; }
        public int MinWidth { get; set; } = 20;
        public int Width { get { return width; } set { width = Math.Max(MinWidth, value); TreeList?.Relayout(); } }
        public bool Visible { get { return visible; } set { visible = value; if (value && visibleIndex < 0) visibleIndex = int.MaxValue; TreeList?.Relayout(); } }
        public int VisibleIndex { get { return visible ? visibleIndex : -1; } set { visibleIndex = value; visible = value >= 0; TreeList?.Relayout(); } }
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
    }

    public class TreeListColumnCollection
    {
        readonly List<TreeListColumn> columns = new List<TreeListColumn>();
        readonly TreeList treeList;

        internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public TreeListColumn this[int index] { get { return columns[index]; } }

        internal List<TreeListColumn> VisibleColumns { get { return columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); } }

        internal void Add(TreeListColumn column)
        {
            column.TreeList = treeList;
            columns.Add(column);
            treeList.Relayout();
        }

        public void AddRange(TreeListColumn[] items) { foreach (var column in items) Add(column); }

        internal int IndexOf(TreeListColumn column) { return columns.IndexOf(column); }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    /// <summary>The context menu of a tree list node.</summary>
    public class TreeListNodeMenu : DXPopupMenu
    {
        internal TreeListNodeMenu(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; }
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    /// <summary>Gives a column's cells (or their whole row) the rule's appearance when the rule fits.</summary>
    public class TreeListFormatRule
    {
        public TreeListColumn Column { get; set; }
        public string Name { get; set; }
        public bool ApplyToRow { get; set; }
        public FormatConditionRuleValue Rule { get; set; }
    }
}

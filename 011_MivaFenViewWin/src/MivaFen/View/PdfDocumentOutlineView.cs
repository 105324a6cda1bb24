/*
 * Displays a PDF document's outline as a WinForms tree and keeps the tree and the outline model in
 * step. Child nodes are built lazily: a collapsed item with children gets one placeholder node
 * whose OutlineItem is null, and the placeholder is replaced by real nodes when the item is
 * expanded or a child is inserted under it. m_WrapperMap links each outline item to its built
 * node, so that change notifications coming through NotifyOutlineChanged can find a node to
 * insert, restyle, rename or remove. User actions flow back the other way: clicks and Return pass
 * the item's action and destination to the document view, Delete and add go through events that
 * can veto them, label edits set Title, and expand/collapse write Expanded back to the item.
 * Setting Document registers this view with the document's selection list and rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen.View.Win;
using System.Drawing;
using System.Reflection;
using System.IO;

namespace MivaFen.View
{
  /// <summary>
  /// Represents the document outline viewer control.
  /// </summary>
  [System.ComponentModel.ToolboxItem(true)]
  [System.ComponentModel.Description("MIVOZA.PDF document outline viewer control")]
  [ToolboxBitmap(typeof(PdfDocumentOutlineView), "Icons.PdfDocumentOutlineView.bmp")]
  public class PdfDocumentOutlineView: TreeView
  {
    /// <summary>
    /// Constructs PdfDocumentOutlineView instance
    /// </summary>
    public PdfDocumentOutlineView()
    {
      // m_Font is the control's own Font object, not a new one, so FreeFonts leaves it alone; only
      // the three derived fonts below are created and owned here.
      this.m_Font = this.Font;
      this.m_BoldFont = new Font(this.Font, FontStyle.Bold);
      this.m_ItalicFont = new Font(this.Font, FontStyle.Italic);
      this.m_BoldItalicFont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);

      // Only items whose node has actually been built have an entry; placeholder nodes carry a
      // null item and never enter the map, so items inside an unloaded collapsed subtree have no
      // entry.
      this.m_WrapperMap = new Dictionary<PdfVisualOutlineItem, TreeNode>();

      this.m_ShowDefaultContextMenu = true;

      // Lets users rename nodes; OnAfterLabelEdit copies the accepted label into the item's Title.
      this.LabelEdit = true;

      this.m_PdfOutlineMenu = new PdfOutlineMenu();

      ImageList imageList = new ImageList();

      // Each node uses ImageIndex 0, which refers to the single image loaded from this embedded
      // resource.
      Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win.Bitmaps.PdfOutlineItem.ico");

      try
      {
        imageList.Images.Add(System.Drawing.Image.FromStream(stream));
      }
      finally
      {
        if (stream != null)
          stream.Dispose();
      }

      this.ImageList = imageList;
    }

    /// <summary>
    /// Gets or sets the document that contains the outline to be displayed
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("The document that contains the outline to be displayed")]
    [System.ComponentModel.DefaultValue(null)]
    public PdfVisualDocument Document
    {
      get
      {
        return this.m_Document;
      }
      set
      {
        // Assigning the document already shown does nothing, so no rebuild and no duplicate
        // registration happens.
        if (!Object.ReferenceEquals(this.m_Document, value))
        {
          // The old document is unregistered before the switch so it stops reaching this view.
          if (this.m_Document != null)
            this.m_Document.SelectedOutlineItemChanged.Remove(this);

          this.m_Document = value;

          if (this.m_Document != null)
            this.m_Document.SelectedOutlineItemChanged.Add(this);

          // Rebuilds from the new document's outline; with a null document the tree is left empty.
          this.ReloadTreeView();
        }
      }
    }

    /// <summary>
    /// Gets or sets the document view associated with the outline
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("The document view associated with the outline")]
    [System.ComponentModel.DefaultValue(null)]
    public PdfDocumentView DocumentView
    {
      get
      {
        return this.m_DocumentView;
      }
      set
      {
        this.m_DocumentView = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the default context menu is shown.
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Shows the default context menu.")]
    [System.ComponentModel.DefaultValue(true)]
    public bool ShowDefaultContextMenu
    {
      get
      {
        return this.m_ShowDefaultContextMenu;
      }
      set
      {
        this.m_ShowDefaultContextMenu = value;
      }
    }

    /// <summary>
    /// Gets or sets selected outline item.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public PdfVisualOutlineItem SelectedOutlineItem
    {
      get
      {
        // Placeholder nodes are PdfTreeNode instances with a null OutlineItem, so selecting one
        // also yields null here.
        PdfTreeNode node = this.SelectedNode as PdfTreeNode;

        if (node == null)
          return null;

        return node.OutlineItem;
      }
      set
      {
        TreeNode node;

        // An item with no built node, such as one inside a collapsed subtree not yet loaded,
        // clears the selection instead of expanding to it.
        if (value != null && this.m_WrapperMap.TryGetValue(value, out node) == true)
          this.SelectedNode = node;
        else
          this.SelectedNode = null;
      }
    }

    /// <summary>
    /// Clears and rebuilds every top-level node, expanding only items marked Expanded; BeginUpdate
    /// and EndUpdate hold back repainting during the rebuild.
    /// </summary>
    internal void ReloadTreeView()
    {
      this.BeginUpdate();

      this.Nodes.Clear();

      if (this.Document != null && this.Document.VisualOutline != null)
        this.AddTreeNodes(this.Document.VisualOutline, this.Nodes);

      this.EndUpdate();
    }

    /// <summary>
    /// Changes only the model: appends the item as the last child of parent, or as the last
    /// top-level item when parent is null. Tree nodes are created later by
    /// InsertOutlineItemTreeView, reached through NotifyOutlineChanged.
    /// </summary>
    internal void AddOutlineItem(PdfVisualOutlineItem parent, PdfVisualOutlineItem outlineItem)
    {
      PdfVisualOutlineItemAddEventArgs addItemEventArgs = new PdfVisualOutlineItemAddEventArgs(outlineItem);

      this.OnBeforeOutlineItemAdd(addItemEventArgs);

      // A BeforeOutlineItemAdd handler that sets AllowAdd to false vetoes the add, and then
      // AfterOutlineItemAdd is not raised either.
      if (addItemEventArgs.AllowAdd == true)
      {
        if (parent != null)
          parent.Items.Insert(parent.Items.Count, outlineItem);
        else
          this.Document.VisualOutline.Insert(this.Document.VisualOutline.Count, outlineItem);

        PdfVisualOutlineItemEventArgs itemEventArgs = new PdfVisualOutlineItemEventArgs(outlineItem);

        this.OnAfterOutlineItemAdd(itemEventArgs);
      }
    }

    /// <summary>
    /// Same veto pattern as AddOutlineItem; the item is removed from its parent's Items, or from
    /// the top-level outline when it has no parent. The Delete key reaches here.
    /// </summary>
    internal void RemoveOutlineItem(PdfVisualOutlineItem outlineItem)
    {
      PdfVisualOutlineItemDeleteEventArgs deleteItemEventArgs = new PdfVisualOutlineItemDeleteEventArgs(outlineItem);

      this.OnBeforeOutlineItemDelete(deleteItemEventArgs);

      if (deleteItemEventArgs.AllowDelete == true)
      {
        if (outlineItem.Parent != null)
          outlineItem.Parent.Items.Remove(outlineItem);
        else
          this.Document.VisualOutline.Remove(outlineItem);

        PdfVisualOutlineItemEventArgs itemEventArgs = new PdfVisualOutlineItemEventArgs(outlineItem);

        this.OnAfterOutlineItemDelete(itemEventArgs);
      }
    }

    /// <summary>
    /// Turns one model change notification into the matching tree update; change types not listed
    /// in the switch are ignored.
    /// </summary>
    internal void NotifyOutlineChanged(OutlineChangeNotification notification)
    {
      switch (notification.ChangeType)
      {
        case OutlineChangeType.ItemInserted:

          this.InsertOutlineItemTreeView(notification.OutlineItem.Parent, notification.OutlineItem, notification.Index);

          break;

        case OutlineChangeType.ItemChanged:

          this.UpdateOutlineItemText(notification.OutlineItem);

          break;

        case OutlineChangeType.ItemRename:

          this.UpdateOutlineItemName(notification.OutlineItem);

          break;

        case OutlineChangeType.ItemRemoved:

          this.RemoveOutlineItemTreeView(notification.OutlineItem);

          break;
      }
    }

    /// <summary>
    /// index is the item's position within its parent's children, or among the top-level nodes when
    /// parent is null.
    /// </summary>
    internal void InsertOutlineItemTreeView(PdfVisualOutlineItem parent, PdfVisualOutlineItem outlineItem, int index)
    {
      if (parent == null)
      {
        // Creating the node also records it in m_WrapperMap, so later notifications for this item
        // find it.
        TreeNode node = this.GetTreeNodeFromOutlineItem(outlineItem);

        this.Nodes.Insert(index, node);

        // A NewOutlineItem starts in label-edit mode at once so the user can type its title.
        if (outlineItem is NewOutlineItem)
          node.BeginEdit();
      }
      else
      {
        TreeNode parentNode;

        // When the parent has no built node, its subtree is not loaded yet and nothing is done;
        // the new item's node will be built when that subtree is expanded.
        if (this.m_WrapperMap.TryGetValue(parent, out parentNode) == true)
        {
          TreeNode node = null;

          // A lone placeholder child means the real children were never built. They are built now,
          // and the new item gets its node from that build when the model already holds it.
          if (this.LoadPlaceholderChildren(parentNode) == true)
            this.m_WrapperMap.TryGetValue(outlineItem, out node);

          // No node came from the build because the children were already loaded, so one is made
          // and inserted at index. Example: loaded children A, B and index 1 give A, C, B.
          if (node == null)
          {
            node = this.GetTreeNodeFromOutlineItem(outlineItem);

            parentNode.Nodes.Insert(index, node);
          }

          // Expanding makes the new node visible and, through OnAfterExpand, sets the parent
          // item's Expanded to true.
          parentNode.Expand();

          if (outlineItem is NewOutlineItem)
            node.BeginEdit();
        }
      }
    }

    /// <summary>
    /// A rename notification only opens label editing on the node; the text itself changes when the
    /// edit is accepted. Items without a built node are skipped.
    /// </summary>
    internal void UpdateOutlineItemName(PdfVisualOutlineItem outlineItem)
    {
      TreeNode node;

      if (this.m_WrapperMap.TryGetValue(outlineItem, out node) == true)
        node.BeginEdit();
    }

    /// <summary>
    /// Reapplies colour, title and font; a null Color falls back to the control's ForeColor rather
    /// than keeping the old colour.
    /// </summary>
    internal void UpdateOutlineItemText(PdfVisualOutlineItem outlineItem)
    {
      TreeNode node;

      if (this.m_WrapperMap.TryGetValue(outlineItem, out node) == true)
      {
        if (outlineItem.Color != null)
          node.ForeColor = Color.FromArgb(outlineItem.Color.R, outlineItem.Color.G, outlineItem.Color.B);
        else
          node.ForeColor = this.ForeColor;

        node.Text = outlineItem.Title;

        node.NodeFont = this.GetOutlineItemFont(outlineItem);
      }
    }

    /// <summary>
    /// node.Remove detaches the node together with its subtree; the map entries of every descendant
    /// and of the item itself are then dropped so no entry points at a detached node.
    /// </summary>
    internal void RemoveOutlineItemTreeView(PdfVisualOutlineItem outlineItem)
    {
      TreeNode node;

      if (this.m_WrapperMap.TryGetValue(outlineItem, out node) == true)
      {
        node.Remove();

        this.RemoveNodesFromWrapperMap(outlineItem.Items);

        bool removed = this.m_WrapperMap.Remove(outlineItem);
      }
    }

    /// <summary>
    /// Walks the whole model subtree, including items whose nodes were never built; removing a
    /// missing key just returns false.
    /// </summary>
    private void RemoveNodesFromWrapperMap(PdfVisualOutlineItemCollection outlineItems)
    {
      foreach (PdfVisualOutlineItem outlineItem in outlineItems)
      {
        bool removed = this.m_WrapperMap.Remove(outlineItem);

        this.RemoveNodesFromWrapperMap(outlineItem.Items);
      }
    }

    /// <summary>
    /// Appends a node for each item. Expanded items get their children built recursively; a
    /// collapsed item with children gets one placeholder so the expand glyph shows. Example: a
    /// collapsed item with 3 children gets 1 placeholder and no map entries for the 3.
    /// </summary>
    private void AddTreeNodes(PdfVisualOutlineItemCollection outlineItems, TreeNodeCollection parent)
    {
      foreach (PdfVisualOutlineItem outlineItem in outlineItems)
      {
        TreeNode node = this.GetTreeNodeFromOutlineItem(outlineItem);

        int index = parent.Add(node);

        if (outlineItem.Expanded == true)
        {
          this.AddTreeNodes(outlineItem.Items, node.Nodes);

          // Expanding here raises the expand events; LoadPlaceholderChildren finds real children
          // and returns false, and Expanded is rewritten as true.
          node.Expand();
        }
        else
        {
          if (outlineItem.Items.Count > 0)
          {
            TreeNode itemsPlaceholder = this.GetTreeNodeFromOutlineItem(null);

            int itemsPlaceholderIndex = node.Nodes.Add(itemsPlaceholder);
          }
        }
      }
    }

    /// <summary>
    /// A null item yields a placeholder node; only real items are coloured, given a font and
    /// recorded, and the indexer overwrites any earlier entry for the same item.
    /// </summary>
    private TreeNode GetTreeNodeFromOutlineItem(PdfVisualOutlineItem outlineItem)
    {
      TreeNode node = new PdfTreeNode(outlineItem);

      node.ImageIndex = 0;

      if (outlineItem != null)
      {
        if (outlineItem.Color != null)
          node.ForeColor = Color.FromArgb(outlineItem.Color.R, outlineItem.Color.G, outlineItem.Color.B);

        node.NodeFont = this.GetOutlineItemFont(outlineItem);

        this.m_WrapperMap[outlineItem] = node;
      }

      return node;
    }

    /// <summary>
    /// Chooses one of four cached fonts from the VisualStyle flags, with both flags giving bold
    /// italic. The fonts are shared by all nodes, so they must not be disposed per node.
    /// </summary>
    private Font GetOutlineItemFont(PdfVisualOutlineItem outlineItem)
    {
      if (outlineItem.VisualStyle.HasFlag(PdfOutlineItemVisualStyle.Bold) == true && outlineItem.VisualStyle.HasFlag(PdfOutlineItemVisualStyle.Italic) == true)
        return this.m_BoldItalicFont;

      else if (outlineItem.VisualStyle.HasFlag(PdfOutlineItemVisualStyle.Bold) == true)
        return this.m_BoldFont;

      else if (outlineItem.VisualStyle.HasFlag(PdfOutlineItemVisualStyle.Italic) == true)
        return this.m_ItalicFont;

      else
        return this.m_Font;
    }

    /// <summary>
    /// Raises the <see cref="TreeView.BeforeExpand" /> event.
    /// </summary>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      // The base call raises BeforeExpand first, so a handler that cancels the expansion also
      // keeps the placeholder in place.
      base.OnBeforeExpand(e);

      if (e.Cancel == false)
      {
        this.LoadPlaceholderChildren(e.Node);
      }
    }

    /// <summary>
    /// Builds the real children of node in place of its lazy-load placeholder. Returns true when
    /// the placeholder was found and replaced, false when the children were already built.
    /// </summary>
    private bool LoadPlaceholderChildren(TreeNode node)
    {
      // The placeholder test is exactly one child that is a PdfTreeNode with a null OutlineItem; a
      // single real child fails it and false is returned.
      if (node.Nodes.Count == 1)
      {
        PdfTreeNode firstChild = node.Nodes[0] as PdfTreeNode;

        if (firstChild != null)
        {
          if (firstChild.OutlineItem == null)
          {
            // The placeholder is removed first so the real children start at index 0.
            node.Nodes.Clear();

            PdfTreeNode currentNode = node as PdfTreeNode;

            if (currentNode != null)
            {
              if (currentNode.OutlineItem != null)
                this.AddTreeNodes(currentNode.OutlineItem.Items, node.Nodes);
            }

            // Reports true once the placeholder was removed, even if node is not a PdfTreeNode and
            // no children were built.
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Raises the <see cref="TreeView.AfterExpand" /> event.
    /// </summary>
    protected override void OnAfterExpand(TreeViewEventArgs e)
    {
      base.OnAfterExpand(e);

      PdfTreeNode node = e.Node as PdfTreeNode;

      // Writing the state back lets a later ReloadTreeView restore the same expansion.
      if (node != null)
        node.OutlineItem.Expanded = true;
    }

    /// <summary>
    /// Raises the <see cref="TreeView.AfterCollapse" /> event.
    /// </summary>
    protected override void OnAfterCollapse(TreeViewEventArgs e)
    {
      base.OnAfterCollapse(e);

      PdfTreeNode node = e.Node as PdfTreeNode;

      // Clearing Expanded means the next rebuild shows this item collapsed, behind a placeholder.
      if (node != null)
        node.OutlineItem.Expanded = false;
    }

    /// <summary>
    /// Raises the <see cref="Control.FontChanged" /> event.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // The old derived fonts are disposed before being replaced; m_Font is the control's Font and
      // is only reassigned.
      this.FreeFonts();

      this.m_Font = this.Font;
      // The derived fonts follow the new base font. Nodes already built are given the new font
      // objects below.
      this.m_BoldFont = new Font(this.Font, FontStyle.Bold);
      this.m_ItalicFont = new Font(this.Font, FontStyle.Italic);
      this.m_BoldItalicFont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);

      // Every built node gets a new font object; placeholders are not in the map and keep the
      // default.
      foreach (KeyValuePair<PdfVisualOutlineItem, TreeNode> pair in this.m_WrapperMap)
      {
        pair.Value.NodeFont = this.GetOutlineItemFont(pair.Key);
      }

    }

    /// <summary>
    /// Raises the <see cref="TreeView.NodeMouseClick" />  event.
    /// </summary>
    protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
    {
      base.OnNodeMouseClick(e);

      // Bounds covers the node's label, so clicks on the expand glyph or indentation are ignored.
      if (e.Node != null && e.Node.Bounds.Contains(e.Location) == true)
      {
        PdfTreeNode node = e.Node as PdfTreeNode;

        if (node != null)
        {
          PdfVisualOutlineItem outlineItem = node.OutlineItem;

          // A left click navigates by passing the item's Action and Destination to the document
          // view's LoadBitmap; without a view it does nothing.
          if (e.Button == MouseButtons.Left && this.m_DocumentView != null)
            this.m_DocumentView.LoadBitmap(outlineItem.Action, outlineItem.Destination);

          else if (e.Button == MouseButtons.Right && this.m_Document != null && this.m_Document.AllowOutlineContentMenu == true && this.m_ShowDefaultContextMenu == true)
          {
            // The node is selected first so the menu acts on the clicked item; the menu appears
            // only when the document allows it and ShowDefaultContextMenu is true.
            this.SelectedNode = e.Node;

            this.m_PdfOutlineMenu.GetOutlineContextMenu(this, outlineItem).Show(this, e.Location);
          }
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="Control.MouseClick" /> event.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);

      // A click on the selected node's label is left to OnNodeMouseClick; a right click elsewhere
      // gets the menu with no item.
      if (this.SelectedNode != null && this.SelectedNode.Bounds.Contains(e.Location) == true)
        return;

      if (e.Button == MouseButtons.Right && this.m_Document != null && this.m_Document.AllowOutlineContentMenu == true && this.m_ShowDefaultContextMenu == true)
        this.m_PdfOutlineMenu.GetOutlineContextMenu(this, null).Show(this, e.Location);
    }

    /// <summary>
    /// Raises the <see cref="TreeView.KeyUp"/> event.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // Keys act only when a node is selected: F2 renames, Return navigates like a left click, and
      // Delete goes through RemoveOutlineItem so BeforeOutlineItemDelete can veto it.
      if (this.SelectedNode != null)
      {
        switch (e.KeyCode)
        {
          case Keys.F2:
            {
              this.SelectedNode.BeginEdit();
            }
            break;

          case Keys.Return:
            {
              if (this.m_DocumentView != null)
              {
                PdfTreeNode node = this.SelectedNode as PdfTreeNode;

                if (node != null)
                {
                  PdfVisualOutlineItem outlineItem = node.OutlineItem;

                  this.m_DocumentView.LoadBitmap(outlineItem.Action, outlineItem.Destination);
                }
              }
            }
            break;

          case Keys.Delete:
            {
              PdfTreeNode node = this.SelectedNode as PdfTreeNode;

              if (node != null)
              {
                PdfVisualOutlineItem outlineItem = node.OutlineItem;

                this.RemoveOutlineItem(outlineItem);
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="TreeView.AfterLabelEdit" /> event.
    /// </summary>
    protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
    {
      base.OnAfterLabelEdit(e);

      // A null Label or a cancelled edit leaves Title unchanged.
      if (e.Node != null && e.Label != null && e.CancelEdit == false)
      {
        PdfTreeNode node = e.Node as PdfTreeNode;

        if (node != null)
          node.OutlineItem.Title = e.Label;
      }
    }

    /// <summary>
    /// Raises the <see cref="TreeView.AfterSelect" /> event.
    /// </summary>
    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      // Every selection change is forwarded as SelectedOutlineItemChanged, with a null item for
      // placeholder or foreign nodes.
      base.OnAfterSelect(e);

      PdfVisualOutlineItem outlineItem = null;

      PdfTreeNode node = e.Node as PdfTreeNode;

      if (node != null)
        outlineItem = node.OutlineItem;

      this.OnSelectedOutlineItemChanged(new PdfVisualOutlineItemEventArgs(outlineItem));
    }

    /// <summary>
    /// Releases the unmanaged resources used by the TreeView and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Fonts are released only on explicit disposal.
      if (disposing == true)
      {
        this.FreeFonts();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Disposes only the three derived fonts and nulls them, so calling it again after
    /// OnFontChanged or Dispose does not dispose twice.
    /// </summary>
    private void FreeFonts()
    {
      if (this.m_BoldFont != null)
      {
        this.m_BoldFont.Dispose();
        this.m_BoldFont = null;
      }

      if (this.m_ItalicFont != null)
      {
        this.m_ItalicFont.Dispose();
        this.m_ItalicFont = null;
      }

      if (this.m_BoldItalicFont != null)
      {
        this.m_BoldItalicFont.Dispose();
        this.m_BoldItalicFont = null;
      }
    }

    /// <summary>
    /// Occurs before an outline item is added
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Occurs before an outline item is added")]
    public event EventHandler<PdfVisualOutlineItemAddEventArgs> BeforeOutlineItemAdd;

    /// <summary>
    /// Occurs after an outline item has been added
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Occurs after an outline item has been added")]
    public event EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemAdd;

    /// <summary>
    /// Occurs before an outline item is deleted using the DEL key or the default content menu
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Occurs before an outline item is deleted using the DEL key or the default content menu")]
    public event EventHandler<PdfVisualOutlineItemDeleteEventArgs> BeforeOutlineItemDelete;

    /// <summary>
    /// Occurs after an outline item has been deleted
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Occurs after an outline item has been deleted")]
    public event EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemDelete;

    /// <summary>
    /// Occurs when the selected outline item changes
    /// </summary>
    [System.ComponentModel.Category("PDF")]
    [System.ComponentModel.Description("Occurs when the selected outline item changes")]
    public event EventHandler<PdfVisualOutlineItemEventArgs> SelectedOutlineItemChanged;

    /// <summary>
    /// The handler is copied to a local first, so a handler removed between the null check and the
    /// call cannot cause a null invocation; the other raisers below follow the same pattern.
    /// </summary>
    internal void OnBeforeOutlineItemAdd(PdfVisualOutlineItemAddEventArgs e)
    {
      EventHandler<PdfVisualOutlineItemAddEventArgs> eventHandler = this.BeforeOutlineItemAdd;

      if (eventHandler != null)
        eventHandler(this, e);
    }

    internal void OnAfterOutlineItemAdd(PdfVisualOutlineItemEventArgs e)
    {
      EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = this.AfterOutlineItemAdd;

      if (eventHandler != null)
        eventHandler(this, e);
    }

    internal void OnBeforeOutlineItemDelete(PdfVisualOutlineItemDeleteEventArgs e)
    {
      EventHandler<PdfVisualOutlineItemDeleteEventArgs> eventHandler = this.BeforeOutlineItemDelete;

      if (eventHandler != null)
        eventHandler(this, e);
    }

    internal void OnAfterOutlineItemDelete(PdfVisualOutlineItemEventArgs e)
    {
      EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = this.AfterOutlineItemDelete;

      if (eventHandler != null)
        eventHandler(this, e);
    }

    internal void OnSelectedOutlineItemChanged(PdfVisualOutlineItemEventArgs e)
    {
      EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = this.SelectedOutlineItemChanged;

      if (eventHandler != null)
        eventHandler(this, e);
    }

    /// <summary>
    /// Builds the context menus shown for a node, or for empty space with a null item.
    /// </summary>
    private MivaFen.View.Win.PdfOutlineMenu m_PdfOutlineMenu;

    /// <summary>
    /// The control's Font; the next three fonts are derived from it and owned by this control.
    /// </summary>
    private Font m_Font;
    private Font m_BoldFont;
    private Font m_ItalicFont;
    private Font m_BoldItalicFont;

    private Dictionary<PdfVisualOutlineItem, TreeNode> m_WrapperMap;

    /// <summary>
    /// The document whose outline is shown; it is changed only through the Document setter, which
    /// keeps its registration in step.
    /// </summary>
    private PdfVisualDocument m_Document;
    private MivaFen.View.PdfDocumentView m_DocumentView;
    private bool m_ShowDefaultContextMenu;
  }
}

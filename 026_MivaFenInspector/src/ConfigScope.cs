/*
 * A modal DevExpress dialog for entering a name and picking one object from a lazily filled tree,
 * then handing both back to the caller. The caller sets it up with UpdateIcon and HideTreeNode
 * before showing it. Expanding a node raises ObjectTreeBeforeExpand, which adds that node's
 * children only the first time, either directly or through LoadChildNodes, AddNode and
 * SetNodeDisplay. Focus changes record the chosen object in selectedObject and turn the OK button
 * on or off, and after OK, ListConfig packs the name and that object together with the actionType
 * stored earlier.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.Utils;

namespace MivaFen.Inspector
{
    public class ConfigScope : DevExpress.XtraEditors.XtraForm, EmulatorSite
    {

        // Fields
        private char actionType = '\0';
        /// <summary>
        /// Holds the Data of the last focused node whose tag is a ViewProvider, or null when that
        /// Data is not a QueueType; ListConfig returns it in slot 1.
        /// </summary>
        private QueueType selectedObject;
        private LabelControl descriptionLabel;
        private LabelControl nameLabel;
        private LabelControl actionLabel;
        private TextEdit nameText;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private ImageComboBoxEdit actionCombo;
        private TreeList objectTree;
        private IContainer components = null;
        private TreeListColumn valueColumn;

        // Methods
        public ConfigScope()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Adds one blank combo item with image index -1 and selects it; the items are not cleared,
        /// so each call adds another entry.
        /// </summary>
        internal void UpdateIcon(string title, string description, char actionType, DevExpress.Utils.SharedImageCollection images)
        {
            this.Text = title;
            this.actionType = actionType;
            this.descriptionLabel.Text = description;
            this.nameText.ReadOnly = actionType == '\x0004';
            if (actionType == '\x0005')
            {
                this.nameText.Text = "";
            }
            this.actionCombo.Properties.SmallImages = images;
            int index = actionCombo.Properties.Items.Add("", "", -1);
            this.actionCombo.SelectedIndex = index;
        }

        /// <summary>
        /// Replaces the whole tree with one root tagged with root. HasChildren shows the expand
        /// button before any child exists, and each Expand raises BeforeExpand, which loads the
        /// root's children and then, in the loop, the grandchildren.
        /// </summary>
        internal void HideTreeNode(FunctionDesigner root, string rootText, DevExpress.Utils.SharedImageCollection images)
        {
            this.objectTree.StateImageList = images;
            this.objectTree.Nodes.Clear();
            DevExpress.XtraTreeList.Nodes.TreeListNode item = this.objectTree.AppendNode(new object[] { rootText }, null, root);
            item.StateImageIndex = 0;
            item.HasChildren = true;
            item.Expand(true);
            for (int i = 0; i < item.Nodes.Count; i+=1)
            {
                item.Nodes[i].Expand(true);
            }
        }
        /// <summary>
        /// OK has no DialogResult of its own, so this handler decides. A blank or whitespace-only
        /// name shows a Yes/No box whose answer is ignored and leaves the dialog open.
        /// </summary>
        private void OkButtonClick(object sender, EventArgs e)
        {
            if (this.nameText.Text.Trim() == "")
            {
                DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("", "", MessageBoxButtons.YesNo);
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Always returns two slots. Slot 0 is null unless actionType is still '\0', and slot 1 is
        /// null when no QueueType node was focused.
        /// </summary>
        public WindowLoader[] ListConfig()
        {
            WindowLoader[] loaders = new WindowLoader[2];
            if (this.actionType == '\0')
            {
                loaders[0] = new ImageList("" + this.nameText.Text);
            }
            loaders[1] = this.selectedObject;
            return loaders;
        }

        private void ObjectTreeBeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            // Children already present means this node was loaded before, and returning here stops
            // them from being added twice.
            if (e.Node.Nodes.Count > 0)
            {
                return;
            }
            PageStack stack = e.Node.Tag as PageStack;
            // An owner-less node holding a QueueType with RemoveAction 0 is left without children.
            if ((stack != null) && (stack.Owner == null))
            {
                QueueType queue = stack.Data as QueueType;
                if ((queue != null) && (queue.RemoveAction == 0))
                {
                    return;
                }
            }
            // The appends are batched between BeginUnboundLoad and EndUnboundLoad, which must stay
            // paired on every path past this point.
            this.objectTree.BeginUnboundLoad();
            FunctionDesigner functions = e.Node.Tag as FunctionDesigner;
            if (functions != null)
            {
                if (functions.GenerateResource != null)
                {
                    // For example FormatMenu "A" and InsertActivator "B" give "A   (B)". The node
                    // is tagged with an owner-less PageStack.
                    string text = string.Format("{0}   ({1})", functions.GenerateResource.FormatMenu, functions.GenerateResource.InsertActivator);
                    TreeListNode item = this.objectTree.AppendNode(new object[] { text }, e.Node, new PageStack(null, functions.GenerateResource, null));
                    item.StateImageIndex = 1;
                    item.HasChildren = true;
                }
                if (functions.SearchAction != null)
                {
                    string searchText = string.Format("{0}   ({1})", functions.SearchAction.FormatMenu, functions.SearchAction.InsertActivator);
                    TreeListNode searchNode = this.objectTree.AppendNode(new object[] { searchText }, e.Node, new PageStack(null, functions.SearchAction, null));
                    searchNode.StateImageIndex = 1;
                    searchNode.HasChildren = true;
                }
                if (functions.QuoteView != null)
                {
                    TreeListNode resourcesNode = this.objectTree.AppendNode(new object[] { "Resources" }, e.Node, new PageStack(null, functions.QuoteView, null));
                    resourcesNode.StateImageIndex = 1;
                    resourcesNode.HasChildren = true;
                }
            }
            else
            {
                this.LoadChildNodes(e.Node);
            }
            this.objectTree.EndUnboundLoad();
        }

        private void ObjectTreeAfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            this.objectTree.BestFitColumns();
        }

        /// <summary>
        /// Expects node.Tag to be a ViewProvider. If its Data is an ActivityAttribute, an extra
        /// child is inserted and node is reassigned to it, so every later child goes under that new
        /// node.
        /// </summary>
        private void LoadChildNodes(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            ViewProvider tag = node.Tag as ViewProvider;
            ActivityAttribute reference = tag.Data as ActivityAttribute;
            if (reference != null)
            {
                string referenceText = string.Format("{0}   ({1})", reference.FormatMenu, reference.InsertActivator);
                node = node.TreeList.AppendNode(new object[] { referenceText }, node, new PageStack(null, reference, null));
                node.HasChildren = true;
                node.StateImageIndex = 1;
            }
            char type = tag.Type;
            if (type == '\x0003')
            {
                // A CopyAssembly of 3 marks a QueueOptions array, which gets one child per index
                // below AttachAspect.
                if ((int)tag.Data.CopyAssembly == 3)
                {
                    // Strips the suffix SetNodeDisplay added. "items - x" has its dash at 6, and
                    // Substring(0, 5) gives "items" without the space; "items[4]" is cut at "[" to
                    // give "items".
                    string name = node.GetDisplayText(this.valueColumn);
                    int separatorIndex = name.IndexOf("-");
                    if (separatorIndex > 0)
                    {
                        name = name.Substring(0, separatorIndex - 1);
                    }
                    else if (name.EndsWith("]") && (name.LastIndexOf("[") >= 0))
                    {
                        name = name.Substring(0, name.LastIndexOf("["));
                    }
                    QueueOptions array = tag.Data as QueueOptions;
                    for (int j = 0; j < array.AttachAspect; j+=1)
                    {
                        string itemText = name + string.Format("[{0}]", j);
                        this.AddNode(node, itemText, new ClientDictionary(array, array[j], j));
                    }
                }
                else
                {
                    // Any other kind is read as a QueueType and gets one child per key in
                    // SelectProcess, each tagged with the dictionary as owner.
                    QueueType dictionary = tag.Data as QueueType;
                    string[] keys = dictionary.SelectProcess;
                    foreach (string key in keys)
                    {
                        this.AddNode(node, key, new PageStack(dictionary, dictionary[key], SolutionEventArgs.PublishMethod(key)));
                    }
                }
            }
            else if (type == '\u0002')
            {
                // This branch takes the base name from the PageStack key instead of the displayed
                // text.
                PageStack stack = (PageStack)tag;
                if ((int)tag.Data.CopyAssembly == 3)
                {
                    string name = stack.Key.ToString();
                    QueueOptions array = tag.Data as QueueOptions;
                    for (int j = 0; j < array.AttachAspect; j+=1)
                    {
                        string itemText = name + string.Format("[{0}]", j);
                        this.AddNode(node, itemText, new ClientDictionary(array, array[j], j));
                    }
                }
                else
                {
                    QueueType dictionary = tag.Data as QueueType;
                    string[] keys = dictionary.SelectProcess;
                    foreach (string key in keys)
                    {
                        this.AddNode(node, key, new PageStack(dictionary, dictionary[key], SolutionEventArgs.PublishMethod(key)));
                    }
                }
            }
            if (reference != null)
            {
                // Collapses the inserted reference node so its new children stay hidden until the
                // user opens it.
                node.Expanded = false;
            }
        }

        private void AddNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent, string text, ViewProvider provider)
        {
            this.AddNode(parent, text, provider, -1);
        }

        /// <summary>
        /// An index of -1 keeps the node last; any other value moves it with SetNodeIndex.
        /// </summary>
        private void AddNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent, string text, ViewProvider provider, int index)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode item = parent.TreeList.AppendNode(new object[] { text }, parent, provider);
            if (index != -1)
            {
                this.objectTree.SetNodeIndex(item, index);
            }
            this.SetNodeDisplay(item, text, provider);
        }

        private void SetNodeDisplay(DevExpress.XtraTreeList.Nodes.TreeListNode node, string text, ViewProvider provider)
        {
            bool hasChildren = false;
            int imageIndex = 3;
            FileScope objectType = provider.Data.CopyAssembly;
            // Switches on CopyAssembly minus one. A CopyAssembly of 3 lands in case 2, so "items"
            // with AttachAspect 4 becomes "items[4]" with children. Values with no case keep the
            // text unchanged, image 3 and no children.
            switch ((int)objectType - 1)
            {
                case 2:
                {
                    int count = (provider.Data as QueueOptions).AttachAspect;
                    text = text + string.Format("[{0}]", count);
                    hasChildren = true;
                    imageIndex = 3;
                    break;
                }
                case 0:
                {
                    ActivityAttribute data = provider.Data as ActivityAttribute;
                    // For example "key" with FormatMenu "A" and InsertActivator "B" becomes "key -
                    // A (B)", which LoadChildNodes later cuts back at the dash.
                    text = text + string.Format(" - {0} ({1})", data.FormatMenu, data.InsertActivator);
                    hasChildren = false;
                    imageIndex = 4;
                    break;
                }
                case 1:
                {
                    text = text + " - Selected PDF";
                    hasChildren = true;
                    imageIndex = 6;
                    break;
                }
                case 6:
                {
                    text = text + " " + provider.Data.ToString();
                    imageIndex = 5;
                    break;
                }
                case 5:
                {
                    text = text + " " + provider.Data.ToString();
                    imageIndex = 8;
                    break;
                }
                case 8:
                {
                    text = text + " " + provider.Data.ToString();
                    imageIndex = 7;
                    break;
                }
                case 3:
                {
                    text = text + " " + provider.Data.ToString();
                    imageIndex = 4;
                    break;
                }
                case 4:
                {
                text = text + " (length: " + provider.Data.ToString() + ") ";
                imageIndex = 4;
                    break;
                }
            }

            // Overwrites column 0, replacing the plain text passed to AppendNode.
            node.SetValue(0, text);
            node.StateImageIndex = imageIndex;
            // Setting HasChildren without adding children lets the user expand the node later,
            // which triggers the lazy load.
            node.HasChildren = hasChildren;
        }

        private void ObjectTreeFocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null)
            {
                ViewProvider tag = e.Node.Tag as ViewProvider;
                // OK is enabled only for a node whose tag is a ViewProvider with no Owner. Other
                // tags, such as the root's FunctionDesigner if it is not a ViewProvider, disable
                // it.
                this.okButton.Enabled = (tag != null) && (tag.Owner == null);
                if (tag != null)
                {
                    // When the tag is not a ViewProvider, selectedObject keeps its earlier value
                    // even though OK is disabled.
                    this.selectedObject = tag.Data as QueueType;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, with sizes in hex: 0x251 by 0x11d is 593 by 285. The combo is
        /// read-only, and Cancel closes the dialog through its DialogResult while OK goes through
        /// OkButtonClick. The tree events are wired here, between BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.descriptionLabel = new LabelControl();
            this.nameLabel = new LabelControl();
            this.actionLabel = new LabelControl();
            this.nameText = new TextEdit();
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.actionCombo = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.objectTree = new DevExpress.XtraTreeList.TreeList();
            this.valueColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.nameText.Properties.BeginInit();
            this.actionCombo.Properties.BeginInit();
            this.objectTree.BeginInit();
            base.SuspendLayout();
            this.descriptionLabel.Location = new System.Drawing.Point(0x1c, 0x18);
            this.descriptionLabel.Margin = new Padding(3, 3, 3, 3);
            this.descriptionLabel.Name = "_currentNode";
            this.descriptionLabel.Size = new System.Drawing.Size(0xec, 0x10);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "{0}";
            this.nameLabel.Location = new System.Drawing.Point(8, 0x48);
            this.nameLabel.Margin = new Padding(3, 3, 3, 3);
            this.nameLabel.Name = "_label1";
            this.nameLabel.Size = new System.Drawing.Size(0x2d, 0x10);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "Name:";
            this.actionLabel.Location = new System.Drawing.Point(8, 0x2c);
            this.actionLabel.Margin = new Padding(3, 3, 3, 3);
            this.actionLabel.Name = "_label2";
            this.actionLabel.Size = new System.Drawing.Size(0x2d, 0x10);
            this.actionLabel.TabIndex = 2;
            this.actionLabel.Text = "Action:";
            this.nameText.Location = new System.Drawing.Point(0x37, 0x44);
            this.nameText.Margin = new Padding(3, 3, 3, 3);
            this.nameText.Name = "_text";
            this.nameText.Size = new System.Drawing.Size(0xd1, 0x14);
            this.nameText.TabIndex = 3;
            this.okButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.okButton.Location = new System.Drawing.Point(0x193, 0x18);
            this.okButton.Margin = new Padding(3, 3, 3, 3);
            this.okButton.Name = "_okButton";
            this.okButton.Size = new System.Drawing.Size(0x4d, 0x17);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "&OK";
            this.okButton.Click += new EventHandler(this.OkButtonClick);
            this.cancelButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(0x193, 0x3f);
            this.cancelButton.Margin = new Padding(3, 3, 3, 3);
            this.cancelButton.Name = "_cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(0x4d, 0x17);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.actionCombo.Location = new System.Drawing.Point(0x22, 0x44);
            this.actionCombo.Margin = new Padding(3, 3, 3, 3);
            this.actionCombo.Name = "_actionCombo";
            EditorButtonCollection buttons = this.actionCombo.Properties.Buttons;
            EditorButton[] comboButtons = new EditorButton[] { new EditorButton(ButtonPredefines.Combo) };
            buttons.AddRange(comboButtons);
            this.actionCombo.Properties.ReadOnly = true;
            this.actionCombo.Size = new System.Drawing.Size(0x1e5, 20);
            this.actionCombo.TabIndex = 6;
            this.objectTree.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            this.objectTree.Appearance.FocusedRow.BackColor = SystemColors.Highlight;
            this.objectTree.Appearance.FocusedRow.ForeColor = SystemColors.HighlightText;
            this.objectTree.Appearance.FocusedRow.Options.UseBackColor = true;
            this.objectTree.Appearance.FocusedRow.Options.UseForeColor = true;
            this.objectTree.Appearance.SelectedRow.BackColor = SystemColors.Highlight;
            this.objectTree.Appearance.SelectedRow.ForeColor = SystemColors.HighlightText;
            this.objectTree.Appearance.SelectedRow.Options.UseBackColor = true;
            this.objectTree.Appearance.SelectedRow.Options.UseForeColor = true;
            TreeListColumnCollection columns = this.objectTree.Columns;
            TreeListColumn[] treeListColumns = new TreeListColumn[] { this.valueColumn };
            columns.AddRange(treeListColumns);
            this.objectTree.FixedLineWidth = 3;
            this.objectTree.HorzScrollStep = 50;
            this.objectTree.Location = new System.Drawing.Point(8, 100);
            this.objectTree.Margin = new Padding(3, 3, 3, 3);
            this.objectTree.MinWidth = 0x17;
            this.objectTree.Name = "_tree";
            this.objectTree.OptionsMenu.ShowExpandCollapseItems = false;
            this.objectTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.objectTree.OptionsView.AutoWidth = false;
            this.objectTree.OptionsView.BestFitNodes = TreeListBestFitNodes.Visible;
            this.objectTree.OptionsView.ShowColumns = false;
            this.objectTree.Size = new System.Drawing.Size(0x238, 0x72);
            this.objectTree.TabIndex = 7;
            this.objectTree.TreeLevelWidth = 30;
            this.objectTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.ObjectTreeBeforeExpand);
            this.objectTree.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.ObjectTreeAfterExpand);
            this.objectTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ObjectTreeFocusedNodeChanged);
            this.valueColumn.Caption = "Value";
            this.valueColumn.FieldName = "TreeListColumn_0";
            this.valueColumn.MinWidth = 0x17;
            this.valueColumn.Name = "TreeListColumn_0";
            this.valueColumn.OptionsColumn.AllowEdit = false;
            this.valueColumn.OptionsColumn.AllowMove = false;
            this.valueColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.valueColumn.OptionsColumn.AllowSort = false;
            this.valueColumn.OptionsColumn.ReadOnly = true;
            this.valueColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.valueColumn.Visible = true;
            this.valueColumn.VisibleIndex = 0;
            this.valueColumn.Width = 0x159;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x251, 0x11d);
            base.Controls.Add(this.objectTree);
            base.Controls.Add(this.actionCombo);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.nameText);
            base.Controls.Add(this.actionLabel);
            base.Controls.Add(this.nameLabel);
            base.Controls.Add(this.descriptionLabel);
            this.IconOptions.Image = MemoryFactory.mivafen_inspector_64;
            base.Margin = new Padding(3, 3, 3, 3);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ConfigurationForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configuration";
            this.nameText.Properties.EndInit();
            this.actionCombo.Properties.EndInit();
            this.objectTree.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

/*
 * Shows a saved byte buffer as a tree whose rows expand on demand. SetData parses the buffer
 * through MemoryDictionary and adds each top-level item as a root row through BindObject.
 * BindObject chooses a kind label, display text, name and state image for the row. It stores the
 * item as the node's tag and marks collections, arrays and streams as expandable. Their elements
 * are built only on the first expansion: OnBeforeExpand calls SetChildrenData, which reads the tag
 * back and binds each element under that node.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Displays loaded items in a tree.
    /// </summary>
    public partial class ReferenceStack : XtraUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceStack"/> class.
        /// </summary>
        public ReferenceStack()
        {
            InitializeComponent();

            // Assigned after InitializeComponent so the tree exists. The image indices chosen in
            // BindObject point into this list, so InspectorProgram.MainForm must already exist
            // here.
            this.treeListNavigator.StateImageList = InspectorProgram.MainForm.TestOutline;
        }

        /// <summary>
        /// Loads the items to display.
        /// </summary>
        /// <param name="save">Saved data.</param>
        internal void SetData(byte[] save)
        {
            // The buffer is read from offset 0, and RebuildAddin fills actions from the parsed
            // items. Only the actions become rows.
            List<ServerTree> items = MemoryDictionary.OrderPartition(save, 0);
            List<BuilderDictionary> actions = new List<BuilderDictionary>();
            MemoryDictionary.RebuildAddin(items, actions);
            // Clearing first makes a repeated call replace the tree instead of appending to it.
            this.treeListNavigator.Nodes.Clear();

            for (int i = 0; i < actions.Count; i++)
            {
                BindObject(null, actions[i]);
            }
        }

        /// <summary>
        /// Appends one row under node, or at the root when node is null. The three values fill the
        /// Method, Value and Operation columns in that order, and the item is kept as the tag for
        /// later expansion.
        /// </summary>
        private void BindObject(TreeListNode node, BuilderDictionary detachStore)
        {
            bool hasChildren = false;
            string name = string.Empty;
            string detValue = string.Empty;
            // Carriage-return/line-feed pairs become spaces so multi-line text stays in one cell;
            // a bare line feed is left as it is.
            string value = detachStore.ToString().Replace("\r\n", " ");
            // -1 leaves the row without a state image. This happens for the end-node case and for
            // any kind the switch does not match.
            int image = -1;

            // Collections are checked before the switch, so an AddinManager always gets the
            // collection row whatever its CopyLine is.
            AddinManager list = detachStore as AddinManager;

            if (list != null)
            {
                string countValue = list.Count == 1 ? "item" : "items";

                // Only the low byte of CopyLine is shown. For example, a value of 0x105 with 3
                // elements gives (5 - Count = 3 items).
                detValue = string.Format("({0} - Count = {1} {2})", (int)list.CopyLine & 0xFF, list.Count, countValue);

                value = "(Collection)";

                hasChildren = true;

                image = 30;
            }
            else
            {
                // There is no default branch: an unlisted kind keeps an empty label, its flattened
                // ToString text and no image.
                switch (detachStore.CopyLine)
                {
                    case SelectionSerializer.managerInitialized:
                        detValue = "(Method call)";

                        image = 0;

                        break;

                    case SelectionSerializer.activeMessage:
                        detValue = "(Property set)";

                        image = 1;

                        break;

                    case SelectionSerializer.lastPropStore:
                        detValue = "(Event)";

                        image = 2;

                        break;

                    case SelectionSerializer.childVariable:
                        detValue = "(Exception)";

                        image = 11;

                        break;

                    case SelectionSerializer.lineAvailable:
                        detValue = "(End node)";

                        value = string.Empty;

                        break;

                    case SelectionSerializer.activeManager:
                        ProjectProvider modelTree = detachStore as ProjectProvider;

                        detValue = "(Variable)";

                        // Only variables fill the third column, using the ProjectProvider's
                        // DetachStore text.
                        name = modelTree.DetachStore;

                        image = 4;

                        break;

                    case SelectionSerializer.messageCollection:
                        detValue = "(Const)";

                        image = 20;

                        break;

                    case SelectionSerializer.addressAvailable:
                        detValue = "(Enum value)";

                        image = 24;

                        break;

                    case SelectionSerializer.lockMap:
                        OutlineFactory syntax = detachStore as OutlineFactory;

                        string arrayCount = syntax.Count == 1 ? "item" : "items";

                        detValue = string.Format("(Array - Count = {0} {1})", syntax.Count, arrayCount);

                        value = "(Array)";

                        // Arrays and streams are marked expandable here; their elements are bound
                        // later by SetChildrenData.
                        hasChildren = true;

                        image = 15;

                        break;

                    case SelectionSerializer.rootUri:
                        GroupScope index = detachStore as GroupScope;

                        string value1 = index.Count == 1 ? "item" : "items";

                        detValue = string.Format("(Stream - Count = {0} {1})", index.Count, value1);

                        value = "(Stream)";

                        hasChildren = true;

                        image = 16;

                        break;

                    case SelectionSerializer.currentName:
                        detValue = "(Attribute change)";

                        image = 29;

                        break;

                    case SelectionSerializer.categoryEnabled:
                        detValue = "(XObject)";

                        image = 22;

                        break;
                }
            }

            TreeListNode newNode = this.treeListNavigator.AppendNode(new object[] {detValue, value, name}, node, detachStore);

            newNode.StateImageIndex = image;
            newNode.HasChildren = hasChildren;
        }

        /// <summary>
        /// Builds the child rows of an expanding node from its tag, for the same three kinds
        /// BindObject marks as expandable; any other kind adds nothing. Each child goes through
        /// BindObject, so nested containers also wait for their own expansion.
        /// </summary>
        private void SetChildrenData(TreeListNode node)
        {
            BuilderDictionary item = node.Tag as BuilderDictionary;

            AddinManager collection = item as AddinManager;

            if (collection != null)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    BindObject(node, collection[i]);
                }
            }
            else
            {
                switch (item.CopyLine)
                {
                    case SelectionSerializer.lockMap:
                        OutlineFactory array = item as OutlineFactory;

                        for (int i = 0; i < array.Count; i++)
                        {
                            BindObject(node, array[i]);
                        }

                        break;

                    case SelectionSerializer.rootUri:
                        GroupScope stream = item as GroupScope;

                        for (int i = 0; i < stream.Count; i++)
                        {
                            BindObject(node, stream[i]);
                        }

                        break;
                }
            }
        }

        private void OnBeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            // A node that already has child rows was filled by an earlier expansion, and returning
            // keeps its elements from being added twice.
            if (e.Node.Nodes.Count > 0)
            {
                return;
            }

            // Wrapping the appends in BeginUnboundLoad and EndUnboundLoad lets the tree update
            // once after all children are added.
            this.treeListNavigator.BeginUnboundLoad();

            SetChildrenData(e.Node);

            this.treeListNavigator.EndUnboundLoad();
        }
    }
}

/*
 * Shows left-panel items in one tree list and item data in a second tree list, with a bar button
 * whose pressed state changes how menu navigation acts on the left tree. Setting the item list
 * rebuilds the left tree, or clears it and resets its column caption when the list is null. Menu
 * navigation either rebuilds the left tree from filtered items or focuses an existing matching
 * node. Choosing an operation for an item first clears the data tree, then dispatches on the
 * item's category.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
	public partial class DataViewerContent : XtraUserControl
	{
		private IList<DataViewerLeftPanelItem> leftPanelItems;
		private DataNavigateEventArgs navigateArgs;
		private BarManager barManager;
		private Bar mainBar;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private BarButtonItem showLeftPanelAsTreeMenu;
		private SplitContainerControl splitContainer;
		private TreeList leftPanelTree;
		private TreeListColumn leftPanelItemColumn;
		private TreeList dataTree;
		private TreeListColumn dataNameColumn;
		private TreeListColumn dataValueColumn;
		private RepositoryItemHyperLinkEdit hyperLinkEdit;
		private System.Windows.Forms.Label emptyLabel;
		private SharedImageCollection sharedImages;
		private IContainer components = null;

		internal DataViewerLeftPanel LeftPanel { get; set; }

		internal IList<DataViewerLeftPanelItem> LeftPanelItems
		{
			get { return leftPanelItems; }
			set
			{
				leftPanelItems = value;
				if (leftPanelItems != null)
				{
					// The tree is rebuilt from the new list, with the current
					// Options.ViewLeftPanelAsTree setting passed along to choose the layout.
					AddLeftPanelItemNode(leftPanelTree, leftPanelItems, Options.ViewLeftPanelAsTree);
				}
				else
				{
					leftPanelTree.Nodes.Clear();
					// The column is looked up by its name, and its caption goes back to the
					// localized item label when no items are set.
					leftPanelTree.Columns["leftPanelItemCategory"].Caption = LocalizationStorage.GetString("DataViewerForm.LeftPanelItemColumn.Item");
				}
			}
		}

		public DataViewerContent()
		{
			InitializeComponent();
		}

		internal void NavigateLeftPanel(DataNavigateEventArgs e)
		{
			// Only stores the arguments; the left tree is not touched here.
			this.navigateArgs = e;
		}

		internal void NavigateLeftPanelMenu(DataNavigateMenuEventArgs e)
		{
			// When the toggle is pressed, the tree is rebuilt from the filtered items; otherwise
			// the node matching the selection is found and focused.
			if (showLeftPanelAsTreeMenu.Down)
			{
				var items = FilterLeftPanelItems(e.SelectedItem, e.NavigateToMember);
				AddLeftPanelItemNode(leftPanelTree, items, Options.ViewLeftPanelAsTree);
			}
			else
			{
				TreeListNode node = LocateLeftPanelItemNode(leftPanelTree.Nodes, e.SelectedItem, e.NavigateToMember);
				leftPanelTree.FocusedNode = node;
			}
		}

		private NodeOperation GetOperation(DataViewerLeftPanelItem item)
		{
			// Clearing comes before the switch, so the data tree is left empty even when no case
			// matches and null is returned.
			dataTree.Nodes.Clear();
			NodeOperation operation = null;
			switch (item.Category)
			{
				case DataViewerLeftPanelCategory.Document:
					// Each item is cast with as to the type for its category, so an item of a
					// different type passes null to the getter.
					operation = GetDocumentOperation((object)item as DataViewerDocument);
					break;
				case DataViewerLeftPanelCategory.Font:
					operation = GetFontOperation((object)item as DataViewerFont);
					break;
				case DataViewerLeftPanelCategory.Image:
					operation = GetImageOperation((object)item as DataViewerImage);
					break;
				case DataViewerLeftPanelCategory.ColorSpace:
					operation = GetColorSpaceOperation((object)item as DataViewerColorSpace);
					break;
				case DataViewerLeftPanelCategory.Layer:
					operation = GetLayerOperation((object)item as DataViewerLayerResource);
					break;
			}

			return operation;
		}
	}
}

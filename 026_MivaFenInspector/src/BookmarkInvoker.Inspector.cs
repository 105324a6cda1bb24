using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The part of the content panel that holds its page, the page's visual objects and the view
	/// it reports to. Written from its callers: SelectionScope hands in the view (SetView), the
	/// page (Page), the built objects (VisualObjects) and the points clicked on the
	/// page (ListObjectsAt); the other parts read page, visualObjects and view.
	/// </summary>
	public partial class BookmarkInvoker : XtraUserControl
	{
		private PaneInvoker page;

		private IList<AssemblyConverter> visualObjects;

		private SelectionScope view;

		public BookmarkInvoker()
		{
			InitializeComponent();
		}

		internal void SetView(SelectionScope lineAvailable)
		{
			view = lineAvailable;
		}

		/// <summary>
		/// The page whose objects are shown; its mapping places the geometry rows.
		/// </summary>
		internal PaneInvoker Page
		{
			set { page = value; }
		}

		/// <summary>
		/// The page's visual objects, listed with the forms' children; null empties both trees.
		/// </summary>
		internal PaneProvider VisualObjects
		{
			set
			{
				visualObjects = value;
				detailTree.Nodes.Clear();
				if (value == null)
				{
					objectTree.Nodes.Clear();
				}
				else
				{
					FillObjectTree(objectTree, value, true);
				}
			}
		}

		/// <summary>
		/// Lists the objects whose box holds the page point.
		/// </summary>
		internal void ListObjectsAt(ActionList lineAvailable)
		{
			FillObjectTree(objectTree, FindObjectsAt(lineAvailable.SaveLine, lineAvailable.RebuildAddin), false);
		}

		/// <summary>
		/// Fills the details tree for the object and gives its box; null for no object.
		/// </summary>
		private NetworkScope ShowDetails(AssemblyConverter lineAvailable)
		{
			detailTree.Nodes.Clear();
			if (lineAvailable == null)
			{
				return null;
			}

			switch (lineAvailable.OpenQueue)
			{
				case DiskSite.lineAvailable:
					return ShowPathDetails(lineAvailable as DialogLayout);
				case DiskSite.managerInitialized:
					return ShowTextDetails(lineAvailable as ClientInfo);
				case DiskSite.lastPropStore:
					return ShowFormDetails(lineAvailable as OptionsToken);
			}

			return lineAvailable.ShowConnection;
		}

		/// <summary>
		/// A detail row tagged with a resource key shows its value as a link, which OnDetailLinkOpen
		/// follows into the object tree.
		/// </summary>
		private void OnDetailCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			if (e.Column == categorySet && e.Node.Tag is string)
			{
				e.RepositoryItem = nextWrapper;
			}
		}
	}
}

using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The part of the content panel that holds its page, the page's visual objects and the view
	/// it reports to. Written from its callers: SelectionScope hands in the view (AddAssembly), the
	/// page (SelectMenuItem), the built objects (DisableAssistant) and the points clicked on the
	/// page (CopyMethod); the other parts read lineAvailable, managerInitialized and activeMessage.
	/// </summary>
	public partial class BookmarkInvoker : XtraUserControl
	{
		private PaneInvoker lineAvailable;

		private IList<AssemblyConverter> managerInitialized;

		private SelectionScope activeMessage;

		public BookmarkInvoker()
		{
			SelectIcon();
		}

		internal void AddAssembly(SelectionScope lineAvailable)
		{
			activeMessage = lineAvailable;
		}

		/// <summary>
		/// The page whose objects are shown; its mapping places the geometry rows.
		/// </summary>
		internal PaneInvoker SelectMenuItem
		{
			set { lineAvailable = value; }
		}

		/// <summary>
		/// The page's visual objects, listed with the forms' children; null empties both trees.
		/// </summary>
		internal PaneProvider DisableAssistant
		{
			set
			{
				managerInitialized = value;
				sessionEnabled.Nodes.Clear();
				if (value == null)
				{
					childAddress.Nodes.Clear();
				}
				else
				{
					ViewVector(childAddress, value, true);
				}
			}
		}

		/// <summary>
		/// Lists the objects whose box holds the page point.
		/// </summary>
		internal void CopyMethod(ActionList lineAvailable)
		{
			ViewVector(childAddress, ChangeDomain(lineAvailable.SaveLine, lineAvailable.RebuildAddin), false);
		}

		/// <summary>
		/// Fills the details tree for the object and gives its box; null for no object.
		/// </summary>
		private NetworkScope DisposeGroup(AssemblyConverter lineAvailable)
		{
			sessionEnabled.Nodes.Clear();
			if (lineAvailable == null)
			{
				return null;
			}

			switch (lineAvailable.OpenQueue)
			{
				case DiskSite.lineAvailable:
					return SaveAspect(lineAvailable as DialogLayout);
				case DiskSite.managerInitialized:
					return FreeView(lineAvailable as ClientInfo);
				case DiskSite.lastPropStore:
					return ShowConnection(lineAvailable as OptionsToken);
			}

			return lineAvailable.ShowConnection;
		}

		/// <summary>
		/// A detail row tagged with a resource key shows its value as a link, which CloneMenuItem
		/// follows into the object tree.
		/// </summary>
		private void BuildBitmap(object sender, GetCustomNodeCellEditEventArgs e)
		{
			if (e.Column == categorySet && e.Node.Tag is string)
			{
				e.RepositoryItem = nextWrapper;
			}
		}
	}
}

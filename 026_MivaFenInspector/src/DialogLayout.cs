using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
	/// <summary>
	/// A path: its items (LoadReference), the pen it is stroked with (ChangeDomain), the brush and
	/// fill mode it is filled with (CleanComponent, QuoteComponent), and whether it clips
	/// (ClearResource). Null pen or brush: the path is not stroked or not filled.
	/// </summary>
	public class DialogLayout : AssemblyConverter
	{
		private TreeNodeType lineAvailable;

		private DockingPaneStack managerInitialized;

		private FormFactory activeMessage;

		private MenuLoader lastPropStore;

		private bool childVariable;

		internal DialogLayout(TextFileStack lineAvailable)
			: base(lineAvailable, DiskSite.lineAvailable)
		{
		}

		public TreeNodeType LoadReference
		{
			get { return lineAvailable; }
			internal set { lineAvailable = value; }
		}

		public DockingPaneStack ChangeDomain
		{
			get { return managerInitialized; }
			internal set { managerInitialized = value; }
		}

		public FormFactory CleanComponent
		{
			get { return activeMessage; }
			internal set { activeMessage = value; }
		}

		public MenuLoader QuoteComponent
		{
			get { return lastPropStore; }
			internal set { lastPropStore = value; }
		}

		public bool ClearResource
		{
			get { return childVariable; }
			internal set { childVariable = value; }
		}

		/// <summary>
		/// The box of all item points, grown by half the pen width on every side because a stroke
		/// is centred on the path. A path without items gives a zero box at the origin.
		/// </summary>
		public override NetworkScope ShowConnection
		{
			get
			{
				if (lineAvailable.Count == 0)
				{
					return new NetworkScope(0, 0, 0, 0);
				}

				List<ActionList> points = new List<ActionList>();
				for (int i = 0; i < lineAvailable.Count; i++)
				{
					if (lineAvailable[i].RebuildAddin != null)
					{
						points.AddRange(lineAvailable[i].RebuildAddin);
					}
				}

				NetworkScope box = Bounds(points.ToArray());
				if (managerInitialized != null)
				{
					double half = managerInitialized.DisposeMethod / 2;
					box = new NetworkScope(box.ReplaceComponent - half, box.AttachDrive - half, box.ToggleDatabase + 2 * half, box.EditConfig + 2 * half);
				}

				return box;
			}
		}

		/// <summary>
		/// One line per item, each ending in CRLF.
		/// </summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < lineAvailable.Count; i++)
			{
				text.Append(lineAvailable[i].ToString() + "\r\n");
			}

			return text.ToString();
		}
	}
}

/*
 * Collects DiskScope items for one DiskType. On insert, a reference comparison decides whether an
 * item's EnableProject is overwritten with that type, and IndexOf screens the item before it is
 * stored.
 */
namespace MivaFen.Inspector {
	using System.Collections.ObjectModel;

	public class BuilderInfo : Collection<DiskScope> {
		private DiskType paneType;

		internal BuilderInfo(DiskType paneType) {
			this.paneType = paneType;
		}

		protected override void InsertItem(int index, DiskScope item) {
			if (((object)paneType == (object)item.EnableProject ? 1 : 0) == PaneManagerContextEditor.SaveLine(6032)) {
				item.EnableProject = paneType;
			}

			if (IndexOf(item) == PaneManagerContextEditor.SaveLine(6036)) {
				base.InsertItem(index, item);
			}
		}
	}
}

/*
 * Read-only view of a DockingPaneContext list; later changes to that list show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace MivaFen.Inspector {
	public class TeltanexProvider : ReadOnlyCollection<DockingPaneContext> {
		internal TeltanexProvider(List<DockingPaneContext> lineAvailable) : base(lineAvailable) {
		}

	}

}

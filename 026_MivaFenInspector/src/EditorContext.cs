/*
 * Extends DockingPaneContext with a TeltanexProvider built once in the constructor, which exposes
 * the given list of child contexts read-only through RebuildAddin.
 */
using System.Collections.Generic;
namespace MivaFen.Inspector {
	public class EditorContext : DockingPaneContext {
		private TeltanexProvider rebuildAddin;

		internal EditorContext(ServerStream rec, string directoryNodeName, List<DockingPaneContext> cList)
			: base(rec, directoryNodeName) {
			this.rebuildAddin = new TeltanexProvider(cList);
		}


		public TeltanexProvider RebuildAddin {
			get {
				return this.rebuildAddin;
			}
		}
	}

}

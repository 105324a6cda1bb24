/*
 * Holds a pane's render output: one main AddinLayout, a list of per-element layouts, and the
 * ProjectQueue the worker assigns. RemoveProcess sets a volatile flag, readable from any thread
 * through EditConfig, and appends a closing DialogOptions to every layout's chain.
 */
namespace MivaFen.Inspector {
	using System.Collections.Generic;
	using MivaFen;

	internal class ProjectInvoker {
		private AddinLayout errorHandling;
		private List<AddinLayout> newSymbol;
		private ProjectQueue activeMessage;
		private volatile bool lastPropStore;

		internal ProjectInvoker(AddinLayout errorHandling, int managerInitialized) {
			this.errorHandling = errorHandling;
			// The constructor argument times a fixed factor only sets the list's initial capacity;
			// the list itself starts empty.
			newSymbol = new List<AddinLayout>(managerInitialized * PaneManagerContextEditor.SaveLine(6072));
		}

		internal AddinLayout ReplaceComponent {
			get {
				return errorHandling;
			}
		}

		internal List<AddinLayout> AttachDrive {
			get {
				return newSymbol;
			}
		}
		internal ProjectQueue ToggleDatabase {
			get {
				return activeMessage;
			}
			set {
				activeMessage = value;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool EditConfig {
			get {
				return lastPropStore;
			}
		}
		internal void RemoveProcess() {
			lastPropStore = PaneManagerContextEditor.SaveLine(6052) != 0;
			DialogOptions infoContent = errorHandling.SaveLine;
			// Follows nextWrapper links to the tail, so the new DialogOptions lands after every
			// existing one; null list entries are skipped.
			while (infoContent.nextWrapper != null) {
				infoContent = infoContent.nextWrapper;
			}

			infoContent.nextWrapper = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(6056));
			for (int event2 = PaneManagerContextEditor.SaveLine(6060); event2 < newSymbol.Count; event2 += PaneManagerContextEditor.SaveLine(6068)) {
				if (newSymbol[event2] != null) {
					infoContent = newSymbol[event2].SaveLine;
					while (infoContent.nextWrapper != null) {
						infoContent = infoContent.nextWrapper;
					}

					infoContent.nextWrapper = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(6064));
				}
			}
		}
	}
}

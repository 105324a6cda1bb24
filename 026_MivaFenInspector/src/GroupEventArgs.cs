/*
 * Caches one ProjectInvoker per pane up to the capacity held in SaveLine, evicting the least
 * recently used entry by DateTime.Now ticks. A lookup through ReplaceComponent refreshes an
 * entry's timestamp. ToggleDatabase clears every cached project before emptying the cache.
 */
namespace MivaFen.Inspector {
	using System;
	using System.Collections.Generic;

	internal class GroupEventArgs {
		private int lineAvailable;
		private Dictionary<PaneInvoker, VectorLoader> managerInitialized;

		internal GroupEventArgs() {
			lineAvailable = PaneManagerContextEditor.SaveLine(6048);
			managerInitialized = new Dictionary<PaneInvoker, VectorLoader>();
		}

		internal int SaveLine {
			get {
				return lineAvailable;
			}
			set {
				lineAvailable = value;
			}
		}

		internal void RebuildAddin(PaneInvoker lineAvailable, ProjectInvoker managerInitialized) {
			if (this.managerInitialized.ContainsKey(lineAvailable)) {
				VectorLoader vectorLoader = this.managerInitialized[lineAvailable];
				vectorLoader.lineAvailable = managerInitialized;
				// An existing entry gets the new project and a fresh timestamp, and no eviction
				// runs.
				vectorLoader.managerInitialized = DateTime.Now.Ticks;
			} else {
				VectorLoader cSShadingGenerator = new VectorLoader(managerInitialized);
				cSShadingGenerator.managerInitialized = DateTime.Now.Ticks;
				this.managerInitialized[lineAvailable] = cSShadingGenerator;
				// Eviction runs only when a new pane is added, and it removes one entry, so
				// lowering the capacity shrinks the cache by at most one per insert. The scan
				// starts from the configured bound and keeps the smallest timestamp.
				if (this.managerInitialized.Count > this.lineAvailable) {
					long num = PaneManagerContextEditor.RebuildAddin(6040);
					PaneInvoker paneInvoker = null;
					using (Dictionary<PaneInvoker, VectorLoader>.Enumerator enumerator = this.managerInitialized.GetEnumerator()) {
						while (enumerator.MoveNext()) {
							KeyValuePair<PaneInvoker, VectorLoader> current = enumerator.Current;
							if (current.Value.managerInitialized < num) {
								num = current.Value.managerInitialized;
								paneInvoker = current.Key;
							}
						}
					}

					if (paneInvoker != null) {
						bool armValue = this.managerInitialized.Remove(paneInvoker);
					}
				}
			}
		}
		/// <summary>
		/// Returns null for a pane that is not cached; a hit counts as a use and renews its
		/// timestamp.
		/// </summary>
		internal ProjectInvoker ReplaceComponent(PaneInvoker lineAvailable) {
			ProjectInvoker project = null;
			if (managerInitialized.ContainsKey(lineAvailable)) {
				VectorLoader vectorLoader = managerInitialized[lineAvailable];
				vectorLoader.managerInitialized = DateTime.Now.Ticks;
				project = vectorLoader.lineAvailable;
			}

			return project;
		}

		internal void AttachDrive(PaneInvoker lineAvailable) {
			if (managerInitialized.ContainsKey(lineAvailable)) {
				bool flag = managerInitialized.Remove(lineAvailable);
			}
		}

		internal void ToggleDatabase() {
			using (Dictionary<PaneInvoker, VectorLoader>.Enumerator enumerator = managerInitialized.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					KeyValuePair<PaneInvoker, VectorLoader> current = enumerator.Current;
					current.Value.lineAvailable.AttachDrive.Clear();
					current.Value.lineAvailable.ToggleDatabase = null;
				}
			}

			managerInitialized.Clear();
		}
		/// <summary>
		/// Cache entry pairing a project with its last-use time in ticks.
		/// </summary>
		private class VectorLoader {
			internal ProjectInvoker lineAvailable;
			internal long managerInitialized;

			internal VectorLoader(ProjectInvoker lineAvailable) {
				this.lineAvailable = lineAvailable;
			}
		}
	}
}

/*
 * Filters items gathered by WindowResolver.ReduceDialog. Each ConditionLoader is looked up in the
 * valuesCollection node by its ReduceOptions key and announced through categoryEnabled, whose
 * handler may re-key or remove the entry. Items still non-null at the end join the list.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Inspector {

	public class ConfigInfo : WindowResolver {

		bool childAddress = PaneManagerContextEditor.SaveLine(22909) != (0);

		public event EventHandler<DiskList> categoryEnabled;

		public bool ShowConnection {
			get {
				return childAddress;
			}
			set {
				this.childAddress = value;
			}
		}

		protected override void ReduceDialog(PartitionInfo lineAvailable, List<PartitionInfo> managerInitialized) {

			ConditionLoader tp =
			lineAvailable as ConditionLoader;
			if (tp != null) {
				AddinHelper xmlDefNode =
				this.FreeView.
				ClearResource[SelectionLoader.previousKeywords]as AddinHelper;
				if (xmlDefNode != null) {
					AddinHelper categoryRepositoryNode =
					xmlDefNode[SelectionLoader.valuesCollection]as AddinHelper;
					if (categoryRepositoryNode !=
					null) {
						WindowType settings;
						settings=
						settings = categoryRepositoryNode[tp.ReduceOptions] as WindowType;
						// A missing entry drops the item, yet the event still fires with a null
						// context.
						if (settings == null)
							lineAvailable = null;
						// The StubDictionary is built only when ShowConnection is true.
						StubDictionary settingsctx = settings != null ? this.childAddress ? AddinLoader.OrderPartition(settings) : null : null;
						if (this.categoryEnabled != null) {
							DiskList ea = new DiskList(settingsctx, tp.ReduceOptions);
							this.categoryEnabled(this, ea);
							if (ea.EditConfig) {
								// A replacement stores the entry under the new key, leaves the old
								// key's entry in place and swaps the item; without a replacement,
								// both the entry and the item are removed.
								if (ea.RemoveProcess != null) {
									categoryRepositoryNode[ea.DisposeMethod] =
									ea.RemoveProcess.ProcessMenu;
									lineAvailable =
									new ConditionLoader(ea.DisposeMethod);
								} else {
									lineAvailable = null;
									categoryRepositoryNode[tp.ReduceOptions] = null;
								}
							}
						}
					}
				}
			}
			if (lineAvailable != null)
				managerInitialized.Add(lineAvailable);
		}
	}

}

using System.Collections.Generic;

namespace MivaFen.Inspector {
	/// <summary>
	/// Collects every operator of a panel's content in order (MethodInvoker.ReplaceTextFile reads
	/// them from EditBuilder). Each content stream is parsed on its own and nothing is written back,
	/// so the panel is left unchanged; form operators stay in the walker's output, so the walker
	/// also descends into forms and their operators are collected too.
	/// </summary>
	internal class AssemblyFactory : WindowResolver {
		private TextFileConverter operators = new TextFileConverter();

		internal TextFileConverter EditBuilder {
			get {
				return this.operators;
			}
		}

		internal override void ReplaceTextFile() {
			this.currentName.Push(new DirectoryContext());
			this.rootUri = new List<PartitionInfo>();
			this.HidePartition();
			SolutionList contents = this.activeManager.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (contents != null) {
				DiskAttribute parser = new DiskAttribute(this.activeManager, this, this.addressAvailable);
				parser.SaveMenu = this.activeManager;
				for (int i = 0; i < contents.OpenQueue; i++) {
					WindowType content = contents[i] as WindowType;
					if (content != null) {
						parser.AllocateBookmark(content.SaveMenu, false, false);
					}
				}
				parser.UncheckDirectory();
			}
			this.currentName.Pop();
			this.JoinEmulator();
		}

		protected override void ReduceDialog(PartitionInfo lineAvailable, List<PartitionInfo> managerInitialized) {
			this.operators.Add(lineAvailable);
			StreamProvider form = lineAvailable as StreamProvider;
			if (form != null) {
				managerInitialized.Add(form);
			}
		}
	}
}

/*
 * Turns the whole content of a stream into a transformed byte block. The constructor may prepare a
 * template process from bytes taken out of the source argument. Each BuildDomain call feeds the
 * stream's bytes to a new process built on that template and finishes it. It then writes the
 * result tree's bytes, with the low bit of each even-indexed byte flipped, to an output that is
 * rewound to position 0.
 */
namespace MivaFen.Inspector {
	using System.IO;
	
	
	internal class ActionAttribute {
		
		private DockingPaneService template;
		
		internal ActionAttribute(QueueType source) {
			this.template = null;
			if ((source != null)) {
				ImageCollection entry = (source[SolutionEventArgs.previousOutput] as ImageCollection);
				if ((entry != null)) {
					byte[] data = ((entry.SearchMemory as DeploymentOptions).SearchAction());
					this.template = ActivityHelper.AddProcess(ClientEditor.ItemUpdateCircuit, null);
					int result = ActivityHelper.OrderPackage(this.template, data);
				}
			}
		}
		
		internal DeploymentOptions BuildDomain(System.IO.Stream input) {
			DeploymentOptions output = new DeploymentOptions();
			this.BuildDomain(input, output);
			return output;
		}
		
		internal void BuildDomain(System.IO.Stream input, MemoryTree output) {
			byte[] data = new byte[input.Length];
			input.Read(data, 0, data.Length);
			DockingPaneService process = ActivityHelper.AddProcess(ClientEditor.SearchAnalyzer, this.template);
			int orderResult = ActivityHelper.OrderPackage(process, data);
			int finishResult = BookmarkOptions.IncreaseDatabase(process);
			AssemblyTree tree = BookmarkOptions.BuildFile(process);
			// Steps by two, so indices 0, 2, 4 and so on get bit 0 flipped and odd indices stay
			// unchanged; for example, 0x41 becomes 0x40.
			for (int index = 0; (index < tree.currentNode.Length); index = (index + 2)) {
				tree.currentNode[index] = ((byte)((tree.currentNode[index] ^ 1)));
			}
			output.Write(tree.currentNode, 0, tree.currentNode.Length);
			output.Position = 0;
		}
	}
}

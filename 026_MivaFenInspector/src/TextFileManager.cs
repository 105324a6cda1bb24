/*
 * Supplies a ReferenceCollection with fixed layout data and a per-index MemoryTree table filled
 * from a configuration dictionary. LoadConfig must run before AddMemory can return anything other
 * than null.
 */
using System.Collections.Generic;
namespace MivaFen.Inspector
{
	internal class TextFileManager : ReferenceCollection
	{
#region Fields (4)

		private Dictionary<int, MemoryTree> memoryTrees;
		private ProjectLayout layout;
		private double[] numbers;
		
		private DockingPaneAttribute[] panes;
#endregion

		internal TextFileManager()
		{
			// Sets the inherited outputLength, a numbers array with two preset slots, and the
			// panes array that QuoteLine returns.
			outputLength = (DeploymentScope)PaneScopeAspectDesigner.HideSolution(1073386);
			layout = new ProjectLayout();
			numbers = new double[PaneScopeAspectDesigner.HideSolution(1073390)];
			numbers[PaneScopeAspectDesigner.HideSolution(1073394)] = PaneScopeAspectDesigner.ReduceAspect(1073398);
			numbers[PaneScopeAspectDesigner.HideSolution(1073406)] = PaneScopeAspectDesigner.ReduceAspect(1073410);
			
			memoryTrees = new Dictionary<int, MemoryTree>();
			panes = new DockingPaneAttribute[PaneScopeAspectDesigner.HideSolution(1073418)];
		}

#region Properties (3)

		internal ProjectLayout FreeActivator
		{
			get {
				return layout;
			}

			set {
				layout = value;
			}
		}
		
		internal double[] CheckAddin {
			get {
				return numbers;
			}
			set {
				numbers = value;
			}
		}
		
		internal override DockingPaneAttribute[] QuoteLine {
			
			get {
				return panes;
			}
		}
		
#endregion

		internal MemoryTree AddMemory(int index)
		{
			MemoryTree mt = null;

			// An absent index gives null rather than throwing KeyNotFoundException.
			if (memoryTrees.ContainsKey(index))
			{
				mt = memoryTrees[index];
			}

			return mt;
		}
		
		internal override int JoinRegistry(int value)
		{
			// Maps one specific value to another; every other value passes through unchanged.
			if (value == PaneScopeAspectDesigner.HideSolution(1073366))
			{
				value = PaneScopeAspectDesigner.HideSolution(1073370);
			}

			return value;
		}
		
		protected override DeploymentContext FormatMenu(int index, double size, AssistantSettings settings)
		{
			return null;
		}
		
		internal override int ReduceDockingPane(string name)
		{
			int bl = PaneScopeAspectDesigner.HideSolution(1073374);

			return bl;
		}
		
		internal void LoadConfig(QueueType dictionary)
		{
			for (int y = PaneScopeAspectDesigner.HideSolution(1073378); y < childId.Length; y += PaneScopeAspectDesigner.HideSolution(1073382))
			{
				// Looks up each non-null inherited childId name behind the shared prefix. Only
				// ImageCollection entries are used, and their SearchMemory replaces any tree
				// stored for that index. Indices not found keep whatever an earlier call stored.
				if (childId[y] != null)
				{
					ImageCollection mgc = dictionary[ImageOptionsAspectDesigner.BuildDomain(1671) + childId[y]] as ImageCollection;
					if (mgc != null)
					{
						memoryTrees[y] = mgc.SearchMemory;
					}
				}
			}
		}
	}
}

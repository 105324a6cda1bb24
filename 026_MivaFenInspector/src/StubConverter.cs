/*
 * Typed accessors over the inherited DeployRegistry, which is tagged under messageEnabled with
 * reasonSet. Two enums are stored as prefixed names and parsed back with defaults. ReduceAspect
 * turns a QueueOptions list, whose UpdatePage yields doubles, into a DialogDictionary.
 */
namespace MivaFen.Inspector
{
	public class StubConverter: ActivatorContext
	{
		public StubConverter()
		{
			DeployRegistry[SolutionEventArgs.messageEnabled] = SolutionEventArgs.reasonSet;
		}

		public ProjectType OrderPackage {
			get {
				return ClientStack.DetachControl<ProjectType>(DeployRegistry.PrintResource(
					SolutionEventArgs.childContainer,
					""), 
					(ProjectType)PaneScopeAspectDesigner.HideSolution(1074442));
			}
			
			set {
				DeployRegistry[SolutionEventArgs.childContainer] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + value.ToString());
			}
		}
		
		public ToolboxSet Publish {
			get {
				return ClientStack.DetachControl<ToolboxSet>(DeployRegistry.PrintResource(
					SolutionEventArgs.pathID,
					""), 
					(ToolboxSet)PaneScopeAspectDesigner.HideSolution(1074446));
			}
			
			set {
				DeployRegistry[SolutionEventArgs.pathID] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + value.ToString());
			}
		}

		public DialogDictionary ReduceAspect {
			get {
				DialogDictionary addr = null;

				QueueOptions temp = DeployRegistry[SolutionEventArgs.address] as QueueOptions;
				// Builds a DialogDictionary from the list's numbers only when the null and
				// element-count check passes; otherwise it returns null.
				if ((temp == null ? PaneScopeAspectDesigner.HideSolution(1074454) : (temp.AttachAspect == PaneScopeAspectDesigner.HideSolution(1074450) ? 1 : 0)) != 0)
				{
					double[] rDims=temp.UpdatePage();
					addr = new DialogDictionary(temp.UpdatePage());
				}

				return addr;
			}

			set {
				// Stores the value's BuildDomain, or null to clear the entry.
				DeployRegistry[SolutionEventArgs.address] = value != null ? value.BuildDomain : null; 
			}
		}
	}
}

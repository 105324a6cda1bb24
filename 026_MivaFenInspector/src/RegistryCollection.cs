/*
 * Adds typed accessors over the inherited DeployRegistry dictionary, which is tagged under
 * messageEnabled on construction. It also creates a ResourceContext, exposed by JoinFile, whose
 * BuildDomain value is stored under managerLength.
 */
namespace MivaFen.Inspector
{
	public class RegistryCollection: ActivatorContext
	{
#region Fields (1)

		private ResourceContext resources;
#endregion

		public RegistryCollection()
		{
			DeployRegistry[SolutionEventArgs.messageEnabled] = SolutionEventArgs.captionCollection;
			
			resources = new ResourceContext();
			DeployRegistry[SolutionEventArgs.managerLength] = resources.BuildDomain;
		}

		#region Properties (5)

		public int ListConfig {
			get {
				return DeployRegistry.DeleteXmlFile(SolutionEventArgs.nameSet, PaneScopeAspectDesigner.HideSolution(1075130));
			}
			
			set {
				// Values at or below the threshold store null in the entry instead of a
				// ConnectionLayout.
				DeployRegistry[SolutionEventArgs.nameSet] = value <= PaneScopeAspectDesigner.HideSolution(1075134) ? null : new ConnectionLayout(value);
			}
		}
		
		public int UpdateIcon {
			get {
				return DeployRegistry.DeleteXmlFile(SolutionEventArgs.outputLength, PaneScopeAspectDesigner.HideSolution(1075138));
			}
			
			set {
				DeployRegistry[SolutionEventArgs.outputLength] = value <= PaneScopeAspectDesigner.HideSolution(1075142) ? null : new ConnectionLayout(value);
			}
		}
		
		public ResourceContext JoinFile {
			get {
				return resources;
			}
		}
		
		public ConnectionTree SaveActivator {
			get {
				return ClientStack.DetachControl<ConnectionTree>(DeployRegistry.PrintResource(
					SolutionEventArgs.lastColor,
					""), 
					(ConnectionTree)PaneScopeAspectDesigner.HideSolution(1075146));
			}
			
			set {
				// The enum is stored as its name behind the shared prefix, and DetachControl
				// parses it back with a fallback default.
				DeployRegistry[SolutionEventArgs.lastColor] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + value.ToString());
			}
		}
		
		public string HideTreeNode {
			
			get {
				return DeployRegistry.PrintResource(SolutionEventArgs.valuesPosition, "");
			}
			
			set {
				DeployRegistry[SolutionEventArgs.valuesPosition] = value != null ? new ControlConverter(value) : null;
			}
		}
#endregion
	}
}

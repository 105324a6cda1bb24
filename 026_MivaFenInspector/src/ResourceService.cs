/*
 * Groups a ResourceSite, a DockingPaneStack and a FormFactory, which callers read and replace
 * through plain properties with no checks.
 */
namespace MivaFen.Inspector
{
	public class ResourceService
	{
		private ResourceSite lineAvailable;
		private DockingPaneStack managerInitialized;
		private FormFactory activeMessage;

		/// <summary>
		/// This form leaves the first two parts null and builds the FormFactory over a
		/// PackageSerializer made from three bytes read from PaneManagerContextEditor.
		/// </summary>
		public ResourceService()
		{
			lineAvailable = null;
			managerInitialized = null;
			activeMessage = new FormFactory(new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1399050), (byte)PaneManagerContextEditor.SaveLine(1399054), (byte)PaneManagerContextEditor.SaveLine(1399058)));
		}

		public ResourceService(ResourceSite lineAvailable, DockingPaneStack managerInitialized, FormFactory activeMessage)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.activeMessage = activeMessage;
		}

		public ResourceSite RebuildAddin
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}

		public DockingPaneStack ReplaceComponent
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}

		public FormFactory AttachDrive
		{
			get { return activeMessage; }
			set { activeMessage = value; }
		}
	}
}

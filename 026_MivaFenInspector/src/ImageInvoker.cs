/*
 * Stores a DiskType and a PaneCollection built once from a DatabaseAttribute's AttachNetwork,
 * exposing both through getter-only properties.
 */
namespace MivaFen.Inspector
{
	public class ImageInvoker
	{
		private DiskType lineAvailable;
		private PaneCollection managerInitialized;

		internal ImageInvoker(DiskType lineAvailable, DatabaseAttribute managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			// Only AttachNetwork is read from the attribute; the collection is created once here,
			// so RebuildAddin returns the same instance on every read.
			this.managerInitialized = new PaneCollection(null, managerInitialized.AttachNetwork, null);
		}

		internal DiskType SaveLine
		{
			get { return lineAvailable; }
		}

		public PaneCollection RebuildAddin
		{
			get { return managerInitialized; }
		}
	}
}

/*
 * The same pattern with firstWindow 1 and pathHeader true; index lookups wrap the manager's
 * Network entry in a PaneProvider.
 */
namespace MivaFen.Wpf
{
	internal class MemoryLayout : ActivityStack
	{
		private readonly PaneManager manager;
		internal MemoryLayout(PaneManager manager)
		{
			firstWindow = 1;
			this.manager = manager;
			pathHeader = true;
		}
		internal override MenuItem ProcessSelection(int index)
		{
			return new PaneProvider((Network) manager.ResolveAssistant.QuoteNode[index]);
		}
	}
}

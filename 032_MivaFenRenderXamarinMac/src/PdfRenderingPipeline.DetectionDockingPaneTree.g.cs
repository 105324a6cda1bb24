namespace MivaFen.Render.Xamarin.Mac
{
	internal class DockingPaneTree
	{
		public DockingPaneTree()
		{
		}
		internal virtual int SearchAspect(ref double x, ref double y)
		{
			return 0;
		}
		internal virtual void ReplacePage(int iinset)
		{
		}
	}
}

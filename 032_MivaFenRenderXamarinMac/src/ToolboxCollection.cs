/*
 * Base for point sources read in sequence; here DisposePage returns 0 and RebuildForm does
 * nothing, so subclasses supply both.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolboxCollection
	{
		public ToolboxCollection()
		{
			
		}

		internal virtual int DisposePage(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void RebuildForm(int index)
		{
			//nothing to do
		}
	}
}

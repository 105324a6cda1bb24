/*
 * Base with virtual hooks whose defaults return 0 or do nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class OptionsSite
	{
		public OptionsSite() { }
        
		internal virtual int PublishBitmap(ref double x, ref double y) { return 0; }
		
		internal virtual void CleanTemplate(int k) { }
	}
}

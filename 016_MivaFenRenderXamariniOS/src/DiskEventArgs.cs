/*
 * Holds version strings as compile-time constants, and only activeLock uses the four-part form.
 */
namespace MivaFen.Render.Xamarin.iOS   
{
	internal class DiskEventArgs
	{
		const string shortVersion = "15.3.0";
		internal const string activeLock = "15.3.0.0";
		internal const string lastNames = "15.3.0";
		public DiskEventArgs()
		{	
		}				
	} //DiskEventArgs

} //namespace MivaFen.Render.Xamarin.iOS

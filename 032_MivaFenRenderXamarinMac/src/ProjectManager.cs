/*
 * Holds two long values and a long array as settable properties.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProjectManager
	{
		public ProjectManager()
		{
		}

		internal long DisposeAssistant { get; set; }

		internal long ToggleServer { get; set; }

		internal long[] QuoteDisk { get; set; }
	}
}

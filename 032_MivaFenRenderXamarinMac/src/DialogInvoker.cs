/*
 * Holds build version constants, the same number in three-part and four-part form.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DialogInvoker
	{
		private const string shortVersion =
			"15.4.1";

		internal const string queryHeader =
			"15.4.1.0";

		internal const string currentCategory =
		  "15.4.1";

		public DialogInvoker()
		{
			
		}
	}
}

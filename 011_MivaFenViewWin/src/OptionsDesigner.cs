/*
 * Holds version strings as constants; only lastId and lastFilter are visible outside the class.
 */
namespace MivaFen.View.Win
{
	#region - class OptionsDesigner -

	internal class OptionsDesigner
	{
		public OptionsDesigner()
		{
		}

		#region Constants

		const string productVersion = "14.0.0";
		internal const string lastId = "14.0.0.0";
		internal const string lastFilter = "14.0.0";
		#endregion
	}

	#endregion
}

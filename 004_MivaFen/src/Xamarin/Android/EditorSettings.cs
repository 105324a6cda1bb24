/*
 * Holds dotted-decimal object identifier strings as constants for other code in the assembly to
 * compare against or emit; the class carries no state or logic of its own.
 */
namespace MivaFen.Xamarin.Android
{
	internal class EditorSettings
	{
		
		/// <summary>
		/// Several entries differ only in their last component (this one and the next two end in
		/// .1, .2 and .3), so match the whole string, not a prefix.
		/// </summary>
		internal const string currentWindow = "1.2.840.113549.1.7.1";

		
		internal const string managerLength = "1.2.840.113549.1.7.2";

		
		internal const string currentMessage = "1.2.840.113549.1.7.3";

		
		internal const string caption = "1.3.14.3.2.26";

		
		internal const string colorSet = "2.16.840.1.101.3.4.2.1";

		
		internal const string generatorCount = "2.16.840.1.101.3.4.2.2";

		
		internal const string keywords = "2.16.840.1.101.3.4.2.3";

		
		internal const string idCollection = "1.3.36.3.2.1";

		
		internal const string versionCount = "2.16.840.1.101.3.4.1.2";

		
		internal const string rootSyncObject = "1.2.840.113549.1.9.3";

		
		internal const string activeValues = "1.2.840.113549.1.9.4";

		
		internal const string categoryCollection = "1.2.840.113549.1.9.16.2.47";

		
		internal const string urlInstance = "1.2.840.113549.1.9.16.2.14";

		
		internal const string generatorMap = "1.2.840.113549.1.9.16.2.15";

		
		internal const string lastSyncObject = "1.3.6.1.5.5.7.1.1";

		
		internal const string valuesCollection = "2.5.29.31";

		
		internal const string logToken = "1.2.840.113583.1.1.8";

		
		internal const string optionsAvailable = "2.5.29.35";

		
		internal const string timerAvailable = "2.5.29.14";

		
		/// <summary>
		/// Because the fields are const, their values are compiled into the code that uses them, so
		/// no instance is needed to read them.
		/// </summary>
		public EditorSettings()
		{
		}
	}
}

/*
 * Holds two strings, a string array and a ProcessProvider, each readable and writable through
 * properties.
 */
using MivaFen;

namespace MivaFen.Xamarin.Mac
{
	internal class WindowSettings
	{
		string activeContainer; 
		string versionToken; 
		string[] activeWrapper;
		ProcessProvider keywordsLength;


		internal WindowSettings(string saveEvent, string closeEvent, string[] items)
		{
			activeContainer = saveEvent;
			versionToken = closeEvent;
			// The array is stored as given, not copied, so later changes by the caller show here.
			// IncreasePartition stays null until it is set.
			activeWrapper = items;
		}

		internal string RemoveLine
		{
			get { return activeContainer; }
			set { activeContainer = value; }
		}

		internal string UnregisterLine
		{
			get { return versionToken; }
			set { versionToken = value; }
		}

		internal string[] BatchBuildOutline
		{
			get { return activeWrapper; }
			set { activeWrapper = value; }
		}

		internal ProcessProvider IncreasePartition
		{
			get { return keywordsLength; }
			set { keywordsLength = value; }
		}
	}
}

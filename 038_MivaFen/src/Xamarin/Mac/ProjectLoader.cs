/*
 * Holds four integers that can be read and written through properties. The copy constructor and
 * UnregisterOptions copy all four values from another instance.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ProjectLoader
	{
		int activeContainer;
		int versionToken;
		int activeWrapper;
		int keywordsLength;

		internal ProjectLoader()
		{
		}

		internal ProjectLoader(ProjectLoader source)
		{
			activeContainer = source.activeContainer;
			versionToken = source.versionToken;
			activeWrapper = source.activeWrapper;
			keywordsLength = source.keywordsLength;
		}

		internal int RemoveLine
		{
			get { return activeContainer; }
			set { activeContainer = value; }
		}

		internal int UnregisterLine
		{
			get { return versionToken; }
			set { versionToken = value; }
		}

		internal int BatchBuildOutline
		{
			get { return activeWrapper; }
			set { activeWrapper = value; }
		}

		internal int IncreasePartition
		{
			get { return keywordsLength; }
			set { keywordsLength = value; }
		}

		/// <summary>
		/// Overwrites all four values from source in place, so the two objects stay separate
		/// afterwards. A null source throws NullReferenceException.
		/// </summary>
		internal void UnregisterOptions(ProjectLoader source)
		{
			activeContainer = source.activeContainer;
			versionToken = source.versionToken;
			activeWrapper = source.activeWrapper;
			keywordsLength = source.keywordsLength;
		}
	}
}

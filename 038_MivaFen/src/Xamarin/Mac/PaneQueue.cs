/*
 * Reads two values from a stream, stores them as doubles and exposes them through settable
 * properties.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneQueue : Graphics.Fonts.Otf.OtfTable
	{
		double firstLock;
		double namesAvailable;

		internal PaneQueue()
		{
		}

		internal double AddProject
		{
			get { return firstLock; }
			set { firstLock = value; }
		}

		internal double DisableSymbol
		{
			get { return namesAvailable; }
			set { namesAvailable = value; }
		}

		internal static PaneQueue FreeComponent(Stream activeContainer, int versionToken)
		{
			PaneQueue activeWrapper = new PaneQueue();
			if (versionToken > 0)
			{
				// The range check happens only for a positive versionToken. Both reads follow
				// regardless and share the isValid flag.
				activeWrapper.IsValid = activeContainer.Position + versionToken <= activeContainer.Length;
			}

			activeWrapper.firstLock = RegisterDatabase(activeContainer, ref activeWrapper.isValid);
			activeWrapper.namesAvailable = RegisterDatabase(activeContainer, ref activeWrapper.isValid);

			return activeWrapper;
		}
	}
}

/*
 * Enumeration of sixteen sequential values from 0 to 15, with no gaps.
 */
namespace MivaFen.Win
{
	internal enum DeploymentConverter
	{
		/// <summary>
		/// Zero, so an unassigned field of this type holds lastFont.
		/// </summary>
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4,
		wrapperMap = 5,
		rootUrl = 6,
		urlHandle = 7,
		previousNode = 8,
		handlerInstance = 9,
		nameHandle = 10,
		pathSet = 11,
		lockEnabled = 12,
		versionEnabled = 13,
		userDataCollection = 14,
		lastManager = 15
	}
}

/*
 * Defines an int-backed enumeration of twenty-four members numbered upward from zero.
 */
namespace SeldaZo
{
internal enum ConfigScope :
int
{
	urlPosition,
	filterEnabled,
	rootReason,
	versionID,
	keywordsInstance,
	captionEnabled,
	filterLength,
	windowList,
	messageLength,
	rootUri,
	currentMessage,
	logHeader,
	childUserData,
	rootUserData,
	lastVariable,
	outputID,
	syncObjectHeader,
	dataDisposed,
	session,
	parentMessage,
	currentLine,
	windowLength,
	windowSet,
	/// <summary>
	/// Last member, so its value is 23.
	/// </summary>
	uriList
}
}

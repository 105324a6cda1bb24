/*
 * Internal int-backed enum of six members, numbered zero through five.
 */
namespace MivaFen.Uwp
{
	internal enum TreeNodeLoader : int
	{
		logCollection,
		childUrl,
		keywordsEnabled,
		addressList,
		nameInstance,
		timerHandle
	} // TreeNodeLoader
}

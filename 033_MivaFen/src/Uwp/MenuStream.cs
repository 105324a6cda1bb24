/*
 * Internal int-backed enum with two members, numbered zero and one.
 */
namespace MivaFen.Uwp
{
	internal enum MenuStream : int
	{
		logCollection,
		childUrl
	} // MenuStream
}

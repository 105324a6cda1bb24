/*
 * Assigns explicit values zero to six, then sixteen through twenty-one, leaving seven to fifteen
 * unassigned.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum StreamStream : int
	{
		activeOptions				= 0,
		parentFilter				= 1,
		messageCount				= 2,
		cancelID					= 3,
		versionPosition				= 4,
		pathSet						= 5,
		namesInstance				= 6,
		pathInitialized				= 16,
		lastFilter					= 17,
		activePropStore				= 18,
		userDataHeader				= 19,
		urlEnabled					= 20,
		queryToken					= 21
	}
}

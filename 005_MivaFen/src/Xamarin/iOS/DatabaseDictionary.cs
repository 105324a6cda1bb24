/*
 * Maps names to fixed codes, and declaration order does not follow numeric order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DatabaseDictionary
	{
		nodeInitialized = 9,
		nextData = 12,
		childId = 4096,
		sessionLength = 256,
		containerSet = 257,
		syncObjectSet = 258,
		userDataHeader = 4097
	}
}

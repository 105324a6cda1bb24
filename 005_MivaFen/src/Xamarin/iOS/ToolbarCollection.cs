/*
 * Names the kind codes 1 through 8 that CommandStack switches on, where 7 is the wrapping kind and
 * 8 is not read.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ToolbarCollection
	{
		internal const ushort sessionCount = 1;

		internal const ushort activePath = 2;

		internal const ushort filterInitialized = 3;

		internal const ushort parentQuery = 4;

		internal const ushort optionsCollection = 5;

		internal const ushort parentFilter = 6;

		internal const ushort logToken = 7;

		internal const ushort urlSet = 8;
	}
}

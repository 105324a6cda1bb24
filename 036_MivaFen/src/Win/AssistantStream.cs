/*
 * Holds fixed integers and two string arrays that other classes read; it has no instance state.
 * Both arrays are filled once, when the type is first initialized, and each entry is whatever
 * BitmapSet.OpenNode returns for its integer argument.
 */
namespace MivaFen.Win
{
	internal class AssistantStream
	{
		internal const int nextWrapper = -1;
		/// <summary>
		/// Evaluates to 63; wrapperDisposed is 61 and currentAddress is 125.
		/// </summary>
		internal const int lockList = (1 << 6) - 1;
		internal const int optionsHandle = -1;
		internal const int wrapperDisposed = 64 - 3;
		internal const int currentAddress = (1 << 7) - 3;
		/// <summary>
		/// Evaluates to 8205, one more than filterHeader at 8204.
		/// </summary>
		internal const int keywordsCache = (1 << 13) + 13;
		internal const int filterHeader = (1 << 13) + 12;

		public AssistantStream()
		{
		}

		/// <summary>
		/// Has 25 entries whose arguments rise by 9 from 82345 to 82561. filterToken also has 25,
		/// and its first two entries use the same arguments as these.
		/// </summary>
		internal static string[] previousGenerator = new string[] { BitmapSet.OpenNode(82345), BitmapSet.OpenNode(82354), BitmapSet.OpenNode(82363), BitmapSet.OpenNode(82372), BitmapSet.OpenNode(82381), BitmapSet.OpenNode(82390), BitmapSet.OpenNode(82399), BitmapSet.OpenNode(82408), BitmapSet.OpenNode(82417), BitmapSet.OpenNode(82426), BitmapSet.OpenNode(82435), BitmapSet.OpenNode(82444), BitmapSet.OpenNode(82453), BitmapSet.OpenNode(82462), BitmapSet.OpenNode(82471), BitmapSet.OpenNode(82480), BitmapSet.OpenNode(82489), BitmapSet.OpenNode(82498), BitmapSet.OpenNode(82507), BitmapSet.OpenNode(82516), BitmapSet.OpenNode(82525), BitmapSet.OpenNode(82534), BitmapSet.OpenNode(82543), BitmapSet.OpenNode(82552), BitmapSet.OpenNode(82561) };
		internal static string[] filterToken = new string[] { BitmapSet.OpenNode(82345), BitmapSet.OpenNode(82354), BitmapSet.OpenNode(31365), BitmapSet.OpenNode(82570), BitmapSet.OpenNode(82575), BitmapSet.OpenNode(82578), BitmapSet.OpenNode(82583), BitmapSet.OpenNode(82588), BitmapSet.OpenNode(82593), BitmapSet.OpenNode(82598), BitmapSet.OpenNode(12418), BitmapSet.OpenNode(82603), BitmapSet.OpenNode(82606), BitmapSet.OpenNode(82611), BitmapSet.OpenNode(82616), BitmapSet.OpenNode(82623), BitmapSet.OpenNode(82628), BitmapSet.OpenNode(82635), BitmapSet.OpenNode(82642), BitmapSet.OpenNode(82649), BitmapSet.OpenNode(82656), BitmapSet.OpenNode(82663), BitmapSet.OpenNode(82670), BitmapSet.OpenNode(82677), BitmapSet.OpenNode(82684) };
	}
}

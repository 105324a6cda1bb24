/*
 * Encodes and tests vertex command words: the low four bits (mask 15) hold a code, bits 16, 32 and
 * 64 are separate flags, and bit 128 is cleared at the start of every method. The predicates test
 * a code's value or range, or test flag bits. The Int32 helpers strip, keep or replace flags, so a
 * code can carry flags and still be classified.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class BitmapQueue
	{
		internal const Int32 currentWindow = 0;
		internal const Int32 managerLength = 1;
		internal const Int32 currentMessage = 2;
		internal const Int32 caption = 3;
		internal const Int32 colorSet = 4;
		internal const Int32 generatorCount = 15;
		internal const Int32 keywords = 15;
		internal const Int32 idCollection = 0;
		internal const Int32 versionCount = 16;
		internal const Int32 rootSyncObject = 32;
		internal const Int32 activeValues = 64;
		internal const Int32 categoryCollection = 128;
		/// <summary>
		/// Union of the four flag bits 16, 32, 64 and 128, which is 240.
		/// </summary>
		internal const Int32 urlInstance = versionCount | rootSyncObject | activeValues | categoryCollection;

		/// <summary>
		/// True for codes 1 to 14 only; any of flags 16, 32 or 64 lifts the value to 16 or more, so
		/// 1|64 = 65 is rejected.
		/// </summary>
		internal static Boolean ToggleStore(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow >= managerLength && currentWindow < keywords;
		}

		/// <summary>
		/// Same range test starting at 2, so code 1 fails.
		/// </summary>
		internal static Boolean TestDisk(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow >= currentMessage && currentWindow < keywords;
		}

		/// <summary>
		/// Exact match on 0; like every exact test here, a set flag among 16, 32 and 64 makes it
		/// false, e.g. 2|16 = 18 fails the test for 2.
		/// </summary>
		internal static Boolean NavigateTextFile(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == idCollection;
		}

		internal static Boolean JoinFile(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == managerLength;
		}

		internal static Boolean ProcessXmlFile(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == currentMessage;
		}

		internal static Boolean ToggleDisk(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == caption || currentWindow == colorSet;
		}

		internal static Boolean SelectNode(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == caption;
		}

		internal static Boolean SelectForm(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow == colorSet;
		}

		/// <summary>
		/// True when all four low bits are set, whatever the flags, so 79 (64|15) passes.
		/// </summary>
		internal static Boolean NavigateClient(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & keywords) == keywords;
		}

		/// <summary>
		/// Ignores flags 16 and 32 but needs flag 64 with code 15: 79 and 111 pass, 15 does not.
		/// </summary>
		internal static Boolean SaveSelection(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & ~(versionCount | rootSyncObject)) == (activeValues | keywords);
		}

		/// <summary>
		/// True for code 0, for code 1 with no flags, or for any value whose low nibble is 15.
		/// </summary>
		internal static Boolean OpenContext(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return NavigateTextFile(currentWindow) || JoinFile(currentWindow) || NavigateClient(currentWindow);
		}

		internal static Boolean ListPartition(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & rootSyncObject) != 0;
		}

		internal static Boolean OrderQueue(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & versionCount) != 0;
		}

		internal static Boolean SearchFile(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & (versionCount | rootSyncObject)) != 0;
		}

		internal static Boolean ChangeDomain(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return (currentWindow & activeValues) != 0;
		}

		internal static Int32 DeleteMenu(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow & activeValues;
		}

		/// <summary>
		/// Clears flags 16 and 32 but keeps the code and flag 64: 1|16|64 = 81 becomes 65.
		/// </summary>
		internal static Int32 LoadPackage(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow & ~(versionCount | rootSyncObject);
		}

		internal static Int32 CleanPage(Int32 currentWindow)
		{
			currentWindow &= ~categoryCollection;
			return currentWindow & (versionCount | rootSyncObject);
		}

		/// <summary>
		/// Swaps flags 16 and 32 for the bits in the second argument: (2|16, 32) gives 34.
		/// </summary>
		internal static Int32 BatchBuildDockingPane(Int32 currentWindow, Int32 managerLength)
		{
			currentWindow &= ~categoryCollection;
			return LoadPackage(currentWindow) | managerLength;
		}
	}
}

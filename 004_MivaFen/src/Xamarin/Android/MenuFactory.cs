/*
 * Holds a fixed set of integer values, all assigned once in the static constructor and read-only
 * afterward, with one value derived from three others.
 */
using System.Resources;

namespace MivaFen.Xamarin.Android {
	internal struct MenuFactory {
		internal static readonly int versionCache;
		internal static readonly int currentHandler;
		internal static readonly int activeTimer;
		internal static readonly int optionsCount;
		internal static readonly int sessionSet;
		internal static readonly int nodeCache;
		internal static readonly int lastWrapper;
		internal static readonly int lineDisposed;
		internal static readonly int containerPosition;
		internal static readonly int messageHandle;
		internal static readonly int rootCancel;
		internal static readonly int rootReason;
		internal static readonly int currentCategory;
		internal static readonly int previousTimer;
		static MenuFactory()
		{
			currentHandler = 4096;
			activeTimer = 1024;
			optionsCount = 4;
			sessionSet = 2;
			nodeCache = 4;
			lastWrapper = 3;
			lineDisposed = 1;
			containerPosition = 16;
			messageHandle = 2;
			rootCancel = 32;
			rootReason = 4;
			currentCategory = 8;
			previousTimer = 4;
			// Must stay after the three assignments it reads, since earlier it would see their
			// default zeros; here it gives 3 * 4 - 2 = 10.
			versionCache = lastWrapper * nodeCache - sessionSet;
		}
	}
}

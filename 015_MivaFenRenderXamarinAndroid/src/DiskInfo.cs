/*
 * Holds a group of settable values and answers range lookups over integer tables. Each table is a
 * flat int array of fixed-width records, where the first two entries of a record are an inclusive
 * low and high bound. SearchClient binary-searches such a table and copies either the matching
 * record or a default record into a caller's double buffer. ExitOptions and ChangeGroup run that
 * search on two table/default pairs, which the constructor sets to 3 and 5 entries wide.
 * UncheckComponent maps an id through the attached objects and an optional ushort table.
 */
using System;

namespace MivaFen.Render.Xamarin.Android {
	internal class DiskInfo {
		int handlerID;
		double wrapperHandle;
		double previousReason;
		double fontHeader;
		double pathCount;
		double idPosition;
		double activeOptions;
		TreeNodeList sessionDisposed;
		bool keywordsSet;
		bool dataList;
		BookmarkEditor filterToken;
		BookmarkEditor childReason;
		BookmarkEditor versionSet;
		ushort[] handlerAvailable;
		ushort[] activeReason;
		int[] messageID;
		int[] dataCount;
		int[] previousSession;
		int[] sessionList;
		internal DiskInfo ()
		{
			// Default record for the dataCount table. Its length sets that table's record width.
			messageID = new int[] {
			    0,
			    65535,
			    1000,
			};
			// Default record for the sessionList table, with a record width of 5. Until dataCount
			// and sessionList are assigned they are null, so every lookup returns these defaults.
			previousSession = new int[] {
			    0,
			    65535,
			    -1000,
			    500,
			    880,
			};
			activeReason = new ushort[0];
			dataList = true;
		}
		internal int InsertStub {
			get {
				return handlerID;
			}
			set {
				handlerID = value;
			}
		}
		internal double FreeDomain {
			get {
				return wrapperHandle;
			}
			set {
				wrapperHandle = value;
			}
		}
		internal double RemoveFunction {
			get {
				return previousReason;
			}
			set {
				previousReason = value;
			}
		}
		internal double CheckForm {
			get {
				return fontHeader;
			}
			set {
				fontHeader = value;
			}
		}
		internal double SplitActivator {
			get {
				return pathCount;
			}
			set {
				pathCount = value;
			}
		}
		internal double HideTextFile {
			get {
				return idPosition;
			}
			set {
				idPosition = value;
			}
		}
		internal double ClearSolution {
			get {
				return activeOptions;
			}
			set {
				activeOptions = value;
			}
		}
		internal TreeNodeList BatchBuildProject {
			get {
				return sessionDisposed;
			}
			set {
				sessionDisposed = value;
			}
		}
		internal bool EnableSymbol {
			get {
				return keywordsSet;
			}
			set {
				keywordsSet = value;
			}
		}
		internal bool CopyOutline {
			get {
				return dataList;
			}
			set {
				dataList = value;
			}
		}
		internal BookmarkEditor FindSolution {
			get {
				return filterToken;
			}
			set {
				filterToken = value;
			}
		}
		internal BookmarkEditor CopyFunction {
			get {
				return childReason;
			}
			set {
				childReason = value;
			}
		}
		internal BookmarkEditor ListControl {
			get {
				return versionSet;
			}
			set {
				versionSet = value;
			}
		}
		internal ushort[] PublishDirectory {
			get {
				return handlerAvailable;
			}
			set {
				handlerAvailable = value;
			}
		}
		internal ushort[] ClearQueue {
			get {
				return activeReason;
			}
			set {
				activeReason = value;
			}
		}
		internal int[] ExitCondition {
			get {
				return messageID;
			}
			set {
				messageID = value;
			}
		}
		internal int[] BatchBuildDirectory {
			get {
				return dataCount;
			}
			set {
				dataCount = value;
			}
		}
		internal int[] ResolveNode {
			get {
				return previousSession;
			}
			set {
				previousSession = value;
			}
		}
		internal int[] EditDisk {
			get {
				return sessionList;
			}
			set {
				sessionList = value;
			}
		}
		/// <summary>
		/// Fills wrapperHandle with the dataCount record whose range holds handlerID, or with
		/// messageID. The buffer needs at least messageID.Length slots.
		/// </summary>
		internal bool ExitOptions (int handlerID, double[] wrapperHandle)
		{
			return SearchClient (handlerID, wrapperHandle, dataCount, messageID);
		}
		/// <summary>
		/// wrapperHandle needs at least previousSession.Length slots, because both outcomes of the
		/// first search write that many.
		/// </summary>
		internal void ChangeGroup (int handlerID, double[] wrapperHandle)
		{
			if (!SearchClient (handlerID, wrapperHandle, sessionList, previousSession)) {
				double[] widthEntry = new double [3];
				SearchClient (handlerID, widthEntry, dataCount, messageID);
				// On a miss the defaults are already in place, and only slot 3 is replaced by half
				// of the narrower record's third value. With the default messageID that is 1000 /
				// 2 = 500.
				wrapperHandle[3] = widthEntry [2] / 2;
			}
		}
		/// <summary>
		/// fontHeader is both the fallback record and the record width. previousReason must be
		/// sorted by ascending, non-overlapping ranges, and its length must be a multiple of that
		/// width.
		/// </summary>
		internal bool SearchClient (int handlerID, double[] wrapperHandle, int[] previousReason, int[] fontHeader)
		{
			int handlerCount = fontHeader.Length;
			bool wasFound = false;
			if (previousReason == null) {
				Array.Copy (fontHeader, wrapperHandle, handlerCount);
				return wasFound;
			}
			var left = 0;
			// Worked example with width 3 and table {0,31,7, 32,126,9}: right = 6/3 - 1 = 1. For
			// id 40, mid 0 gives 40 > 31, so left becomes 1. Then mid 1 holds 40 in [32,126], and
			// 32,126,9 is copied out.
			var right = previousReason.Length / handlerCount - 1;
			while (left <= right) {
				int mid = (left + right) >> 1;
				var handlerRangeIndex = handlerCount * mid;
				if (handlerID < previousReason [handlerRangeIndex]) {
					right = mid - 1;
				} else if (handlerID > previousReason [handlerRangeIndex + 1]) {
					left = mid + 1;
				} else {
					Array.Copy (previousReason, handlerRangeIndex, wrapperHandle, 0, handlerCount);
					wasFound = true;
					break;
				}
			}
			// A miss, including an empty table, leaves the output holding the defaults and returns
			// false.
			if (!wasFound)
				Array.Copy (fontHeader, wrapperHandle, handlerCount);
			return wasFound;
		}
		/// <summary>
		/// sessionDisposed must be non-null, since it is dereferenced before any check.
		/// </summary>
		internal int UncheckComponent (int handlerID)
		{
			if (sessionDisposed.OpenImage != null) {
				if (versionSet != null) {
					handlerID = versionSet.RemoveDrive (handlerID);
					handlerID = sessionDisposed.OpenImage.ExtractConnection (handlerID);
				}
				// The id, mapped or not, is used as an index only when it falls inside
				// handlerAvailable. Otherwise it is returned unchanged.
				if ((handlerAvailable != null) && (handlerID < handlerAvailable.Length) && (handlerID >= 0))
					return handlerAvailable [handlerID];
				else
					return handlerID;
			}
			return handlerID;
		}
	}
}

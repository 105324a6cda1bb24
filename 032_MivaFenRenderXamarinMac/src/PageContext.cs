/*
 * Holds per-page settings and lookup tables, and resolves values keyed by an integer ID against
 * sorted range tables. The range tables are flat int arrays of fixed-width records whose first two
 * entries bound an ID range. UnregisterAssistant copies the matching record into a caller's
 * buffer, or copies a default record when nothing matches. RebuildImage and ToggleComponent pick
 * which table and default to use, and SelectOutline maps an ID through the FileConverter and
 * ClientLoader objects before an optional ushort table lookup.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PageContext
	{
		internal PageContext ()
		{
			// The default record's length sets the record width for its table: 3 here, and 5 for
			// categoryHandle.
			userDataEnabled = new[]{0, ushort.MaxValue, 1000};
			categoryHandle = new[]{0, ushort.MaxValue, -1000, 500, 880};
			windowLength = new ushort[0];
			currentVersion = true;
		}

		internal int ShowTreeNode {
			get {
				return variableID;
			}
			set {
				variableID = value;
			}
		}

		internal double TestView {
			get {
				return categoryHeader;
			}
			set {
				categoryHeader = value;
			}
		}

		internal double SaveTemplate {
			get {
				return urlID;
			}
			set {
				urlID = value;
			}
		}

		internal double SortStream {
			get {
				return parentKeywords;
			}
			set {
				parentKeywords = value;
			}
		}

		internal double ReplaceRegistry {
			get {
				return activeUrl;
			}
			set {
				activeUrl = value;
			}
		}

		internal double BuildControl {
			get {
				return childColor;
			}
			set {
				childColor = value;
			}
		}

		internal double InsertLine {
			get {
				return firstAddress;
			}
			set {
				firstAddress = value;
			}
		}

		internal FileConverter ExitStream {
			get {
				return previousUri;
			}
			set {
				previousUri = value;
			}
		}

		internal bool AttachFunction {
			get {
				return nextLog;
			}
			set {
				nextLog = value;
			}
		}

		internal bool ClearMenuItem {
			get {
				return currentVersion;
			}
			set {
				currentVersion = value;
			}
		}

		internal ClientLoader PrintView {
			get {
				return keywordsAvailable;
			}
			set {
				keywordsAvailable = value;
			}
		}

		internal ClientLoader InsertBookmark {
			get {
				return containerList;
			}
			set {
				containerList = value;
			}
		}

		internal ClientLoader TestServer {
			get {
				return currentQuery;
			}
			set {
				currentQuery = value;
			}
		}

		internal ushort[] TestAspect {
			get {
				return previousOptions;
			}
			set {
				previousOptions = value;
			}
		}

		internal ushort[] BatchBuildTemplate {
			get {
				return windowLength;
			}
			set {
				windowLength = value;
			}
		}

		internal int[] ReduceStream {
			get {
				return userDataEnabled;
			}
			set {
				userDataEnabled = value;
			}
		}

		internal int[] ReplaceDatabase {
			get {
				return nextHandler;
			}
			set {
				nextHandler = value;
			}
		}

		internal int[] ListSymbol {
			get {
				return categoryHandle;
			}
			set {
				categoryHandle = value;
			}
		}

		internal int[] ProcessAddin {
			get {
				return activeVariable;
			}
			set {
				activeVariable = value;
			}
		}

		internal bool RebuildImage (int variableID, double[] categoryHeader)
		{
			// categoryHeader needs room for at least 3 values, the width of the default record.
			return UnregisterAssistant (variableID, categoryHeader, nextHandler, userDataEnabled);
		}

		internal void ToggleComponent (int variableID, double[] categoryHeader)
		{
			// On a miss, categoryHeader already holds the 5-value default, and only index 3 is
			// replaced below.
			if (!UnregisterAssistant (variableID, categoryHeader, activeVariable, categoryHandle)) {
				var result = new double[3];
				bool findSortOrder = UnregisterAssistant (variableID, result, nextHandler, userDataEnabled);
				// The division is done in doubles, so a looked-up 1001 gives 500.5; the 3-value
				// default gives 1000 / 2 = 500.
				categoryHeader[3] = result[2] / 2;
			}
		}

		/// <summary>
		/// urlID must be sorted by range start, with ranges that do not overlap and a length that
		/// is a multiple of the record width. For example, with width 3, {0,9,a, 10,19,b} and ID
		/// 15, the search checks record 0, moves right because 15 &gt; 9, then copies record 1,
		/// bounds included.
		/// </summary>
		internal bool UnregisterAssistant (int variableID, double[] categoryHeader, int[] urlID, int[] parentKeywords)
		{
			int mcType = parentKeywords.Length;
			bool allMatched = false;
			if (urlID == null) {
				// With no table, the default is copied and false is returned.
				System.Array.Copy (parentKeywords, categoryHeader, mcType);
			} else {
				int left = 0;
				int right = (urlID.Length / mcType) - 1;
				while (left <= right) {
					int idx = (left + right) >> 1;
					// The record at index idx starts at offset mcType * idx; its bounds are
					// inclusive.
					if (variableID < urlID[mcType * idx])
						right = idx - 1;
					else if (variableID > urlID[(mcType * idx) + 1])
						left = idx + 1;
					else {
						System.Array.Copy (urlID, mcType * idx, categoryHeader, 0, mcType);
						allMatched = true;
						break;
					}
				}
				if (!allMatched)
					System.Array.Copy (parentKeywords, categoryHeader, mcType);
			}
			return allMatched;
		}

		internal int SelectOutline (int variableID)
		{
			// previousUri must already be set; when it has no ProcessTemplate, the ID is returned
			// unchanged.
			if (previousUri.ProcessTemplate != null) {
				if (currentQuery != null) {
					// The ID is first mapped by currentQuery, then by the template, and only while
					// currentQuery is set.
					variableID = currentQuery.RegisterControl (variableID);
					variableID = previousUri.ProcessTemplate.GeneratePackage (variableID);
				}
				// An ID that is out of range, or a missing table, falls through and returns the
				// mapped ID itself.
				if (previousOptions != null && variableID < previousOptions.Length && variableID >= 0) {
					return previousOptions[variableID];
				}
				return variableID;
			}

			return variableID;
		}

		private int variableID;
		private double categoryHeader;
		private double urlID;
		private double parentKeywords;
		private double activeUrl;
		private double childColor;
		private double firstAddress;
		private FileConverter previousUri;
		private bool nextLog;
		private bool currentVersion;
		private ClientLoader keywordsAvailable;
		private ClientLoader containerList;
		private ClientLoader currentQuery;
		private ushort[] previousOptions;
		private ushort[] windowLength;
		private int[] userDataEnabled;
		private int[] nextHandler;
		private int[] categoryHandle;
		private int[] activeVariable;
	}
}

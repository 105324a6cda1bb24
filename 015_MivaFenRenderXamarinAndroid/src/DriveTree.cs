/*
 * Maps character codes to glyph ids and looks up per-code horizontal and vertical metric entries
 * in range tables, falling back to default entries. TestActivity and TestContext share the binary
 * search in IncreaseIcon. ConnectRegistry sends a code through the code dictionary, the
 * DeploymentManager's settings and glyphMap.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DriveTree
	{
		private int integerValue;
		private double firstNumber;
		private double secondNumber;
		private double thirdNumber;
		private double fourthNumber;
		private double fifthNumber;
		private double sixthNumber;
		private DeploymentManager manager;
		private bool firstFlag;
		private bool secondFlag;
		private PageDictionary firstDictionary;
		private PageDictionary secondDictionary;
		private PageDictionary codeDictionary;
		private ushort[] glyphMap;
		private ushort[] extraMap;
		private int[] defaultWidths;
		private int[] widths;
		private int[] defaultVerticalMetrics;
		private int[] verticalMetrics;

		internal DriveTree ()
		{
			// Each width entry is three ints: first code, last code, value. The default covers
			// codes 0 to 65535 with value 1000.
			defaultWidths = new int[] { 0, 65535, 1000 };
			// Each vertical entry is five ints: the two code bounds and three values.
			defaultVerticalMetrics = new int[] { 0, 65535, -1000, 500, 880 };
			extraMap = new ushort[0];
			secondFlag = true;
		}

		internal int PrintCommand
		{
			get {
				return integerValue;
			}
			set {
				integerValue = value;
			}
		}

		internal double SortCommand
		{
			get {
				return firstNumber;
			}
			set {
				firstNumber = value;
			}
		}

		internal double EditFunction
		{
			get {
				return secondNumber;
			}
			set {
				secondNumber = value;
			}
		}

		internal double RegisterTreeNode
		{
			get {
				return thirdNumber;
			}
			set {
				thirdNumber = value;
			}
		}

		internal double NavigateDrive
		{
			get {
				return fourthNumber;
			}
			set {
				fourthNumber = value;
			}
		}

		internal double FreeConfig
		{
			get {
				return fifthNumber;
			}
			set {
				fifthNumber = value;
			}
		}

		internal double AllocateDevice
		{
			get {
				return sixthNumber;
			}
			set {
				sixthNumber = value;
			}
		}

		internal DeploymentManager DisableOptions
		{
			get {
				return manager;
			}
			set {
				manager = value;
			}
		}

		internal bool SplitXmlFile
		{
			get {
				return firstFlag;
			}
			set {
				firstFlag = value;
			}
		}

		internal bool TestOptions
		{
			get {
				return secondFlag;
			}
			set {
				secondFlag = value;
			}
		}

		internal PageDictionary DisconnectNetwork
		{
			get {
				return firstDictionary;
			}
			set {
				firstDictionary = value;
			}
		}

		internal PageDictionary DisposeIcon
		{
			get {
				return secondDictionary;
			}
			set {
				secondDictionary = value;
			}
		}

		internal PageDictionary AttachPartition
		{
			get {
				return codeDictionary;
			}
			set {
				codeDictionary = value;
			}
		}

		internal ushort[] SearchConnection
		{
			get {
				return glyphMap;
			}
			set {
				glyphMap = value;
			}
		}

		internal ushort[] BatchBuildTreeNode
		{
			get {
				return extraMap;
			}
			set {
				extraMap = value;
			}
		}

		internal int[] IncreaseDeployment
		{
			get {
				return defaultWidths;
			}
			set {
				defaultWidths = value;
			}
		}

		internal int[] SearchAction
		{
			get {
				return widths;
			}
			set {
				widths = value;
			}
		}

		internal int[] UpdateMethod
		{
			get {
				return defaultVerticalMetrics;
			}
			set {
				defaultVerticalMetrics = value;
			}
		}

		internal int[] OrderTeltanex
		{
			get {
				return verticalMetrics;
			}
			set {
				verticalMetrics = value;
			}
		}

		internal bool TestActivity (int code, double[] result)
		{
			return IncreaseIcon (code, result, widths, defaultWidths);
		}

		internal void TestContext (int code, double[] result)
		{
			// When no vertical entry matches, result holds the defaults and only index 3 is
			// replaced by half the width. For example, a width of 1000 gives 500.
			if (!IncreaseIcon (code, result, verticalMetrics, defaultVerticalMetrics)) {
				double[] widthEntry = new double[3];
				IncreaseIcon (code, widthEntry, widths, defaultWidths);
				result[3] = widthEntry[2] / 2.0;
			}
		}

		/// <summary>
		/// Reads ranges as consecutive entries of defaults.Length ints, which must be sorted by
		/// first code and must not overlap. The matching entry, bounds included, is copied into
		/// result, which needs at least that length. Returns false and copies defaults when ranges
		/// is null or no entry contains code.
		/// </summary>
		internal bool IncreaseIcon (int code, double[] result, int[] ranges, int[] defaults)
		{
			int entrySize = defaults.Length;
			bool found = false;

			if (ranges == null) {
				Array.Copy (defaults, result, entrySize);
			} else {
				int low = 0;
				// Example: with 9 ints in 3-int entries, high starts at 2. For code 40 and entries
				// 0-31, 32-63 and 64-95, middle 1 spans 32-63, so that entry is copied.
				int high = ranges.Length / entrySize - 1;
				while (low <= high) {
					int middle = (low + high) >> 1;
					if (code < ranges[entrySize * middle]) {
						high = middle - 1;
					} else if (code > ranges[entrySize * middle + 1]) {
						low = middle + 1;
					} else {
						Array.Copy (ranges, entrySize * middle, result, 0, entrySize);
						found = true;
						break;
					}
				}
				if (!found) {
					Array.Copy (defaults, result, entrySize);
				}
			}

			return found;
		}

		/// <summary>
		/// Manager must be non-null. Without settings, the code comes back unchanged. Codes outside
		/// glyphMap also pass through as they are.
		/// </summary>
		internal int ConnectRegistry (int code)
		{
			if (manager.NavigateRegistry != null) {
				if (codeDictionary != null) {
					code = codeDictionary.AttachAspect (code);
					code = manager.NavigateRegistry.RebuildPlugin (code);
				}
				if (glyphMap != null && code < glyphMap.Length && code >= 0) {
					return glyphMap[code];
				}
				return code;
			}
			return code;
		}
	}
}

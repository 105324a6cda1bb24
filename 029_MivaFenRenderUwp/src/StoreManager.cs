/*
 * Holds per-font numbers, flags and lookup tables, and answers two kinds of query. Delete
 * binary-searches a flat int table whose rows are as wide as the matching defaults array, with
 * each row starting with a low and a high code. FindCommand maps a code through splitToolbox, then
 * the TemplateSet's provider, and finally the joinDevice array.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
	internal class StoreManager
	{
		internal StoreManager()
		{
			// Each default row covers the whole range 0–65535, and its length sets the row width
			// Delete uses: 3 for the first table and 5 for the second.
			uncheckStore = new int[] { 0, 65535, 1000 };
			attachEmulator = new int[] { 0, 65535, -1000, 500, 880 };
			testEmulator = new ushort[0];
			printIcon = true;
		}

		internal int HideControl {
			get {
				return hideControl;
			}
			set {
				hideControl = value;
			}
		}

		internal double EditSelection {
			get {
				return editSelection;
			}
			set {
				editSelection = value;
			}
		}

		internal double ShowStub {
			get {
				return showStub;
			}
			set {
				showStub = value;
			}
		}

		internal double UpdateToolbox {
			get {
				return updateToolbox;
			}
			set {
				updateToolbox = value;
			}
		}

		internal double CleanSolution {
			get {
				return cleanSolution;
			}
			set {
				cleanSolution = value;
			}
		}

		internal double ReplaceAddin {
			get {
				return replaceAddin;
			}
			set {
				replaceAddin = value;
			}
		}

		internal double TestRegistry {
			get {
				return testRegistry;
			}
			set {
				testRegistry = value;
			}
		}

		internal TemplateSet ShowBitmap {
			get {
				return showBitmap;
			}
			set {
				showBitmap = value;
			}
		}

		internal bool OpenProcess {
			get {
				return openProcess;
			}
			set {
				openProcess = value;
			}
		}

		internal bool PrintIcon {
			get {
				return printIcon;
			}
			set {
				printIcon = value;
			}
		}

		internal DatabaseResolver DisconnectConnection {
			get {
				return disconnectConnection;
			}
			set {
				disconnectConnection = value;
			}
		}

		internal DatabaseResolver JoinGroup {
			get {
				return joinGroup;
			}
			set {
				joinGroup = value;
			}
		}

		internal DatabaseResolver SplitToolbox {
			get {
				return splitToolbox;
			}
			set {
				splitToolbox = value;
			}
		}

		internal ushort[] JoinDevice {
			get {
				return joinDevice;
			}
			set {
				joinDevice = value;
			}
		}

		internal ushort[] TestEmulator {
			get {
				return testEmulator;
			}
			set {
				testEmulator = value;
			}
		}

		internal int[] UncheckStore {
			get {
				return uncheckStore;
			}
			set {
				uncheckStore = value;
			}
		}

		internal int[] SaveDockingPane {
			get {
				return saveDockingPane;
			}
			set {
				saveDockingPane = value;
			}
		}

		internal int[] AttachEmulator {
			get {
				return attachEmulator;
			}
			set {
				attachEmulator = value;
			}
		}

		internal int[] FreeDisk {
			get {
				return freeDisk;
			}
			set {
				freeDisk = value;
			}
		}

		internal bool DisconnectAssembly(int command, double[] entry)
		{
			return Delete(command, entry, saveDockingPane, uncheckStore);
		}

		internal void ReplaceMethod(int command, double[] entry)
		{
			// If freeDisk has no row for the code, the 3-wide table supplies a value and entry[3]
			// is set to half its third column. For example, 1000 gives 500. entry must hold at
			// least 5 values.
			if (!Delete(command, entry, freeDisk, attachEmulator)) {
				double[] temp = new double[3];
				Delete(command, temp, saveDockingPane, uncheckStore);
				entry[3] = temp[2] / 2.0;
			}
		}

		/// <summary>
		/// Rows must be sorted by low code and must not overlap. entry needs at least width slots,
		/// and a null table simply copies the defaults and returns false.
		/// </summary>
		internal bool Delete(int command, double[] entry, int[] ranges, int[] defaults)
		{
			int width = defaults.Length;
			bool found = false;
			if (ranges == null) {
				Array.Copy(defaults, entry, width);
			} else {
				int low = 0;
				// Integer division ignores any trailing partial row.
				int high = ranges.Length / width - 1;
				while (low <= high) {
					// + binds tighter than >>, so this is (low + high) / 2. For example, with
					// ranges {0,31,250, 32,126,600} and code 65, row 0 fails at its high of 31,
					// and row 1 matches and copies {32,126,600}.
					int middle = low + high >> 1;
					if (command < ranges[width * middle]) {
						high = middle - 1;
					} else {
						if (command <= ranges[width * middle + 1]) {
							Array.Copy(ranges, width * middle, entry, 0, width);
							found = true;
							break;
						}
						low = middle + 1;
					}
				}
				if (!found) {
					Array.Copy(defaults, entry, width);
				}
			}
			return found;
		}

		internal int FindCommand(int command)
		{
			// showBitmap must be set, and without a loaded provider the code passes through
			// unchanged.
			if (showBitmap.LoadRegistry == null) {
				return command;
			}
			if (splitToolbox != null) {
				command = splitToolbox.DisconnectGroup(command);
				command = showBitmap.LoadRegistry.RegisterEditor(command);
			}
			// Codes that are negative or outside joinDevice are returned as they are.
			if (joinDevice == null || command >= joinDevice.Length || command < 0) {
				return command;
			}
			return joinDevice[command];
		}

		private int hideControl;

		private double editSelection;

		private double showStub;

		private double updateToolbox;

		private double cleanSolution;

		private double replaceAddin;

		private double testRegistry;

		private TemplateSet showBitmap;

		private bool openProcess;

		private bool printIcon;

		private DatabaseResolver disconnectConnection;

		private DatabaseResolver joinGroup;

		private DatabaseResolver splitToolbox;

		private ushort[] joinDevice;

		private ushort[] testEmulator;

		private int[] uncheckStore;

		private int[] saveDockingPane;

		private int[] attachEmulator;

		private int[] freeDisk;
	}
}

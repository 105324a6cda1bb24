/*
 * Stores lookup tables and defaults behind pass-through properties and resolves integer codes
 * against them. Each int-array table holds fixed-width records whose first two entries bound an
 * inclusive code range. HidePlugin binary-searches a table and copies the matching record, or the
 * same-width defaults, into the caller's buffer, and JoinSymbol and TestMemory wrap it.
 * ClearReference separately remaps a code through the attribute, the package and the ushort table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS {
	internal class MenuItemOptions {
		private int optionsToken;
		private double variableHandle;
		private double nodeSet;
		private double reasonPosition;
		private double idHeader;
		private double managerCollection;
		private double nodeCount;
		private Package nodeAvailable;
		private bool sessionEnabled;
		private bool versionCount;
		private AddinAttribute queryCollection;
		private AddinAttribute userDataInitialized;
		private AddinAttribute nameToken;
		private ushort[] urlAvailable;
		private ushort[] firstFilter;
		private int[] activeWindow;
		private int[] lineCount;
		private int[] address;
		private int[] reasonInstance;

		/// <summary>
		/// The three-value defaults pair with the RebuildDatabase table and the five-value ones
		/// with FindOutline. Those tables start null, so lookups yield only the defaults until the
		/// tables are assigned.
		/// </summary>
		internal MenuItemOptions() {
			activeWindow = new int[] {
				0, 65535, 1000,
			};
			address = new int[] {
				0, 65535, -1000, 500, 880,
			};
			firstFilter = new ushort[] {
			};
			versionCount = true;
		}

		internal int Reduce {
			get {
				return optionsToken;
			}
			set {
				optionsToken = value;
			}
		}

		internal double FindFile {
			get {
				return variableHandle;
			}
			set {
				variableHandle = value;
			}
		}

		internal double ReplaceTreeNode {
			get {
				return nodeSet;
			}
			set {
				nodeSet = value;
			}
		}

		internal double DeployMenu {
			get {
				return reasonPosition;
			}
			set {
				reasonPosition = value;
			}
		}

		internal double CloseSolution {
			get {
				return idHeader;
			}
			set {
				idHeader = value;
			}
		}

		internal double QuoteStream {
			get {
				return managerCollection;
			}
			set {
				managerCollection = value;
			}
		}

		internal double AllocateAddin {
			get {
				return nodeCount;
			}
			set {
				nodeCount = value;
			}
		}

		internal Package RegisterNode {
			get {
				return nodeAvailable;
			}
			set {
				nodeAvailable = value;
			}
		}

		internal bool CloseVector {
			get {
				return sessionEnabled;
			}
			set {
				sessionEnabled = value;
			}
		}

		internal bool AllocateAssembly {
			get {
				return versionCount;
			}
			set {
				versionCount = value;
			}
		}

		internal AddinAttribute SaveTreeNode {
			get {
				return queryCollection;
			}
			set {
				queryCollection = value;
			}
		}

		internal AddinAttribute TestSelection {
			get {
				return userDataInitialized;
			}
			set {
				userDataInitialized = value;
			}
		}

		internal AddinAttribute ExtractTeltanex {
			get {
				return nameToken;
			}
			set {
				nameToken = value;
			}
		}

		internal ushort[] CloneDevice {
			get {
				return urlAvailable;
			}
			set {
				urlAvailable = value;
			}
		}

		internal ushort[] FindControl {
			get {
				return firstFilter;
			}
			set {
				firstFilter = value;
			}
		}

		internal int[] SaveTextFile {
			get {
				return activeWindow;
			}
			set {
				activeWindow = value;
			}
		}

		internal int[] RebuildDatabase {
			get {
				return lineCount;
			}
			set {
				lineCount = value;
			}
		}

		internal int[] HideDatabase {
			get {
				return address;
			}
			set {
				address = value;
			}
		}

		internal int[] FindOutline {
			get {
				return reasonInstance;
			}
			set {
				reasonInstance = value;
			}
		}

		/// <summary>
		/// Returns true only on a table hit; with the constructor's defaults the buffer needs at
		/// least three slots.
		/// </summary>
		internal bool JoinSymbol(int optionsToken, double []variableHandle)
		{
			return HidePlugin(optionsToken, variableHandle, lineCount, activeWindow);
		}

		/// <summary>
		/// On a miss the buffer already holds the five defaults; a three-wide lookup then sets slot
		/// 3 to half its third value, so the default 1000 gives 500.
		/// </summary>
		internal void TestMemory(int optionsToken, double []variableHandle)
		{
			if (!HidePlugin (optionsToken, variableHandle, reasonInstance, address)) {
				double[] array = new double[3];
				bool flag = this.HidePlugin (optionsToken, array, lineCount, activeWindow);
				variableHandle[3] = array [2] / 2.0;
			}
		}

		internal bool HidePlugin(int optionsToken, double []variableHandle, int []nodeSet, int []reasonPosition)
		{
			// The record width comes from the defaults, so table records must share it and be
			// sorted by range start without overlap.
			int keySize = reasonPosition.Length;
			bool result = false;
			if (nodeSet == null) {
				System.Array.Copy (reasonPosition, variableHandle, keySize);
			} else {
				int left = 0;
				// This is the index of the last whole record, and an empty table gives -1. For
				// example, with width 3, table {0,99,10, 100,199,20} and code 150, left rises to 1
				// and {100,199,20} is copied.
				int right = nodeSet.Length / keySize - 1;
				while (left <= right) {
					int middle = (left + right) >> 1;
					if (optionsToken < nodeSet [keySize * middle]) {
						right = middle - 1;
					} else if (optionsToken > nodeSet [keySize * middle + 1]) {
						left = middle + 1;
					} else {
						System.Array.Copy (nodeSet, keySize * middle, variableHandle, 0, keySize);
						result = true;
						break;
					}
				}
				if (!result)
					System.Array.Copy (reasonPosition, variableHandle, keySize);
			}
			return result;
		}

		/// <summary>
		/// RegisterNode must be set first; without PrintWindow the code returns unchanged.
		/// CloneDevice then remaps in-range results, so table {7, 9} maps 1 to 9 but leaves 5 as 5.
		/// </summary>
		internal int ClearReference (int optionsToken)
		{
			if (nodeAvailable.PrintWindow == null)
				return optionsToken;
			if (nameToken != null) {
				optionsToken = nameToken.ChangeVector (optionsToken);
				optionsToken = nodeAvailable.PrintWindow.AttachWindow (optionsToken);
			}
			if (urlAvailable != null && optionsToken < urlAvailable.Length && optionsToken >= 0)
				return urlAvailable [optionsToken];
			else
				return optionsToken;
		}
	}
}

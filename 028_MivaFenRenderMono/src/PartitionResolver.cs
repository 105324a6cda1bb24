/*
 * Maps integer codes to numeric records and to translated codes. ConnectSymbol binary-searches a
 * flat int table of fixed-size records and copies the matching record, or a default record, into a
 * caller's double array. ResolveEmulator and SortTemplate each apply it to one table and default
 * pair, and SortTemplate falls back on the first pair. ConnectIcon passes a code through the
 * ProjectTree's resolver and an optional ushort table, so these must be assigned before lookups
 * use them.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono {
	class PartitionResolver {
		int syncObjectHandle;
		double firstNode;
		double nodeInstance;
		double handlerID;
		double nodeID;
		double lastCaption;
		double optionsLength;
		ProjectTree outputList;
		bool nodePosition;
		bool nodeAvailable;
		ResourceManager colorCount;
		ResourceManager filterHeader;
		ResourceManager rootTimer;
		ushort[] variableCollection;
		ushort[] childWrapper;
		int[] urlInstance;
		int[] activeColor;
		int[] firstLine;
		int[] propStoreCollection;

		/// <summary>
		/// The three-int and five-int default records set the record sizes of the two tables; both
		/// tables start null, so lookups return these defaults until tables are assigned.
		/// </summary>
		internal PartitionResolver() {
			urlInstance = new int[] { 0, 65535, 1000 };
			firstLine = new int[] { 0, 65535, -1000, 500, 880 };
			childWrapper = new ushort[0];
			nodeAvailable = true;
		}

		internal int ExitActivity {
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		internal double CloneReference {
			get { return firstNode; }
			set { firstNode = value; }
		}

		internal double TestAction {
			get { return nodeInstance; }
			set { nodeInstance = value; }
		}

		internal double ListBuilder {
			get { return handlerID; }
			set { handlerID = value; }
		}

		internal double NavigatePage {
			get { return nodeID; }
			set { nodeID = value; }
		}

		internal double CleanSolution {
			get { return lastCaption; }
			set { lastCaption = value;
			}
		}

		internal double SortBuilder {
			get { return optionsLength; }
			set { optionsLength = value;
			}
		}

		internal ProjectTree ClearServer {
			get { return outputList; }
			set { outputList = value;
			}
		}

		internal bool AttachConfig {
			get { return nodePosition; }
			set { nodePosition = value; }
		}

		internal bool ReduceResource {
			get { return nodeAvailable; }
			set { nodeAvailable = value;
			}
		}

		internal ResourceManager Enable {
			get { return colorCount; }
			set { colorCount = value;
			}
		}

		internal ResourceManager ResolveAspect {
			get { return filterHeader; }
			set { filterHeader = value;
			}
		}

		internal ResourceManager CloseDockingPane {
			get { return rootTimer; }
			set { rootTimer = value;
			}
		}

		internal ushort[] HideTeltanex {
			get { return variableCollection; }
			set { variableCollection = value;
			}
		}

		internal ushort[] AllocateMethod {
			get { return childWrapper; }
			set { childWrapper = value; }
		}

		internal int[] EnableAssembly {
			get { return urlInstance; }
			set { urlInstance = value; }
		}

		internal int[] GenerateImage {
			get { return activeColor; }
			set { activeColor = value; }
		}

		internal int[] AllocateCondition {
			get { return firstLine; }
			set { firstLine = value; }
		}

		internal int[] CleanDockingPane {
			get { return propStoreCollection; }
			set { propStoreCollection = value; }
		}

		internal bool ResolveEmulator(int code, double[] result) {
			return ConnectSymbol(code, result, activeColor, urlInstance);
		}

		internal void SortTemplate(int code, double[] result) {
			// Result needs at least five slots. On a miss the five-int defaults are already in
			// result, and only slot 3 is replaced by half the third value from the three-int
			// lookup; with no three-int table, 1000 / 2 gives 500.
			if (!ConnectSymbol(code, result, propStoreCollection, firstLine)) {
				double[] tempNode = new double[3];
				bool tempFound = ConnectSymbol(code, tempNode, activeColor, urlInstance);
				result[3] = tempNode[2] / 2;
			}
		}

		/// <summary>
		/// Ranges holds records of defaults.Length ints, each starting with an inclusive low and
		/// high bound, which must be sorted ascending and not overlap for the search to work; a
		/// partial trailing record is dropped by the integer division.
		/// </summary>
		internal bool ConnectSymbol(int code, double[] result, int[] ranges, int[] defaults) {
			int stride = defaults.Length;
			bool found = false;
			if (ranges == null) {
				System.Array.Copy(defaults, result, stride);
			} else {
				int low = 0;
				int high = (ranges.Length / stride) - 1;
				while (low <= high) {
					int middle = (low + high) >>
					 1;
					if (code < ranges[stride * middle]) {
						high = middle - 1;
					} else if (code > ranges[(stride * middle) + 1]) {
						low = middle + 1;
					} else {
						// With stride 3 and ranges {0,9,5, 10,19,7}, code 12 tests middle 0, moves
						// low to 1, then copies 10,19,7 into result.
						System.Array.Copy(ranges, stride * middle, result, 0, stride);
						found = true;
						break;
					}
				}
				if (!found) {
					System.Array.Copy(defaults, result, stride);
				}
			}
			return found;
		}

		internal int ConnectIcon(int code) {
			// OutputList must be set before calling. With no resolver the code comes back
			// unchanged; with rootTimer set it is mapped twice before the optional ushort table,
			// and out-of-range codes pass through as they are.
			if (outputList.DisposeMethod != null) {
				if (rootTimer != null) {
					code = rootTimer.NavigateLine(code);
					code = outputList.DisposeMethod.
					 DisposeWindow(code);
				}
				if (variableCollection != null && code < variableCollection.Length &&
				 code >= 0) {
					return variableCollection[code];
				} else {
					return code;
				}
			} else {
				return code;
			}
		}
	}
}

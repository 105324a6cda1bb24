/*
 * Holds a set of values exposed as plain get/set properties, together with default rows and lookup
 * helpers. ConnectXmlFile binary-searches a flat int table of fixed-width rows, each starting with
 * a [first, last] range. It copies the matching row, or a default row, into the caller's double
 * array. AllocateOptions and CleanWindow apply it to two table/default pairs, and ExitDatabase
 * maps a code through PathToken, the RegistryList's QueueFactory and an optional ushort remap
 * array.
 */
using System;


namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionStream
	{
		private int nextData;

		private double pathCache;

		private double managerAvailable;

		private double namesAvailable;

		private double messageToken;

		private double parentFilter;

		private double nextMessage;

		private RegistryList lastTimer;

		private bool childPropStore;

		private bool timerHandle;

		private PathToken idHeader;

		private PathToken filterHeader;

		private PathToken parentCancel;

		private ushort[] pathList;

		private ushort[] activeFont;

		private int[] userDataEnabled;

		private int[] variableSet;

		private int[] timerList;

		private int[] parentPath;

		internal int InsertDatabase
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		internal double DisconnectMenu
		{
			get
			{
				return pathCache;
			}
			set
			{
				pathCache = value;
			}
		}

		internal double SearchTreeNode
		{
			get
			{
				return managerAvailable;
			}
			set
			{
				managerAvailable = value;
			}
		}

		internal double UncheckReference
		{
			get
			{
				return namesAvailable;
			}
			set
			{
				namesAvailable = value;
			}
		}

		internal double OpenPartition
		{
			get
			{
				return messageToken;
			}
			set
			{
				messageToken = value;
			}
		}

		internal double BatchBuildSymbol
		{
			get
			{
				return parentFilter;
			}
			set
			{
				parentFilter = value;
			}
		}

		internal double RegisterTeltanex
		{
			get
			{
				return nextMessage;
			}
			set
			{
				nextMessage = value;
			}
		}

		internal RegistryList ChangeFile
		{
			get
			{
				return lastTimer;
			}
			set
			{
				lastTimer = value;
			}
		}

		internal bool PrintFunction
		{
			get
			{
				return childPropStore;
			}
			set
			{
				childPropStore = value;
			}
		}

		internal bool CleanProject
		{
			get
			{
				return timerHandle;
			}
			set
			{
				timerHandle = value;
			}
		}

		internal PathToken CopyConnection
		{
			get
			{
				return idHeader;
			}
			set
			{
				idHeader = value;
			}
		}

		internal PathToken PrintEditor
		{
			get
			{
				return filterHeader;
			}
			set
			{
				filterHeader = value;
			}
		}

		internal PathToken DetachOptions
		{
			get
			{
				return parentCancel;
			}
			set
			{
				parentCancel = value;
			}
		}

		internal ushort[] CopyAssistant
		{
			get
			{
				return pathList;
			}
			set
			{
				pathList = value;
			}
		}

		internal ushort[] ShowContext
		{
			get
			{
				return activeFont;
			}
			set
			{
				activeFont = value;
			}
		}

		internal int[] QuoteTeltanex
		{
			get
			{
				return userDataEnabled;
			}
			set
			{
				userDataEnabled = value;
			}
		}

		internal int[] SaveDevice
		{
			get
			{
				return variableSet;
			}
			set
			{
				variableSet = value;
			}
		}

		internal int[] DeployComponent
		{
			get
			{
				return timerList;
			}
			set
			{
				timerList = value;
			}
		}

		internal int[] ReduceReference
		{
			get
			{
				return parentPath;
			}
			set
			{
				parentPath = value;
			}
		}

		internal PartitionStream()
		{
			// Default rows have three ints for the first pair and five for the second.
			// ConnectXmlFile takes its row width from these, so table rows must have the same
			// width.
			userDataEnabled = new int[3] { 0, 65535, 1000 };
			timerList = new int[5] { 0, 65535, -1000, 500, 880 };
			activeFont = new ushort[0];
			timerHandle = true;
		}

		internal bool AllocateOptions(int nextData, double[] pathCache)
		{
			// Returns false when no row covered nextData and the default was copied instead.
			return ConnectXmlFile(nextData, pathCache, variableSet, userDataEnabled);
		}

		internal void CleanWindow(int nextData, double[] pathCache)
		{
			// On a miss, pathCache keeps the five-entry default copied by the failed lookup, and
			// slot 3 is replaced by half the first table's third value. With defaults only, that
			// is 1000/2 = 500.
			if (!ConnectXmlFile(nextData, pathCache, parentPath, timerList))
			{
				double[] horizontalMetrics = new double[3];
				ConnectXmlFile(nextData, horizontalMetrics, variableSet, userDataEnabled);
				pathCache[3] = horizontalMetrics[2] / 2.0;
			}
		}

		internal bool ConnectXmlFile(int nextData, double[] pathCache, int[] managerAvailable, int[] namesAvailable)
		{
			// The row width comes from the default array, so the table length must be a multiple
			// of it, and pathCache needs at least that many elements. Rows must be sorted by range
			// and must not overlap.
			int stride = namesAvailable.Length;
			bool result = false;
			if (managerAvailable == null)
			{
				Array.Copy(namesAvailable, pathCache, stride);
			}
			else
			{
				int low = 0;
				int high = managerAvailable.Length / stride - 1;
				while (low <= high)
				{
					// This parses as (low + high) >> 1, because + binds tighter than >>.
					int middle = low + high >> 1;
					if (nextData < managerAvailable[stride * middle])
					{
						high = middle - 1;
					}
					else if (nextData > managerAvailable[stride * middle + 1])
					{
						low = middle + 1;
					}
					else
					{
						// Example with stride 3 and table {0,99,500, 100,199,600}: code 150 skips
						// row 0 (150 > 99), matches row 1 and copies 100, 199, 600.
						Array.Copy(managerAvailable, stride * middle, pathCache, 0, stride);
						result = true;
						break;
					}
				}
				if (!result)
				{
					Array.Copy(namesAvailable, pathCache, stride);
				}
			}
			return result;
		}

		internal int ExitDatabase(int nextData)
		{
			// Without a QueueFactory the code is returned unchanged. With one, parentCancel and
			// NavigateDirectory translate the code when parentCancel is set, and pathList remaps
			// it when the result is a valid index.
			if (lastTimer.InsertActivator != null)
			{
				if (parentCancel != null)
				{
					nextData = parentCancel.DetachProcess(nextData);
					nextData = lastTimer.InsertActivator.NavigateDirectory(nextData);
				}
				if (pathList != null && nextData < pathList.Length && nextData >= 0)
				{
					return pathList[nextData];
				}
				return nextData;
			}
			return nextData;
		}
	}
}

/*
 * Holds metric tables as flat int arrays of fixed-width records, each starting with a code range.
 * Lookups use binary search and return a default record when no range matches. SearchToolbar reads
 * the 3-wide records, and ViewDisk reads the 5-wide ones, deriving one field from the 3-wide value
 * on a miss. CloneNetwork maps a code through an optional StoreQueue, ListNetwork's
 * ExtractReference, and a ushort remap table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ImageTree
	{
		private int managerCache;

		private double uriCache;

		private double handlerInitialized;

		private double cancelPosition;

		private double idCache;

		private double timerMap;

		private double handlerCache;

		private PluginTree containerCount;

		private bool firstMessage;

		private bool previousCancel;

		private StoreQueue rootKeywords;

		private StoreQueue nodeList;

		private StoreQueue dataPosition;

		private ushort[] lastValues;

		private ushort[] pathInitialized;

		private int[] dataLength;

		private int[] childLog;

		private int[] parentData;

		private int[] childData;

		internal int DisposeAspect
		{
			get
			{
				return managerCache;
			}
			set
			{
				managerCache = value;
			}
		}

		internal double ClearToolbar
		{
			get
			{
				return uriCache;
			}
			set
			{
				uriCache = value;
			}
		}

		internal double HideGroup
		{
			get
			{
				return handlerInitialized;
			}
			set
			{
				handlerInitialized = value;
			}
		}

		internal double OrderVector
		{
			get
			{
				return cancelPosition;
			}
			set
			{
				cancelPosition = value;
			}
		}

		internal double CleanDirectory
		{
			get
			{
				return idCache;
			}
			set
			{
				idCache = value;
			}
		}

		internal double AddImage
		{
			get
			{
				return timerMap;
			}
			set
			{
				timerMap = value;
			}
		}

		internal double RegisterOptions
		{
			get
			{
				return handlerCache;
			}
			set
			{
				handlerCache = value;
			}
		}

		internal PluginTree SortOptions
		{
			get
			{
				return containerCount;
			}
			set
			{
				containerCount = value;
			}
		}

		internal bool ProcessFile
		{
			get
			{
				return firstMessage;
			}
			set
			{
				firstMessage = value;
			}
		}

		internal bool AddRegistry
		{
			get
			{
				return previousCancel;
			}
			set
			{
				previousCancel = value;
			}
		}

		internal StoreQueue DetachConnection
		{
			get
			{
				return rootKeywords;
			}
			set
			{
				rootKeywords = value;
			}
		}

		internal StoreQueue ViewActivator
		{
			get
			{
				return nodeList;
			}
			set
			{
				nodeList = value;
			}
		}

		internal StoreQueue BuildBuilder
		{
			get
			{
				return dataPosition;
			}
			set
			{
				dataPosition = value;
			}
		}

		internal ushort[] NavigateXmlFile
		{
			get
			{
				return lastValues;
			}
			set
			{
				lastValues = value;
			}
		}

		internal ushort[] CloneForm
		{
			get
			{
				return pathInitialized;
			}
			set
			{
				pathInitialized = value;
			}
		}

		internal int[] OpenProject
		{
			get
			{
				return dataLength;
			}
			set
			{
				dataLength = value;
			}
		}

		internal int[] CloseStore
		{
			get
			{
				return childLog;
			}
			set
			{
				childLog = value;
			}
		}

		internal int[] IncreaseLine
		{
			get
			{
				return parentData;
			}
			set
			{
				parentData = value;
			}
		}

		internal int[] ProcessDisk
		{
			get
			{
				return childData;
			}
			set
			{
				childData = value;
			}
		}

		internal ImageTree()
		{
			// Default records: the range 0 to 65535 plus one value for the 3-wide table, and the
			// same range plus three values for the 5-wide one. Their lengths set the record width
			// that SaveConnection uses.
			dataLength = new int[3] { 0, 65535, 1000 };
			parentData = new int[5] { 0, 65535, -1000, 500, 880 };
			pathInitialized = new ushort[0];
			previousCancel = true;
		}

		internal bool SearchToolbar(int managerCache, double[] uriCache)
		{
			return SaveConnection(managerCache, uriCache, childLog, dataLength);
		}

		/// <summary>
		/// uriCache needs at least five elements. On a miss the defaults are copied in first.
		/// Element 3 then becomes half the third field of the 3-wide record, so 1000 gives 500.
		/// </summary>
		internal void ViewDisk(int managerCache, double[] uriCache)
		{
			if (!SaveConnection(managerCache, uriCache, childData, parentData))
			{
				double[] handlerInitialized = new double[3];
				SaveConnection(managerCache, handlerInitialized, childLog, dataLength);
				uriCache[3] = handlerInitialized[2] / 2.0;
			}
		}

		/// <summary>
		/// Records must be sorted by range and must not overlap for the search to find them. A
		/// trailing partial record is dropped by the integer division. A match copies the whole
		/// record, bounds included, and returns true. A miss, a null table or an empty table copies
		/// the default and returns false. Example: with {0,31,0, 32,126,600} and code 65, the
		/// middle record 0 fails because 65 &gt; 31, and the middle record 1 matches and copies
		/// {32,126,600}.
		/// </summary>
		internal bool SaveConnection(int managerCache, double[] uriCache, int[] handlerInitialized, int[] cancelPosition)
		{
			int entrySize = cancelPosition.Length;
			bool result = false;
			if (handlerInitialized == null)
			{
				Array.Copy(cancelPosition, uriCache, entrySize);
			}
			else
			{
				int low = 0;
				int high = handlerInitialized.Length / entrySize - 1;
				while (low <= high)
				{
					// Addition binds tighter than the shift, so this computes (low + high) / 2.
					int middle = low + high >> 1;
					if (managerCache < handlerInitialized[entrySize * middle])
					{
						high = middle - 1;
					}
					else if (managerCache > handlerInitialized[entrySize * middle + 1])
					{
						low = middle + 1;
					}
					else
					{
						Array.Copy(handlerInitialized, entrySize * middle, uriCache, 0, entrySize);
						result = true;
						break;
					}
				}
				if (!result)
				{
					Array.Copy(cancelPosition, uriCache, entrySize);
				}
			}
			return result;
		}

		/// <summary>
		/// containerCount must be set, because its ListNetwork is read first, and a null
		/// ListNetwork returns the code unchanged. When dataPosition is set, LoadDirectory and then
		/// ExtractReference remap the code. The result is then swapped for its lastValues entry
		/// when the index lies inside that array.
		/// </summary>
		internal int CloneNetwork(int managerCache)
		{
			if (containerCount.ListNetwork != null)
			{
				if (dataPosition != null)
				{
					managerCache = dataPosition.LoadDirectory(managerCache);
					managerCache = containerCount.ListNetwork.ExtractReference(managerCache);
				}
				if (lastValues != null && managerCache < lastValues.Length && managerCache >= 0)
				{
					return lastValues[managerCache];
				}
				return managerCache;
			}
			return managerCache;
		}
	}
}

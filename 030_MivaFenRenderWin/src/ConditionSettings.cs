/*
 * Answers range lookups against flat integer tables and falls back to default rows when there is
 * no table or no matching range. DeployPath does the search for both table pairs. AllocateStore
 * uses the three-wide pair. DisconnectAspect uses the five-wide pair, and on a miss it patches one
 * value from a three-wide lookup. FreePackage maps an index through the MemoryTable in
 * CheckSelection and the AddinToken of InsertClient, then through the ushort array in
 * ShowMenuItem.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class ConditionSettings
	{
		private int userDataCollection;

		private double urlDisposed;

		private double valuesAvailable;

		private double captionSet;

		private double parentWrapper;

		private double variableHeader;

		private double outputDisposed;

		private ReferenceContext dataList;

		private bool nodeAvailable;

		private bool parentMessage;

		private MemoryTable firstKeywords;

		private MemoryTable activeManager;

		private MemoryTable previousNode;

		private ushort[] urlHandle;

		private ushort[] keywords;

		private int[] syncObjectLength;

		private int[] syncObjectAvailable;

		private int[] logInstance;

		private int[] activeNames;

		internal ConditionSettings()
		{
			// These default rows set the row width DeployPath uses: 3 here and 5 below. Tables
			// assigned to LoadPackage or ReplaceReference must therefore be flattened in rows of
			// the same width.
			this.syncObjectLength = new int[] { 0, unchecked((int)0xffff), 1000 };
			this.logInstance = new int[] { 0, unchecked((int)0xffff), -1000, 500, 880 };
			this.keywords = new ushort[0];
			this.parentMessage = true;
		}

		internal int JoinActivator
		{
			get
			{
				return this.userDataCollection;
			}

			set
			{
				this.userDataCollection = value;
			}
		}

		internal double AddFunction
		{
			get
			{
				return this.urlDisposed;
			}

			set
			{
				this.urlDisposed = value;
			}
		}

		internal double OrderReference
		{
			get
			{
				return this.valuesAvailable;
			}

			set
			{
				this.valuesAvailable = value;
			}
		}

		internal double UnregisterActivator
		{
			get
			{
				return this.captionSet;
			}

			set
			{
				this.captionSet = value;
			}
		}

		internal double ViewStore
		{
			get
			{
				return this.parentWrapper;
			}

			set
			{
				this.parentWrapper = value;
			}
		}

		internal double SaveForm
		{
			get
			{
				return this.variableHeader;
			}

			set
			{
				this.variableHeader = value;
			}
		}

		internal double DisablePartition
		{
			get
			{
				return this.outputDisposed;
			}

			set
			{
				this.outputDisposed = value;
			}
		}

		internal ReferenceContext InsertClient
		{
			get
			{
				return this.dataList;
			}

			set
			{
				this.dataList = value;
			}
		}

		internal bool ShowDialog
		{
			get
			{
				return this.nodeAvailable;
			}

			set
			{
				this.nodeAvailable = value;
			}
		}

		internal bool SplitMenu
		{
			get
			{
				return this.parentMessage;
			}

			set
			{
				this.parentMessage = value;
			}
		}

		internal MemoryTable ClearDirectory
		{
			get
			{
				return this.firstKeywords;
			}

			set
			{
				this.firstKeywords = value;
			}
		}

		internal MemoryTable ShowDockingPane
		{
			get
			{
				return this.activeManager;
			}

			set
			{
				this.activeManager = value;
			}
		}

		internal MemoryTable CheckSelection
		{
			get
			{
				return this.previousNode;
			}

			set
			{
				this.previousNode = value;
			}
		}

		internal ushort[] ShowMenuItem
		{
			get
			{
				return this.urlHandle;
			}

			set
			{
				this.urlHandle = value;
			}
		}

		internal ushort[] IncreaseDeployment
		{
			get
			{
				return this.keywords;
			}

			set
			{
				this.keywords = value;
			}
		}

		internal int[] CloseAssistant
		{
			get
			{
				return this.syncObjectLength;
			}

			set
			{
				this.syncObjectLength = value;
			}
		}

		internal int[] LoadPackage
		{
			get
			{
				return this.syncObjectAvailable;
			}

			set
			{
				this.syncObjectAvailable = value;
			}
		}

		internal int[] CheckDockingPane
		{
			get
			{
				return this.logInstance;
			}

			set
			{
				this.logInstance = value;
			}
		}

		internal int[] ReplaceReference
		{
			get
			{
				return this.activeNames;
			}

			set
			{
				this.activeNames = value;
			}
		}

		internal bool AllocateStore(int userDataCollection, double[] urlDisposed)
		{
			// Searches the LoadPackage table. While that table is null, as it is after
			// construction, the three defaults are copied and false is returned.
			return DeployPath(userDataCollection, urlDisposed, this.syncObjectAvailable, this.syncObjectLength);
		}

		internal void DisconnectAspect(int userDataCollection, double[] urlDisposed)
		{
			// On a miss the five defaults are already in urlDisposed, which needs at least five
			// slots. Only slot 3 is then replaced by half of the third value from the three-wide
			// lookup; with both tables null it becomes 1000 / 2 = 500.
			if (!DeployPath(userDataCollection, urlDisposed, this.activeNames, this.logInstance))
			{
				double[] codingBufferOffsetX10 = new double[3];
				DeployPath(userDataCollection, codingBufferOffsetX10, this.syncObjectAvailable, this.syncObjectLength);
				urlDisposed[3] = codingBufferOffsetX10[2] / 2;
			}
		}

		internal bool DeployPath(int userDataCollection, double[] urlDisposed, int[] valuesAvailable, int[] captionSet)
		{
			// Each row holds an inclusive low bound at offset 0 and a high bound at offset 1. Rows
			// must be sorted by range and must not overlap for the binary search to find the right
			// one.
			int entryLength = captionSet.Length;

			bool foundInTable = false;

			if (valuesAvailable == null)
			{
				Array.Copy(captionSet, urlDisposed, entryLength);
			}
			else
			{
				int low = 0;
				int high = (valuesAvailable.Length / entryLength) - 1;

				// Example with width 3, table {0,10,5, 20,30,7} and key 25: high starts at 1. At
				// mid 0, 25 > 10, so low becomes 1. At mid 1 the key is in range, and 20, 30, 7
				// are copied as doubles.
				while (low <= high)
				{
					int mid = (low + high) >> 1;

					if (userDataCollection < valuesAvailable[entryLength * mid])
					{
						high = mid - 1;
					}
					else if (userDataCollection > valuesAvailable[(entryLength * mid) + 1])
					{
						low = mid + 1;
					}
					else
					{
						Array.Copy(valuesAvailable, entryLength * mid, urlDisposed, 0, entryLength);
						foundInTable = true;
						break;
					}
				}

				if (!foundInTable)
				{
					// A miss still fills urlDisposed, so the caller gets a full row either way and
					// uses the return value only to tell whether it came from the table.
					Array.Copy(captionSet, urlDisposed, entryLength);
				}
			}

			return foundInTable;
		}

		internal int FreePackage(int userDataCollection)
		{
			// InsertClient must be set before calling. When its AddinToken is null, as after a
			// failed ReferenceContext.RegisterOutline, the index comes back unchanged and
			// ShowMenuItem is not read.
			if (this.dataList.DisposeDrive != null)
			{
				if (this.previousNode != null)
				{
					userDataCollection = this.previousNode.RegisterOutline(userDataCollection);
					userDataCollection = (int)this.dataList.DisposeDrive.UpdatePage(userDataCollection);
				}

				// An index outside ShowMenuItem is returned as it is instead of throwing.
				if (this.urlHandle != null && userDataCollection < this.urlHandle.Length && userDataCollection >= 0)
				{
					return this.urlHandle[userDataCollection];
				}

				return userDataCollection;
			}

			return userDataCollection;
		}
	}
}

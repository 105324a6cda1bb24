/*
 * Maps an integer position to a record in range tables by binary search, and holds per-page
 * settings. ListComponent does the search. AllocateActivator searches grpVal with the three-wide
 * selectionIndex as default. ExitToolbox searches initialized with the five-wide nodeAvailable as
 * default, and on a miss uses the grpVal search to fill one slot. DisablePage remaps an index
 * through initNode, valueLength.JoinPage and the verNeed table. The constructor seeds both default
 * records, so lookups work before any table is assigned.
 */
using System;

namespace MivaFen.Render.Win
{

	internal class GroupSet
	{

		internal int QuoteMethod
		{
			get
			{
				return this.nameBadLine;
			}
			set
			{
				this.nameBadLine = value;
			}
		}

		internal double ResolveSelection
		{
			get
			{
				return this.syncObject;
			}
			set
			{
				this.syncObject = value;
			}
		}

		internal double ClearTemplate
		{
			get
			{
				return this.valueIndex;
			}
			set
			{
				this.valueIndex = value;
			}
		}

		internal double RemoveXmlFile
		{
			get
			{
				return this.valueHandle;
			}
			set
			{
				this.valueHandle = value;
			}
		}

		internal double GenerateStore
		{
			get
			{
				return this.typeMask;
			}
			set
			{
				this.typeMask = value;
			}
		}

		internal double NavigateComponent
		{
			get
			{
				return this.selectedIndex;
			}
			set
			{
				this.selectedIndex = value;
			}
		}

		internal double SelectDisk
		{
			get
			{
				return this.actualValue;
			}
			set
			{
				this.actualValue = value;
			}
		}

		internal StreamEventArgs FreeView
		{
			get
			{
				return this.valueLength;
			}
			set
			{
				this.valueLength = value;
			}
		}

		internal bool ToggleReference
		{
			get
			{
				return this.isRed;
			}
			set
			{
				this.isRed = value;
			}
		}

		internal bool SaveIcon
		{
			get
			{
				return this.isRoot;
			}
			set
			{
				this.isRoot = value;
			}
		}

		internal Activator ConnectBookmark
		{
			get
			{
				return this.selectedNode;
			}
			set
			{
				this.selectedNode = value;
			}
		}

		internal Activator TogglePath
		{
			get
			{
				return this.actualIndex;
			}
			set
			{
				this.actualIndex = value;
			}
		}

		internal Activator ListTextFile
		{
			get
			{
				return this.initNode;
			}
			set
			{
				this.initNode = value;
			}
		}

		internal ushort[] FreeSelection
		{
			get
			{
				return this.verNeed;
			}
			set
			{
				this.verNeed = value;
			}
		}

		internal ushort[] SearchConfig
		{
			get
			{
				return this.SelClient;
			}
			set
			{
				this.SelClient = value;
			}
		}

		internal int[] EnableDevice
		{
			get
			{
				return this.selectionIndex;
			}
			set
			{
				this.selectionIndex = value;
			}
		}

		internal int[] ChangePlugin
		{
			get
			{
				return this.grpVal;
			}
			set
			{
				this.grpVal = value;
			}
		}

		internal int[] EditFunction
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

		internal int[] ShowToolbox
		{
			get
			{
				return this.initialized;
			}
			set
			{
				this.initialized = value;
			}
		}

		internal GroupSet()
		{
            // Default three-wide record: a range of 0 to 0xFFFF followed by one value; its length
            // fixes the record width for grpVal lookups.
            selectionIndex = new int[] { 0x0000, 0xFFFF, 1000 };
            // Default five-wide record for the initialized table; its fourth entry, 500, equals
            // what ExitToolbox writes when both searches miss.
            nodeAvailable = new int[] { 0x0000, 0xFFFF, -1000, 500, 880 };
			this.SelClient = new ushort[0];
            isRoot = true;
		}

		private int nameBadLine;
		private double syncObject;
		private double valueIndex;
		private double valueHandle;
		private double typeMask;
		private double selectedIndex;
		private double actualValue;
		private StreamEventArgs valueLength;
		private bool isRed;
		private bool isRoot;
		private Activator selectedNode;
		private Activator actualIndex;
		private Activator initNode;
		private ushort[] verNeed;

		private ushort[] SelClient;
		private int[] selectionIndex;

		private int[] grpVal;

		private int[] nodeAvailable;

		private int[] initialized;

		/**
		 * Computes rgb for the specified position
		 */
		internal bool AllocateActivator(int y, double[] matrix3x2)
		{
            // With the default selectionIndex, records are three ints wide, so matrix3x2 needs at
            // least three slots.
            return ListComponent(y, matrix3x2, this.grpVal, this.selectionIndex);
		}

		internal void ExitToolbox(int y, double[] matrix3x2)
		{
            // On a miss, matrix3x2 already holds the nodeAvailable defaults, and only slot 3 is
            // then replaced.
            if (!ListComponent(y, matrix3x2, this.initialized, this.nodeAvailable))
			{
                double[] rgb_tmp = new double[3];
                bool hasAlias = ListComponent(y, rgb_tmp, this.grpVal, this.selectionIndex);
                // Example: with no grpVal match, rgb_tmp becomes 0, 65535, 1000, so slot 3 gets
                // 500.
                matrix3x2[3] = rgb_tmp[2] / 2;
			}
			return;
		}

		/**
		 * Computes rgb for specified position
		 */
		internal bool ListComponent(int y, double[] matrix3x2, int[] directions, int[] defaultDirections)
		{
			// Each record in directions is as wide as the default record; entries 0 and 1 are an
			// inclusive lower and upper bound on y, and records must be sorted by range without
			// overlap for the search to hold.
			int step = defaultDirections.Length;
			bool exactMatch = false;
			if (directions == null)
			{
				Array.Copy(defaultDirections, matrix3x2, step);
				return exactMatch;
			}
			int low = 0;
			// Counts whole records, ignoring trailing ints that do not fill one; an empty table
			// gives high = -1, which skips the loop.
			int high = (((directions.Length / step) - 1));
			while (low <= high)
			{
				int mid = (low + high) >> 1;
				if (y < directions[step * mid])
				{
					 // target < direction[mid]
					high = mid - 1;
					continue;
				}
				if (y > directions[(step * mid) + 1])
				{
					 // target > direction[mid]
					low = mid + 1;
					continue;
				}
				// Copies the whole matched record, bounds included, to the start of matrix3x2;
				// Array.Copy widens each int to a double.
				Array.Copy(directions, step * mid, matrix3x2, 0, step);
				exactMatch = true;
				break;
			}
			if (!exactMatch)
			{
				Array.Copy(defaultDirections, matrix3x2, step);
			}
			return exactMatch;
		}

		internal int DisablePage(int y)
		{
			// valueLength must be set before this call because its JoinPage is read first; with no
			// JoinPage the index passes through unchanged.
			if (this.valueLength.JoinPage == null)
			{
				return y;
			}
			if (this.initNode != null)
			{
				y = this.initNode.ShowPage(y);
				y = this.valueLength.JoinPage.RemoveDatabase(y);
			}
			// A null verNeed, or a negative or too-large index, returns the mapped index itself
			// instead of a table entry.
			if ((this.verNeed != null) && (y < this.verNeed.Length) && (y >= 0))
			{
				return this.verNeed[y];
			}
			return y;
		}

	}

}

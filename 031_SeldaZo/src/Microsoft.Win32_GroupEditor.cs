/*
 * Holds per-group settings and looks up per-position rows of values in flat range tables, falling
 * back to default rows when no range matches. CopyForm does that lookup by binary search.
 * AttachBitmap uses the lineSet table with the three-value defaults, while ChangeVector uses the
 * messageEnabled table with the five-value defaults and derives one value from the lineSet row
 * when that lookup misses. SelectSolution maps a position through currentNames, the site's
 * AddinScope and then the valuesDisposed table, but only when the PrintDrive site has an
 * AddinScope.
 */
using System;

namespace SeldaZo
{
	internal class GroupEditor
	{
		private int logPosition;
		private double managerInitialized;
		private double pathHeader;
		private double firstWindow;
		private double lockMap;
		private double generatorDisposed;
		private double nextPath;
		private SelectionSite addressInstance;
		private bool filterMap;
		private bool nextReason;
		private NodeInvoker nextHandler;
		private NodeInvoker keywordsList;
		private NodeInvoker currentNames;
		private ushort[] valuesDisposed;
		private ushort[] caption;
		private int[] pathHandle;
		private int[] lineSet;
		private int[] uriHeader;
		private int[] messageEnabled;

		internal GroupEditor()
		{
			// Default rows whose first two values span the whole 0 to 65535 range; lineSet and
			// messageEnabled stay null until assigned, so lookups before then return these
			// defaults and report a miss.
			this.pathHandle = new int[3] { 0, 65535, 1000 };
			// The fourth default, 500, is half of the third value 1000 in the three-value
			// defaults, the same relation ChangeVector derives on a miss.
			this.uriHeader = new int[5] { 0, 65535, -1000, 500, 880 };
			this.caption = new ushort[0];
			this.nextReason = true;
		}

		internal int OrderContext
		{
			get
			{
				return this.logPosition;
			}
			set
			{
				this.logPosition = value;
			}
		}

		internal double CleanBuilder
		{
			get
			{
				return this.managerInitialized;
			}
			set
			{
				this.managerInitialized = value;
			}
		}

		internal double BuildResource
		{
			get
			{
				return this.pathHeader;
			}
			set
			{
				this.pathHeader = value;
			}
		}

		internal double FindPage
		{
			get
			{
				return this.firstWindow;
			}
			set
			{
				this.firstWindow = value;
			}
		}

		internal double UncheckEditor
		{
			get
			{
				return this.lockMap;
			}
			set
			{
				this.lockMap = value;
			}
		}

		internal double ReduceNode
		{
			get
			{
				return this.generatorDisposed;
			}
			set
			{
				this.generatorDisposed = value;
			}
		}

		internal double ReduceMenuItem
		{
			get
			{
				return this.nextPath;
			}
			set
			{
				this.nextPath = value;
			}
		}

		internal SelectionSite PrintDrive
		{
			get
			{
				return this.addressInstance;
			}
			set
			{
				this.addressInstance = value;
			}
		}

		internal bool ViewXmlFile
		{
			get
			{
				return this.filterMap;
			}
			set
			{
				this.filterMap = value;
			}
		}

		internal bool ViewAspect
		{
			get
			{
				return this.nextReason;
			}
			set
			{
				this.nextReason = value;
			}
		}

		internal NodeInvoker FindSymbol
		{
			get
			{
				return this.nextHandler;
			}
			set
			{
				this.nextHandler = value;
			}
		}

		internal NodeInvoker DetachOutline
		{
			get
			{
				return this.keywordsList;
			}
			set
			{
				this.keywordsList = value;
			}
		}

		internal NodeInvoker DisablePackage
		{
			get
			{
				return this.currentNames;
			}
			set
			{
				this.currentNames = value;
			}
		}

		internal ushort[] ResolveSelection
		{
			get
			{
				return this.valuesDisposed;
			}
			set
			{
				this.valuesDisposed = value;
			}
		}

		internal ushort[] UncheckMethod
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		internal int[] ToggleToolbar
		{
			get
			{
				return this.pathHandle;
			}
			set
			{
				this.pathHandle = value;
			}
		}

		internal int[] RebuildTeltanex
		{
			get
			{
				return this.lineSet;
			}
			set
			{
				this.lineSet = value;
			}
		}

		internal int[] HideAddin
		{
			get
			{
				return this.uriHeader;
			}
			set
			{
				this.uriHeader = value;
			}
		}

		internal int[] CheckPath
		{
			get
			{
				return this.messageEnabled;
			}
			set
			{
				this.messageEnabled = value;
			}
		}

		internal bool AttachBitmap(int logPosition, double[] managerInitialized)
		{
			return this.CopyForm(logPosition, managerInitialized, this.lineSet, this.pathHandle);
		}

		internal void ChangeVector(int logPosition, double[] managerInitialized)
		{
			// The output array must hold at least five values, since the five-value default row is
			// copied on a miss and index 3 is then written.
			if (!this.CopyForm(logPosition, managerInitialized, this.messageEnabled, this.uriHeader))
			{
				// On a miss the fourth value becomes half the third value of the lineSet row for
				// the same position; a lineSet row {32,126,600} gives 300, and with no lineSet
				// match it is 1000 / 2 = 500.
				double[] metrics = new double[3];
				this.CopyForm(logPosition, metrics, this.lineSet, this.pathHandle);
				managerInitialized[3] = metrics[2] / 2d;
			}
		}

		internal bool CopyForm(int logPosition, double[] managerInitialized, int[] pathHeader, int[] firstWindow)
		{
			// Each table is a flat int array of rows this long, where a row's first two values are
			// the inclusive low and high bounds of a position range; the fallback array's length
			// sets the row length.
			int entrySize = firstWindow.Length;
			bool found = false;

			if (pathHeader == null)
			{
				Array.Copy(firstWindow, managerInitialized, entrySize);
			}
			else
			{
				int low = 0;
				int high = pathHeader.Length / entrySize - 1;
				// The search needs rows sorted by bounds and not overlapping. With rows {0,31,500,
				// 32,126,600} and position 40: high = 1, middle 0 gives 40 > 31 so low = 1, then
				// middle 1 matches and 32,126,600 is copied.
				while (low <= high)
				{
					int middle = (low + high) >> 1;
					if (logPosition < pathHeader[entrySize * middle])
					{
						high = middle - 1;
					}
					else if (logPosition > pathHeader[entrySize * middle + 1])
					{
						low = middle + 1;
					}
					else
					{
						// The int values are widened into the double output, which must be at
						// least one row long.
						Array.Copy(pathHeader, entrySize * middle, managerInitialized, 0, entrySize);
						found = true;
						break;
					}
				}

				if (!found)
				{
					Array.Copy(firstWindow, managerInitialized, entrySize);
				}
			}

			return found;
		}

		internal int SelectSolution(int logPosition)
		{
			// PrintDrive must be set before this is called, since its BatchBuildPage is read
			// first.
			if (this.addressInstance.BatchBuildPage != null)
			{
				if (currentNames != null)
				{
					logPosition = currentNames.UncheckGroup(logPosition);
					logPosition = this.addressInstance.BatchBuildPage.HideMenu(logPosition);
				}

				// A position outside valuesDisposed, including a negative result of the mappings,
				// is returned as it stands.
				if (this.valuesDisposed != null && logPosition < this.valuesDisposed.Length && logPosition >= 0)
					return this.valuesDisposed[logPosition];

				return logPosition;
			}
			return logPosition;
		}
	}
}

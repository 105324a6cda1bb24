/*
 * Holds a set of plain settings properties plus range tables that map an integer code to a row of
 * values. ReplaceWindow and ExitResource both go through ReplaceActivator, and each pairs a sorted
 * flat table with a default row whose length sets the row width. SearchConfig translates a code in
 * up to three steps: through the DiskType in CheckStore, then through the InsertPane context, then
 * through the LoadDeployment lookup array.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DockingPaneCollection
	{
		private int windowList;
		private double keywordsInstance;

		private double log;

		private double rootSession;

		private double captionAvailable;

		private double generatorToken;

		private double fontList;

		private NodeContext optionsCache;

		private bool managerCache;

		private bool lockMap = true;

		private DiskType valuesHeader;

		private DiskType lastAddress;

		private DiskType versionID;

		private ushort[] namesInitialized;

		private ushort[] lineEnabled = new ushort[0];

		/// <summary>
		/// Default row for the width-3 table in childUrl. Its length fixes how many ints form one
		/// row of that table.
		/// </summary>
		private int[] outputLength = new int[]
		{
			0,
			65535,
			1000
		};

		private int[] childUrl;

		/// <summary>
		/// Default row for the width-5 table in outputID. ExitResource uses it when that table has
		/// no match.
		/// </summary>
		private int[] idHeader = new int[]
		{
			0,
			65535,
			-1000,
			500,
			880
		};

		private int[] outputID;
		internal int GenerateCondition
		{
			get
			{
				return this.windowList;
			}
			set
			{
				this.windowList = value;
			}
		}
		internal double ToggleImage
		{
			get
			{
				return this.keywordsInstance;
			}
			set
			{
				this.keywordsInstance = value;
			}
		}
		internal double SplitFunction
		{
			get
			{
				return this.log;
			}
			set
			{
				this.log = value;
			}
		}
		internal double UpdateFunction
		{
			get
			{
				return this.rootSession;
			}
			set
			{
				this.rootSession = value;
			}
		}
		internal double CloseAssembly
		{
			get
			{
				return this.captionAvailable;
			}
			set
			{
				this.captionAvailable = value;
			}
		}
		internal double GenerateBitmap
		{
			get
			{
				return this.generatorToken;
			}
			set
			{
				this.generatorToken = value;
			}
		}
		internal double SplitCondition
		{
			get
			{
				return this.fontList;
			}
			set
			{
				this.fontList = value;
			}
		}
		internal NodeContext InsertPane
		{
			get
			{
				return this.optionsCache;
			}
			set
			{
				this.optionsCache = value;
			}
		}
		internal bool LoadControl
		{
			get
			{
				return this.managerCache;
			}
			set
			{
				this.managerCache = value;
			}
		}
		internal bool PublishTextFile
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
		internal DiskType ResolveDirectory
		{
			get
			{
				return this.valuesHeader;
			}
			set
			{
				this.valuesHeader = value;
			}
		}
		internal DiskType OrderStream
		{
			get
			{
				return this.lastAddress;
			}
			set
			{
				this.lastAddress = value;
			}
		}
		internal DiskType CheckStore
		{
			get
			{
				return this.versionID;
			}
			set
			{
				this.versionID = value;
			}
		}
		internal ushort[] LoadDeployment
		{
			get
			{
				return this.namesInitialized;
			}
			set
			{
				this.namesInitialized = value;
			}
		}
		internal ushort[] SearchBitmap
		{
			get
			{
				return this.lineEnabled;
			}
			set
			{
				this.lineEnabled = value;
			}
		}
		internal int[] UnregisterServer
		{
			get
			{
				return this.outputLength;
			}
			set
			{
				this.outputLength = value;
			}
		}
		internal int[] ShowAssembly
		{
			get
			{
				return this.childUrl;
			}
			set
			{
				this.childUrl = value;
			}
		}
		internal int[] ReduceTreeNode
		{
			get
			{
				return this.idHeader;
			}
			set
			{
				this.idHeader = value;
			}
		}
		internal int[] QuoteCondition
		{
			get
			{
				return this.outputID;
			}
			set
			{
				this.outputID = value;
			}
		}
		internal bool ReplaceWindow(int windowList, double[] keywordsInstance)
		{
			return this.ReplaceActivator(windowList, keywordsInstance, this.childUrl, this.outputLength);
		}
		internal void ExitResource(int windowList, double[] keywordsInstance)
		{
			// On a miss, keywordsInstance already holds the idHeader defaults, so only element 3
			// is replaced. It becomes half the third value of the childUrl lookup: for example,
			// the default 1000 gives 500.0. The caller's array needs at least five elements.
			if (!this.ReplaceActivator(windowList, keywordsInstance, this.outputID, this.idHeader))
			{
				double[] array = new double[3];
				bool flag = this.ReplaceActivator(windowList, array, this.childUrl, this.outputLength);
				keywordsInstance[3] = array[2] / 2.0;
			}
		}
		internal bool ReplaceActivator(int windowList, double[] keywordsInstance, int[] log, int[] rootSession)
		{
			// Each table row is num ints long and starts with an inclusive low bound and high
			// bound. Rows must be sorted by low bound and must not overlap for the binary search
			// to land on the right one.
			int num = rootSession.Length;
			bool result = false;
			if (log == null)
			{
				Array.Copy(rootSession, keywordsInstance, num);
			}
			else
			{
				int num2 = 0;
				// num3 is the last row index. Example with num 3 and six ints holding rows for
				// 0..99 and 200..299, looking up 250: row 1 is checked first and matches, so it is
				// copied. Looking up 50 instead: row 1's low bound fails, so num3 becomes 0, and
				// row 0 then matches.
				int num3 = log.Length / num - 1;
				while (num2 <= num3)
				{
					int num4 = num2 + num3 >> 1;
					if (windowList < log[num * num4])
					{
						num3 = num4 - 1;
					}
					else
					{
						if (windowList <= log[num * num4 + 1])
						{
							Array.Copy(log, num * num4, keywordsInstance, 0, num);
							result = true;
							break;
						}
						num2 = num4 + 1;
					}
				}
				// When no row matches, the default row is copied and false is returned.
				if (!result)
				{
					Array.Copy(rootSession, keywordsInstance, num);
				}
			}
			return result;
		}
		internal int SearchConfig(int windowList)
		{
			// Reads CleanDrive from optionsCache, so InsertPane must be set before this is called.
			// Without CleanDrive the code is returned unchanged.
			if (this.optionsCache.CleanDrive != null)
			{
				if (this.versionID != null)
				{
					windowList = this.versionID.ResolvePartition(windowList);
					windowList = this.optionsCache.CleanDrive.ViewContext(windowList);
				}
				// A negative code, or one past the end of the array, is not indexed. It is
				// returned as mapped so far.
				if (this.namesInitialized != null && windowList < this.namesInitialized.Length && windowList >= 0)
				{
					return (int)this.namesInitialized[windowList];
				}
				return windowList;
			}
			else
			{
				return windowList;
			}
		}
	}
}

/*
 * Looks up parameter records in flat, range-keyed integer tables and maps integer codes through
 * optional translation steps. Each table is a run of fixed-width records whose first two entries
 * are an inclusive low and high bound. CleanDeployment binary-searches a table and copies the
 * matching record, or a default record, into the caller's array. ListPackage queries a three-wide
 * table, and RemoveStore a five-wide one whose miss path borrows half of the third field from the
 * three-wide lookup. AttachIcon is separate and reads the shared project context and ushort lookup
 * array.
 */
using System;

namespace SeldaZo
{
	internal class DomainSerializer
	{
		internal DomainSerializer()
		{
			// The default bounds 0 to 65535 cover every ushort value, and each default array's
			// length sets the record width for its table.
			this.ExitReference = new int[] { 0, 65535, 1000 };
			this.InsertStub = new int[] { 0, 65535, -1000, 500, 880 };
			this.PrintDeployment = new ushort[] { };
			this.PublishAssembly = true;
		}
		internal int LoadXmlFile { get { return this.previousName; } set { this.previousName = value; } }
		internal double AllocateBitmap { get { return this.nextLog; } set { this.nextLog = value; } }
		internal double TestVector { get { return this.versionList; } set { this.versionList = value; } }
		internal double ResolveTemplate { get { return this.lockAvailable; } set { this.lockAvailable = value; } }
		internal double EditStore { get { return this.lockInstance; } set { this.lockInstance = value; } }
		internal double CloneStore { get { return this.rootValues; } set { this.rootValues = value; } }
		internal double ChangeActivity { get { return this.outputLength; } set { this.outputLength = value; } }
		internal ProjectContext BuildProject { get { return this.wrapperMap; } set { this.wrapperMap = value; } }
		internal bool RemoveRegistry { get { return this.outputDisposed; } set { this.outputDisposed = value; } }
		internal bool PublishAssembly { get { return this.fontCollection; } set { this.fontCollection = value; } }
		internal AddinType AttachNode { get { return this.queryInitialized; } set { this.queryInitialized = value; } }
		internal AddinType OpenMenuItem { get { return this.keywordsSet; } set { this.keywordsSet = value; } }
		internal AddinType UncheckTeltanex { get { return this.colorEnabled; } set { this.colorEnabled = value; } }
		internal ushort[] CloneNetwork { get { return this.currentNode; } set { this.currentNode = value; } }
		internal ushort[] PrintDeployment { get { return this.idList; } set { this.idList = value; } }
		internal int[] ExitReference { get { return this.fontMap; } set { this.fontMap = value; } }
		internal int[] CheckFile { get { return this.userDataDisposed; } set { this.userDataDisposed = value; } }
		internal int[] InsertStub { get { return this.nextPath; } set { this.nextPath = value; } }
		internal int[] IncreaseVector { get { return this.childWrapper; } set { this.childWrapper = value; } }
		/// <summary>
		/// Uses ExitReference as the default record, so nextLog needs at least three slots.
		/// </summary>
		internal bool ListPackage(int previousName, double[] nextLog)
		{
			return this.CleanDeployment(previousName, nextLog, this.userDataDisposed, this.fontMap);
		}
		internal void RemoveStore(int previousName, double[] nextLog)
		{
			// On a miss, nextLog already holds the five-wide default before slot 3 is overwritten
			// below; nextLog needs at least five slots.
			if (!this.CleanDeployment(previousName, nextLog, this.childWrapper, this.nextPath))
			{
				var fallback = new double[3];
				this.CleanDeployment(previousName, fallback, this.userDataDisposed, this.fontMap);
				// With the default three-wide record, fallback[2] is 1000, so slot 3 becomes 500.
				nextLog[3] = (fallback[2] / 2);
			}
		}
		/// <summary>
		/// Records must be sorted by bounds and must not overlap for the binary search to find a
		/// match.
		/// </summary>
		internal bool CleanDeployment(int previousName, double[] nextLog, int[] versionList, int[] lockAvailable)
		{
			int t = lockAvailable.Length;
			bool found = false;
			if (versionList == null)
			{
				Array.Copy(lockAvailable, nextLog, t);
			}
			else
			{
				int L = 0;
				// A trailing partial record is ignored, and an empty table gives U = -1, so the
				// default is copied.
				int U = (versionList.Length / t) - 1;
				while (L <= U)
				{
					int C = (L + U) >> 1;
					if (previousName < versionList[t * C])
					{
						U = C - 1;
						continue;
					}
					if (previousName > versionList[(t * C) + 1])
					{
						L = C + 1;
						continue;
					}

					// For example, with width 3 and table {0,99,5, 100,199,7}, a key of 150 moves
					// L to 1 and then matches, copying {100,199,7}.
					Array.Copy(versionList, t * C, nextLog, 0, t);
					found = true;
					break;
				}
				if (!found)
				{
					Array.Copy(lockAvailable, nextLog, t);
				}
			}

			return found;
		}

		
		/// <summary>
		/// BuildProject must be set. The mapping steps run only when it has a LoadEditor.
		/// </summary>
		internal int AttachIcon(int previousName)
		{
			if (this.wrapperMap.LoadEditor != null)
			{
				if (this.colorEnabled != null)
				{
					previousName = this.colorEnabled.ChangePage(previousName);
					previousName = this.wrapperMap.LoadEditor.DeleteImage(previousName);
				}
				
				// An out-of-range or negative code passes through unchanged instead of indexing
				// the array.
				if (this.currentNode != null && previousName < this.currentNode.Length && previousName >= 0)
				{
					return this.currentNode[previousName];
				}
				else
				{
					return previousName;
				}

			}
			
			return previousName;
		}
		
		private int previousName;
		private double nextLog;
		private double versionList;
		private double lockAvailable;
		private double lockInstance;
		private double rootValues;
		private double outputLength;
		private ProjectContext wrapperMap;
		private bool outputDisposed;
		private bool fontCollection;
		private AddinType queryInitialized;
		private AddinType keywordsSet;
		private AddinType colorEnabled;
		private ushort[] currentNode;
		private ushort[] idList;
		private int[] fontMap;
		private int[] userDataDisposed;
		private int[] nextPath;
		private int[] childWrapper;

	}
}

/*
 * Holds per-source metric settings and lookup tables, and answers range lookups and code-to-glyph
 * mapping. RemoveResource is a binary search over a flat array of fixed-size records;
 * DeleteBookmark and OrderEmulator choose which record table and default record it uses.
 * QuoteBitmap maps a code through the ConditionAttribute, the SolutionEditor held by InsertAction
 * and the UncheckAddin array, and InsertAction must be set before calling it.
 */
using System;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class XmlFileQueue
	{
		private int userDataAvailable;
		private double userDataInitialized;
		private double valuesAvailable;
		private double colorHandle;
		private double timerDisposed;
		private double activePath;
		private double rootHandler;
		private ActionEventArgs urlMap;
		private bool firstVersion;
		private bool syncObjectID;
		private ConditionAttribute wrapperSet;
		private ConditionAttribute variableInstance;
		private ConditionAttribute queryInstance;
		private ushort[] namesCache;
		private ushort[] optionsCount;
		private int[] namesID;
		private int[] activeName;
		private int[] categoryLength;
		private int[] outputToken;

		internal XmlFileQueue()
		{
			// Default records used when a lookup misses: a 3-entry record for ChangeFunction
			// lookups and a 5-entry record for GenerateComponent lookups, each starting with a low
			// bound of 0 and a high bound of 0xFFFF.
			this.namesID = new int[] { 0, 0xFFFF, 1000 };
			this.categoryLength = new int[] { 0, 0xFFFF, -1000, 500, 880 };
			this.optionsCount = new ushort[] { };
			this.syncObjectID = true;
		}

		internal int PrintToolbar
		{
			get { return userDataAvailable; }
			set { userDataAvailable = value; }
		}

		internal double SortAction
		{
			get { return userDataInitialized; }
			set { userDataInitialized = value; }
		}

		internal double ReplaceBuilder
		{
			get { return valuesAvailable; }
			set { valuesAvailable = value; }
		}

		internal double FormatQueue
		{
			get { return colorHandle; }
			set { colorHandle = value; }
		}

		internal double SortPackage
		{
			get { return timerDisposed; }
			set { timerDisposed = value; }
		}

		internal double IncreaseFunction
		{
			get { return activePath; }
			set { activePath = value; }
		}

		internal double BuildBuilder
		{
			get { return rootHandler; }
			set { rootHandler = value; }
		}

		internal ActionEventArgs InsertAction
		{
			get { return urlMap; }
			set { urlMap = value; }
		}

		internal bool CloneNetwork
		{
			get { return firstVersion; }
			set { firstVersion = value; }
		}

		internal bool SortTextFile
		{
			get { return syncObjectID; }
			set { syncObjectID = value; }
		}

		internal ConditionAttribute TestPackage
		{
			get { return wrapperSet; }
			set { wrapperSet = value; }
		}

		internal ConditionAttribute DeployTreeNode
		{
			get { return variableInstance; }
			set { variableInstance = value; }
		}

		internal ConditionAttribute RebuildPartition
		{
			get { return queryInstance; }
			set { queryInstance = value; }
		}

		internal ushort[] UncheckAddin
		{
			get { return namesCache; }
			set { namesCache = value; }
		}

		internal ushort[] OpenMenu
		{
			get { return optionsCount; }
			set { optionsCount = value; }
		}

		internal int[] HideServer
		{
			get { return namesID; }
			set { namesID = value; }
		}

		internal int[] ChangeFunction
		{
			get { return activeName; }
			set { activeName = value; }
		}

		internal int[] UncheckSymbol
		{
			get { return categoryLength; }
			set { categoryLength = value; }
		}

		internal int[] GenerateComponent
		{
			get { return outputToken; }
			set { outputToken = value; }
		}

		internal bool DeleteBookmark(int userDataAvailable, double[] userDataInitialized)
		{
			return (this.RemoveResource(userDataAvailable, userDataInitialized, this.activeName, this.namesID));
		}

		/// <summary>
		/// On a miss in GenerateComponent the 5-entry default is copied in, then slot 3 is replaced
		/// by half of the third value from the 3-entry lookup. With both tables null this gives
		/// 1000 / 2 = 500. The output array needs at least five elements.
		/// </summary>
		internal void OrderEmulator(int userDataAvailable, double[] userDataInitialized)
		{
			if (!this.RemoveResource(userDataAvailable, userDataInitialized, this.outputToken, this.categoryLength))
			{
				double[] valuesAvailable = new double[3];
				bool colorHandle = this.RemoveResource(userDataAvailable, valuesAvailable, this.activeName, this.namesID);
				userDataInitialized[3] = valuesAvailable[2] / 2.0;
			}
		}

		/// <summary>
		/// The record size comes from the default array's length. Records must be sorted by their
		/// first value, and each record's first two values are the inclusive low and high of its
		/// range. For example, with size 3 and table {0,9,5, 10,19,7}, code 12 matches the second
		/// record and copies 10,19,7. A null table or a miss copies the default and returns false.
		/// </summary>
		internal bool RemoveResource(int userDataAvailable, double[] userDataInitialized, int[] valuesAvailable, int[] colorHandle)
		{
			int timerDisposed = colorHandle.Length;
			bool activePath = false;
			if (valuesAvailable == null)
			{
				Array.Copy(colorHandle, userDataInitialized, timerDisposed);
			}
			else
			{
				int rootHandler = 0;
				// Index of the last whole record, so entries past the last multiple of the record
				// size are never reached.
				int urlMap = valuesAvailable.Length / timerDisposed - 1;
				while (rootHandler <= urlMap)
				{
					int firstVersion = (rootHandler + urlMap) >> 1;
					if (userDataAvailable < valuesAvailable[timerDisposed * firstVersion])
					{
						urlMap = firstVersion - 1;
					}
					else if (userDataAvailable > valuesAvailable[timerDisposed * firstVersion + 1])
					{
						rootHandler = firstVersion + 1;
					}
					else
					{
						Array.Copy(valuesAvailable, timerDisposed * firstVersion, userDataInitialized, 0, timerDisposed);
						activePath = true;
						break;
					}
				}
				if (!activePath)
				{
					Array.Copy(colorHandle, userDataInitialized, timerDisposed);
				}
			}
			return (activePath);
		}

		/// <summary>
		/// Without an editor the code is returned as it came in. With a ConditionAttribute the code
		/// is first remapped and passed through LoadForm. The result then indexes UncheckAddin when
		/// it falls inside that array; otherwise it is returned unchanged.
		/// </summary>
		internal int QuoteBitmap(int userDataAvailable)
		{
			if (urlMap.RegisterQueue != null)
			{
				if (queryInstance != null)
				{
					userDataAvailable = queryInstance.SortEditor(userDataAvailable);
					userDataAvailable = urlMap.RegisterQueue.LoadForm(userDataAvailable);
				}

				if (namesCache != null && userDataAvailable < namesCache.Length && userDataAvailable >= 0)
				{
					return namesCache[userDataAvailable];
				}
				else
				{
					return userDataAvailable;
				}
			}
			else
			{
				return userDataAvailable;
			}
		}
	}
}

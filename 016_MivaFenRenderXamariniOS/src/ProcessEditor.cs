/*
 * Maps integer codes to numeric records and to output codes. UpdateXmlFile is the shared lookup: a
 * binary search over a flat, sorted table of fixed-size records, with a defaults array as the
 * fallback. ChangePane and DetachXmlFile call it with the 3-wide ReplaceReference and 5-wide
 * UpdateMethod tables and the defaults set in the constructor. SaveResource separately remaps a
 * code through AllocateTreeNode, the OpenContext loader of RegisterImage and the ClearPane array.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProcessEditor
	{
		private int activeValues;

		private double urlDisposed;

		private double keywordsMap;

		private double versionSet;

		private double valuesLength;

		private double nextData;

		private double variable;

		private ConditionOptions handlerInstance;

		private bool namesSet;

		private bool lastUrl;

		private LineToken variableAvailable;

		private LineToken addressCount;

		private LineToken filterHandle;

		private ushort[] idCollection;

		private ushort[] childReason;

		private int[] queryInstance;

		private int[] timerID;

		private int[] userDataCache;

		private int[] keywordsID;

		internal int SaveProcess
		{
			get
			{
				return activeValues;
			}
			set
			{
				activeValues = value;
			}
		}

		internal double BatchBuildEditor
		{
			get
			{
				return urlDisposed;
			}
			set
			{
				urlDisposed = value;
			}
		}

		internal double JoinLine
		{
			get
			{
				return keywordsMap;
			}
			set
			{
				keywordsMap = value;
			}
		}

		internal double HideServer
		{
			get
			{
				return versionSet;
			}
			set
			{
				versionSet = value;
			}
		}

		internal double ClearConfig
		{
			get
			{
				return valuesLength;
			}
			set
			{
				valuesLength = value;
			}
		}

		internal double ListAddin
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

		internal double RemoveTemplate
		{
			get
			{
				return variable;
			}
			set
			{
				variable = value;
			}
		}

		internal ConditionOptions RegisterImage
		{
			get
			{
				return handlerInstance;
			}
			set
			{
				handlerInstance = value;
			}
		}

		internal bool InsertOutline
		{
			get
			{
				return namesSet;
			}
			set
			{
				namesSet = value;
			}
		}

		internal bool GeneratePlugin
		{
			get
			{
				return lastUrl;
			}
			set
			{
				lastUrl = value;
			}
		}

		internal LineToken DeleteBookmark
		{
			get
			{
				return variableAvailable;
			}
			set
			{
				variableAvailable = value;
			}
		}

		internal LineToken GenerateDeployment
		{
			get
			{
				return addressCount;
			}
			set
			{
				addressCount = value;
			}
		}

		internal LineToken AllocateTreeNode
		{
			get
			{
				return filterHandle;
			}
			set
			{
				filterHandle = value;
			}
		}

		internal ushort[] ClearPane
		{
			get
			{
				return idCollection;
			}
			set
			{
				idCollection = value;
			}
		}

		internal ushort[] NavigateStore
		{
			get
			{
				return childReason;
			}
			set
			{
				childReason = value;
			}
		}

		internal int[] ExitDrive
		{
			get
			{
				return queryInstance;
			}
			set
			{
				queryInstance = value;
			}
		}

		internal int[] ReplaceReference
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal int[] BuildAction
		{
			get
			{
				return userDataCache;
			}
			set
			{
				userDataCache = value;
			}
		}

		internal int[] UpdateMethod
		{
			get
			{
				return keywordsID;
			}
			set
			{
				keywordsID = value;
			}
		}

		/// <summary>
		/// These are the fallback records for lookups: three values for ReplaceReference misses and
		/// five for UpdateMethod misses, and the first two values of each span codes 0 to 65535.
		/// </summary>
		internal ProcessEditor()
		{
			queryInstance = new int[3] { 0, 65535, 1000 };
			userDataCache = new int[5] { 0, 65535, -1000, 500, 880 };
			childReason = new ushort[0];
			lastUrl = true;
		}

		internal bool ChangePane(int code, double[] result)
		{
			return UpdateXmlFile(code, result, timerID, queryInstance);
		}

		/// <summary>
		/// On a miss the 5-value defaults are already in result, and slot 3 is then replaced by
		/// half the third value of the 3-wide lookup. With no ReplaceReference table that value is
		/// 1000, which gives 500, so result needs at least five slots.
		/// </summary>
		internal void DetachXmlFile(int code, double[] result)
		{
			if (!UpdateXmlFile(code, result, keywordsID, userDataCache))
			{
				double[] widthEntry = new double[3];
				UpdateXmlFile(code, widthEntry, timerID, queryInstance);
				result[3] = widthEntry[2] / 2.0;
			}
		}

		/// <summary>
		/// Each record has defaults.Length ints, and its first two are the inclusive low and high
		/// codes it covers; records must be sorted by range and must not overlap for the search to
		/// find them. Example with width 3, ranges {10,20,500,30,40,600} and code 35: high starts
		/// at 1; at middle 0, 35 is above 20, so low becomes 1; middle 1 covers 35, so {30,40,600}
		/// is copied to result and true is returned.
		/// </summary>
		internal bool UpdateXmlFile(int code, double[] result, int[] ranges, int[] defaults)
		{
			int entrySize = defaults.Length;
			bool found = false;
			if (ranges == null)
			{
				Array.Copy(defaults, result, entrySize);
			}
			else
			{
				int low = 0;
				int high = ranges.Length / entrySize - 1;
				while (low <= high)
				{
					int middle = (low + high) >> 1;
					if (code < ranges[entrySize * middle])
					{
						high = middle - 1;
						continue;
					}
					if (code > ranges[entrySize * middle + 1])
					{
						low = middle + 1;
						continue;
					}
					Array.Copy(ranges, entrySize * middle, result, 0, entrySize);
					found = true;
					break;
				}
				if (!found)
				{
					Array.Copy(defaults, result, entrySize);
				}
			}
			return found;
		}

		/// <summary>
		/// RegisterImage must be set. The loader step and the ClearPane lookup apply only when its
		/// OpenContext exists, and codes outside ClearPane skip that lookup and are returned as
		/// mapped so far.
		/// </summary>
		internal int SaveResource(int code)
		{
			if (handlerInstance.OpenContext != null)
			{
				if (filterHandle != null)
				{
					code = filterHandle.CheckTextFile(code);
					code = handlerInstance.OpenContext.ReplaceContext(code);
				}
				if (idCollection != null && code < idCollection.Length && code >= 0)
				{
					return idCollection[code];
				}
				return code;
			}
			return code;
		}
	}
}

/*
 * Stores per-context lookup tables, their default records, a code-mapping chain and plain values
 * behind properties. QuoteClient does the shared ranged lookup, and ConnectMenu and
 * ReplaceAssistant choose the table and default it uses. On a miss, ReplaceAssistant falls back to
 * the three-wide data. AllocateBookmark maps an integer through FormatDatabase's CloneDockingPane,
 * FindCommand and ShowMemory, so FormatDatabase must be set before it is called.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ContextSite
	{
		internal ContextSite()
		{
			// Three-wide default record: an inclusive range of 0 to 65535, then the value 1000.
			addressSet = new int[]
			{
				0,
				65535,
				1000
			};
			// Five-wide default record: a range of 0 to 65535, then -1000, 500 and 880.
			optionsID = new int[]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			activeLine = new ushort[0];
			filterSet = true;
		}

		internal int EditNetwork
		{
			get
			{
				return rootSyncObject;
			}
			set
			{
				rootSyncObject = value;
			}
		}

		internal double ListServer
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

		internal double CloneLine
		{
			get
			{
				return uriLength;
			}
			set
			{
				uriLength = value;
			}
		}

		internal double ConnectCommand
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

		internal double ResolveImage
		{
			get
			{
				return colorToken;
			}
			set
			{
				colorToken = value;
			}
		}

		internal double BatchBuildSelection
		{
			get
			{
				return categoryID;
			}
			set
			{
				categoryID = value;
			}
		}

		internal double InsertProcess
		{
			get
			{
				return logDisposed;
			}
			set
			{
				logDisposed = value;
			}
		}

		internal SelectionInfo FormatDatabase
		{
			get
			{
				return rootQuery;
			}
			set
			{
				rootQuery = value;
			}
		}

		internal bool BatchBuildConfig
		{
			get
			{
				return idPosition;
			}
			set
			{
				idPosition = value;
			}
		}

		internal bool ChangeMemory
		{
			get
			{
				return filterSet;
			}
			set
			{
				filterSet = value;
			}
		}

		internal ActionDesigner CloseTemplate
		{
			get
			{
				return childUrl;
			}
			set
			{
				childUrl = value;
			}
		}

		internal ActionDesigner FindMethod
		{
			get
			{
				return windowMap;
			}
			set
			{
				windowMap = value;
			}
		}

		internal ActionDesigner FindCommand
		{
			get
			{
				return lockToken;
			}
			set
			{
				lockToken = value;
			}
		}

		internal ushort[] ShowMemory
		{
			get
			{
				return fontMap;
			}
			set
			{
				fontMap = value;
			}
		}

		internal ushort[] DisconnectDockingPane
		{
			get
			{
				return activeLine;
			}
			set
			{
				activeLine = value;
			}
		}

		internal int[] CheckMenuItem
		{
			get
			{
				return addressSet;
			}
			set
			{
				addressSet = value;
			}
		}

		/// <summary>
		/// Three-wide ranged table; while it is null, every lookup in it returns the defaults.
		/// </summary>
		internal int[] PublishVector
		{
			get
			{
				return versionInstance;
			}
			set
			{
				versionInstance = value;
			}
		}

		internal int[] HideVector
		{
			get
			{
				return optionsID;
			}
			set
			{
				optionsID = value;
			}
		}

		internal int[] BuildDrive
		{
			get
			{
				return lastSyncObject;
			}
			set
			{
				lastSyncObject = value;
			}
		}

		/// <summary>
		/// childReason needs at least three slots, since the whole matching or default record is
		/// copied into it.
		/// </summary>
		internal bool ConnectMenu(int rootSyncObject, double[] childReason)
		{
			return QuoteClient(rootSyncObject, childReason, versionInstance, addressSet);
		}

		/// <summary>
		/// childReason needs at least five slots; on a miss it keeps the five-wide defaults except
		/// for its fourth slot.
		/// </summary>
		internal void ReplaceAssistant(int rootSyncObject, double[] childReason)
		{
			if (!QuoteClient(rootSyncObject, childReason, lastSyncObject, optionsID))
			{
				double[] array = new double[3];
				QuoteClient(rootSyncObject, array, versionInstance, addressSet);
				// Half of the three-wide value, e.g. a record carrying 1000 gives 500.
				childReason[3] = array[2] / 2.0;
			}
		}

		/// <summary>
		/// Binary search over fixed-width records, with the width taken from the default record;
		/// each record begins with inclusive low and high keys, and records must be sorted without
		/// overlap. The hit, or else the default, is copied into childReason as doubles, and true
		/// is returned only on a hit.
		/// </summary>
		internal bool QuoteClient(int rootSyncObject, double[] childReason, int[] uriLength, int[] timerList)
		{
			int num = timerList.Length;
			bool result = false;
			if (uriLength == null)
			{
				Array.Copy(timerList, childReason, num);
			}
			else
			{
				int i = 0;
				// Index of the last whole record; an empty table gives -1 and skips the loop, and
				// a partial record at the end is ignored.
				int num2 = uriLength.Length / num - 1;
				while (i <= num2)
				{
					// Midpoint record, e.g. bounds 0 and 4 give record 2.
					int num3 = i + num2 >> 1;
					if (rootSyncObject < uriLength[num * num3])
					{
						num2 = num3 - 1;
					}
					else if (rootSyncObject > uriLength[num * num3 + 1])
					{
						i = num3 + 1;
					}
					else
					{
						Array.Copy(uriLength, num * num3, childReason, 0, num);
						result = true;
						break;
					}
				}
				if (!result)
				{
					Array.Copy(timerList, childReason, num);
				}
			}
			return result;
		}

		internal int AllocateBookmark(int rootSyncObject)
		{
			int result;
			// A null value here, as after a failed SelectionInfo.AddAspect parse, returns the key
			// unchanged.
			if (rootQuery.CloneDockingPane == null)
			{
				result = rootSyncObject;
			}
			else
			{
				if (lockToken != null)
				{
					// Each step takes the previous step's result.
					rootSyncObject = lockToken.AddAspect(rootSyncObject);
					rootSyncObject = rootQuery.CloneDockingPane.UncheckActivity(rootSyncObject);
				}
				// Keys outside ShowMemory's bounds pass through unmapped.
				if (fontMap != null && rootSyncObject < fontMap.Length && rootSyncObject >= 0)
				{
					result = fontMap[rootSyncObject];
				}
				else
				{
					result = rootSyncObject;
				}
			}
			return result;
		}

		private int rootSyncObject;

		private double childReason;

		private double uriLength;

		private double timerList;

		private double colorToken;

		private double categoryID;

		private double logDisposed;

		private SelectionInfo rootQuery;

		private bool idPosition;

		private bool filterSet;

		private ActionDesigner childUrl;

		private ActionDesigner windowMap;

		private ActionDesigner lockToken;

		private ushort[] fontMap;

		private ushort[] activeLine;

		private int[] addressSet;

		private int[] versionInstance;

		private int[] optionsID;

		private int[] lastSyncObject;
	}
}

/*
 * Resolves an integer key to a record of numbers, and maps a key through optional lookups.
 * HideRegistry binary-searches a flat int table in which each record is a fixed number of ints.
 * Each record starts with an inclusive key range. It copies the matching record, or a fallback
 * array, into the caller's double buffer. DeleteFile and TestAssembly apply it to two
 * table/fallback pairs. IncreaseProcess remaps a key through collaborators and a ushort array.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class IconTable
	{
		/// <summary>
		/// The fallback arrays also fix the record width of their tables, because HideRegistry
		/// takes its stride from the fallback's length. That width is 3 ints for dataCollection and
		/// 5 for variableSet.
		/// </summary>
		internal IconTable()
		{
			this.pathCollection = new int[]
			{
				0,
				65535,
				1000
			};
			this.previousCaption = new int[]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			this.uriList = new ushort[0];
			this.propStoreLength = true;
		}

		internal int QuoteFile
		{
			get
			{
				return this.optionsDisposed;
			}
			set
			{
				this.optionsDisposed = value;
			}
		}

		internal double PublishDomain
		{
			get
			{
				return this.nextOptions;
			}
			set
			{
				this.nextOptions = value;
			}
		}

		internal double UnregisterAction
		{
			get
			{
				return this.pathMap;
			}
			set
			{
				this.pathMap = value;
			}
		}

		internal double HideServer
		{
			get
			{
				return this.sessionCollection;
			}
			set
			{
				this.sessionCollection = value;
			}
		}

		internal double FormatImage
		{
			get
			{
				return this.captionList;
			}
			set
			{
				this.captionList = value;
			}
		}

		internal double UpdatePane
		{
			get
			{
				return this.currentUrl;
			}
			set
			{
				this.currentUrl = value;
			}
		}

		internal double CopyMenu
		{
			get
			{
				return this.currentCaption;
			}
			set
			{
				this.currentCaption = value;
			}
		}

		internal DriveStack CloneQueue
		{
			get
			{
				return this.firstTimer;
			}
			set
			{
				this.firstTimer = value;
			}
		}

		internal bool OrderGroup
		{
			get
			{
				return this.containerLength;
			}
			set
			{
				this.containerLength = value;
			}
		}

		internal bool TestEditor
		{
			get
			{
				return this.propStoreLength;
			}
			set
			{
				this.propStoreLength = value;
			}
		}

		internal MemoryInvoker EnablePath
		{
			get
			{
				return this.lineAvailable;
			}
			set
			{
				this.lineAvailable = value;
			}
		}

		internal MemoryInvoker ExtractRegistry
		{
			get
			{
				return this.windowCollection;
			}
			set
			{
				this.windowCollection = value;
			}
		}

		internal MemoryInvoker RemoveIcon
		{
			get
			{
				return this.messageDisposed;
			}
			set
			{
				this.messageDisposed = value;
			}
		}

		internal ushort[] CloneTeltanex
		{
			get
			{
				return this.versionCache;
			}
			set
			{
				this.versionCache = value;
			}
		}

		internal ushort[] ReduceAction
		{
			get
			{
				return this.uriList;
			}
			set
			{
				this.uriList = value;
			}
		}

		internal int[] ShowCommand
		{
			get
			{
				return this.pathCollection;
			}
			set
			{
				this.pathCollection = value;
			}
		}

		internal int[] NavigatePage
		{
			get
			{
				return this.dataCollection;
			}
			set
			{
				this.dataCollection = value;
			}
		}

		internal int[] TestAssistant
		{
			get
			{
				return this.previousCaption;
			}
			set
			{
				this.previousCaption = value;
			}
		}

		internal int[] OpenMenuItem
		{
			get
			{
				return this.variableSet;
			}
			set
			{
				this.variableSet = value;
			}
		}

		/// <summary>
		/// The buffer needs at least as many slots as ShowCommand has (3 by default). It receives
		/// the fallback when the table is null or has no match.
		/// </summary>
		internal bool DeleteFile(int optionsDisposed, double[] nextOptions)
		{
			return this.HideRegistry(optionsDisposed, nextOptions, this.dataCollection, this.pathCollection);
		}

		/// <summary>
		/// On a miss, the buffer first receives the 5-value fallback. Its fourth slot is then
		/// overwritten with half the third value of the 3-int lookup for the same key. For example,
		/// a matched record {0,99,800} gives nextOptions[3] = 400.
		/// </summary>
		internal void TestAssembly(int optionsDisposed, double[] nextOptions)
		{
			if (!this.HideRegistry(optionsDisposed, nextOptions, this.variableSet, this.previousCaption))
			{
				double[] horizontal = new double[3];
				this.HideRegistry(optionsDisposed, horizontal, this.dataCollection, this.pathCollection);
				nextOptions[3] = horizontal[2] / 2.0;
			}
		}

		/// <summary>
		/// Records must be sorted by start key with non-overlapping ranges, since each step
		/// compares only against one record's start and end. Returns true only on a match; on every
		/// path the buffer receives stride values, widened from int to double by Array.Copy.
		/// </summary>
		internal bool HideRegistry(int optionsDisposed, double[] nextOptions, int[] pathMap, int[] sessionCollection)
		{
			int stride = sessionCollection.Length;
			bool result = false;
			if (pathMap == null)
			{
				Array.Copy(sessionCollection, nextOptions, stride);
			}
			else
			{
				int low = 0;
				int high = pathMap.Length / stride - 1;
				while (low <= high)
				{
					// Addition binds before the shift, so this is the floor midpoint. For example,
					// with stride 3, table {0,99,a,100,199,b} and key 150, middle 0 ends at 99 so
					// low becomes 1. Then middle 1 covers 150 and is copied.
					int middle = low + high >> 1;
					if (optionsDisposed < pathMap[stride * middle])
					{
						high = middle - 1;
					}
					else
					{
						if (optionsDisposed <= pathMap[stride * middle + 1])
						{
							Array.Copy(pathMap, stride * middle, nextOptions, 0, stride);
							result = true;
							break;
						}
						low = middle + 1;
					}
				}
				if (!result)
				{
					Array.Copy(sessionCollection, nextOptions, stride);
				}
			}
			return result;
		}

		/// <summary>
		/// CloneQueue must be set first. The key is returned unchanged when the store is absent.
		/// Otherwise the key is remapped through RemoveIcon and then the store. The result is
		/// replaced by its CloneTeltanex entry when it is a valid index.
		/// </summary>
		internal int IncreaseProcess(int optionsDisposed)
		{
			if (this.firstTimer.ExtractStore == null)
			{
				return optionsDisposed;
			}
			if (this.messageDisposed != null)
			{
				optionsDisposed = this.messageDisposed.AddSelection(optionsDisposed);
				optionsDisposed = this.firstTimer.ExtractStore.BatchBuildTreeNode(optionsDisposed);
			}
			if (this.versionCache != null && optionsDisposed < this.versionCache.Length && optionsDisposed >= 0)
			{
				return (int)this.versionCache[optionsDisposed];
			}
			return optionsDisposed;
		}

		private int optionsDisposed;

		private double nextOptions;

		private double pathMap;

		private double sessionCollection;

		private double captionList;

		private double currentUrl;

		private double currentCaption;

		private DriveStack firstTimer;

		private bool containerLength;

		private bool propStoreLength;

		private MemoryInvoker lineAvailable;

		private MemoryInvoker windowCollection;

		private MemoryInvoker messageDisposed;

		private ushort[] versionCache;

		private ushort[] uriList;

		private int[] pathCollection;

		private int[] dataCollection;

		private int[] previousCaption;

		private int[] variableSet;
	}
}

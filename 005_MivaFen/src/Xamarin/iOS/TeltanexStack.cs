/*
 * Holds a group of string, number and flag settings, with defaults set in the constructor and a
 * read-write property for each; ToggleAssistant packs several of them into an integer of bit
 * flags.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class TeltanexStack {
		private string wrapperHeader;
		private string syncObjectCollection;
		private string urlCount;
		private string rootQuery;
		private double address;
		private bool childPath;
		private string firstId;
		private double[] userDataCount;
		private double cancelMap;
		private double variableCount;
		/// <summary>
		/// The constructor assigns this field again with the same call, and field initializers run
		/// before the constructor body, so the constructor's value is the one kept.
		/// </summary>
		private string propStoreHandle = ActivatorInfo.CheckClient(68699);
		private double optionsInitialized;
		private double rootVersion;
		private double generatorID;
		private double generatorCollection;
		private double currentValues;
		private double nextFont;
		/// <summary>
		/// Created once in the constructor. ViewDrive has only a getter, so callers can change the
		/// entries but cannot replace the dictionary.
		/// </summary>
		private Dictionary<int, double> wrapperToken;
		/// <summary>
		/// The constructor doesn't set timerMap, lastWrapper, containerHandle or lineAvailable, so
		/// they stay 0 until their setters run.
		/// </summary>
		private double timerMap;
		private double lastWrapper;
		private int containerHandle;
		private int lineAvailable;
		
		internal TeltanexStack()
		{
			this.wrapperHeader = "";
			this.syncObjectCollection = "";
			this.urlCount = "";
			this.rootQuery = "";
			this.address = 0.0;
			this.childPath = false;
			this.firstId = "";
			this.userDataCount = new double[4]
			{
				-50.0,
				-200.0,
				1000.0,
				900.0
			};
			this.cancelMap = -100.0;
			this.variableCount = 50.0;
			this.propStoreHandle = ActivatorInfo.CheckClient(68699);
			this.optionsInitialized = 700.0;
			this.rootVersion = 480.0;
			this.generatorID = 800.0;
			this.generatorCollection = -200.0;
			this.currentValues = 0.0;
			this.nextFont = 80.0;
			this.wrapperToken = new Dictionary<int, double>();
		}
		internal string SplitQueue
		{
			set
			{
				this.wrapperHeader = value;
			}
			get
			{
				return this.wrapperHeader;
			}
		}
		internal string SelectDevice
		{
			set
			{
				this.syncObjectCollection = value;
			}
			get
			{
				return this.syncObjectCollection;
			}
		}
		internal string SortPane
		{
			set
			{
				this.urlCount = value;
			}
			get
			{
				return this.urlCount;
			}
		}
		internal string ChangeView
		{
			set
			{
				this.rootQuery = value;
			}
			get
			{
				return this.rootQuery;
			}
		}
		internal double ListEditor
		{
			set
			{
				this.address = value;
			}
			get
			{
				return this.address;
			}
		}
		internal bool EnableDatabase
		{
			set
			{
				this.childPath = value;
			}
			get
			{
				return this.childPath;
			}
		}
		internal string CopyForm
		{
			set
			{
				this.firstId = value;
			}
			get
			{
				return this.firstId;
			}
		}
		internal double[] OpenAssistant
		{
			set
			{
				this.userDataCount = value;
			}
			get
			{
				return this.userDataCount;
			}
		}
		internal double ReplaceVector
		{
			set
			{
				this.cancelMap = value;
			}
			get
			{
				return this.cancelMap;
			}
		}
		internal double AddMenuItem
		{
			set
			{
				this.variableCount = value;
			}
			get
			{
				return this.variableCount;
			}
		}

		internal string SaveSelection
		{
			set
			{
				this.propStoreHandle = value;
			}
			get
			{
				return this.propStoreHandle;
			}
		}
		internal double CleanActivity
		{
			set
			{
				this.optionsInitialized = value;
			}
			get
			{
				return this.optionsInitialized;
			}
		}
		internal double ViewSelection
		{
			set
			{
				this.rootVersion = value;
			}
			get
			{
				return this.rootVersion;
			}
		}
		internal double UncheckMethod
		{
			set
			{
				this.generatorID = value;
			}
			get
			{
				return this.generatorID;
			}
		}
		internal double ReplaceProject
		{
			set
			{
				this.generatorCollection = value;
			}
			get
			{
				return this.generatorCollection;
			}
		}
		internal double ReduceDevice
		{
			set
			{
				this.currentValues = value;
			}
			get
			{
				return this.currentValues;
			}
		}
		internal double HideDatabase
		{
			set
			{
				this.nextFont = value;
			}
			get
			{
				return this.nextFont;
			}
		}
		internal Dictionary<int, double> ViewDrive
		{
			get
			{
				return this.wrapperToken;
			}
		}
		/// <summary>
		/// Rebuilds the flags on every read. It sets 1 when EnableDatabase is set, exactly one of
		/// 32 or 4 depending on SaveSelection, and 64 for a negative ListEditor. Bits 131072 and
		/// 262144 come from text tests on SplitQueue and ChangeView. For example, EnableDatabase
		/// true, an unmatched SaveSelection and ListEditor −1 give 1 | 4 | 64 = 69.
		/// </summary>
		internal int ToggleAssistant
		{
			get
			{
				int result = 0;
				if (this.EnableDatabase)
				{
					result |= 1;
				}
				// String == compares by value, ordinal and case-sensitive, so a null SaveSelection
				// simply fails both tests and gets 4.
				if (this.SaveSelection == ActivatorInfo.CheckClient(68609) || this.SaveSelection == ActivatorInfo.CheckClient(68652))
				{
					result |= 32;
				}
				else
				{
					result |= 4;
				}
				// ListEditor 0.0 is not negative, so it leaves bit 64 clear.
				if (this.ListEditor < 0.0)
				{
					result |= 64;
				}
				// SplitQueue must be non-null here because IndexOf is called on it; these
				// single-string IndexOf and EndsWith overloads compare using the current culture.
				if (this.SplitQueue.IndexOf(ActivatorInfo.CheckClient(68685)) >= 0 || this.SplitQueue.EndsWith(ActivatorInfo.CheckClient(68694)))
				{
					result |= 131072;
				}
				if (this.ChangeView == ActivatorInfo.CheckClient(68498))
				{
					result |= 262144;
				}
				return result;
			}
		}
		internal double DeployRegistry
		{
			set
			{
				this.timerMap = value;
			}
			get
			{
				return this.timerMap;
			}
		}
		internal double RebuildResource
		{
			set
			{
				this.lastWrapper = value;
			}
			get
			{
				return this.lastWrapper;
			}
		}
		internal int SortView
		{
			set
			{
				this.containerHandle = value;
			}
			get
			{
				return this.containerHandle;
			}
		}
		internal int TestControl
		{
			set
			{
				this.lineAvailable = value;
			}
			get
			{
				return this.lineAvailable;
			}
		}
	}

}

/*
 * Holds the state of one run: a VectorService, a ConfigScope, the CommandEventArgs in charge, an
 * object slot for that CommandEventArgs' own data, and int and bool settings. GeneratePartition
 * takes the ConfigScope from a DeviceTree, creates a fresh VectorService and lets a
 * TeltanexDesigner configure the run. If IncreaseMenu is true, it then stores DetachOptions'
 * result in GeneratePlugin. BuildServer later hands a DriveResolver to that VectorService, so it
 * needs GeneratePartition, or the RemoveTemplate setter, to have run first.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class SolutionResolver
	{
		private VectorService activeValues;

		private ConfigScope urlDisposed;

		private CommandEventArgs keywordsMap;

		private object versionSet;

		private int valuesLength;

		private int nextData;

		private int variable;

		private int handlerInstance;

		private int namesSet;

		private int lastUrl;

		private bool variableAvailable;

		private bool addressCount;

		private bool filterHandle;

		private bool idCollection;

		private bool childReason;

		private bool queryInstance;

		private bool timerID;

		private bool userDataCache;

		private bool keywordsID;

		private bool previousReason;

		private bool outputCollection;

		private bool parentKeywords;

		private bool session;

		private bool rootSession;

		private bool currentCancel;

		/// <summary>
		/// Exposes the VectorService that GeneratePartition replaces and BuildServer calls.
		/// OptionsContext.DetachOptions reads it through JoinVector.
		/// </summary>
		internal VectorService RemoveTemplate
		{
			get
			{
				return this.activeValues;
			}
			set
			{
				this.activeValues = value;
			}
		}

		/// <summary>
		/// The ConfigScope taken from DeviceTree.CheckVector. OptionsContext reads its
		/// DisconnectWindow.
		/// </summary>
		internal ConfigScope RegisterImage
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

		/// <summary>
		/// The CommandEventArgs that GeneratePartition checks for IncreaseMenu and asks for
		/// DetachOptions.
		/// </summary>
		internal CommandEventArgs InsertOutline
		{
			get
			{
				return this.keywordsMap;
			}
			set
			{
				this.keywordsMap = value;
			}
		}

		/// <summary>
		/// Holds whatever DetachOptions returned, or stays null. OptionsContext stores a
		/// PageDesigner here, which ActivatorQueue and OptionsContext.ResolveGroup cast back.
		/// </summary>
		internal object GeneratePlugin
		{
			get
			{
				return this.versionSet;
			}
			set
			{
				this.versionSet = value;
			}
		}

		/// <summary>
		/// This and the properties after it are plain get/set wrappers over the int and bool
		/// fields, in declaration order, with no checks. Property and field names differ, so match
		/// them by the field each one returns.
		/// </summary>
		internal int DeleteBookmark
		{
			get
			{
				return this.valuesLength;
			}
			set
			{
				this.valuesLength = value;
			}
		}

		internal int GenerateDeployment
		{
			get
			{
				return this.nextData;
			}
			set
			{
				this.nextData = value;
			}
		}

		internal int AllocateTreeNode
		{
			get
			{
				return this.variable;
			}
			set
			{
				this.variable = value;
			}
		}

		internal int ClearPane
		{
			get
			{
				return this.handlerInstance;
			}
			set
			{
				this.handlerInstance = value;
			}
		}

		internal int NavigateStore
		{
			get
			{
				return this.namesSet;
			}
			set
			{
				this.namesSet = value;
			}
		}

		internal int ExitDrive
		{
			get
			{
				return this.lastUrl;
			}
			set
			{
				this.lastUrl = value;
			}
		}

		internal bool ReplaceReference
		{
			get
			{
				return this.variableAvailable;
			}
			set
			{
				this.variableAvailable = value;
			}
		}

		internal bool BuildAction
		{
			get
			{
				return this.addressCount;
			}
			set
			{
				this.addressCount = value;
			}
		}

		internal bool UpdateMethod
		{
			get
			{
				return this.filterHandle;
			}
			set
			{
				this.filterHandle = value;
			}
		}

		internal bool ChangePane
		{
			get
			{
				return this.idCollection;
			}
			set
			{
				this.idCollection = value;
			}
		}

		internal bool DetachXmlFile
		{
			get
			{
				return this.childReason;
			}
			set
			{
				this.childReason = value;
			}
		}

		internal bool UpdateXmlFile
		{
			get
			{
				return this.queryInstance;
			}
			set
			{
				this.queryInstance = value;
			}
		}

		internal bool SaveResource
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}

		internal bool DisposeImage
		{
			get
			{
				return this.userDataCache;
			}
			set
			{
				this.userDataCache = value;
			}
		}

		internal bool PrintBookmark
		{
			get
			{
				return this.keywordsID;
			}
			set
			{
				this.keywordsID = value;
			}
		}

		internal bool DisconnectPlugin
		{
			get
			{
				return this.previousReason;
			}
			set
			{
				this.previousReason = value;
			}
		}

		internal bool TestDrive
		{
			get
			{
				return this.outputCollection;
			}
			set
			{
				this.outputCollection = value;
			}
		}

		internal bool SearchControl
		{
			get
			{
				return this.parentKeywords;
			}
			set
			{
				this.parentKeywords = value;
			}
		}

		internal bool SaveTeltanex
		{
			get
			{
				return this.session;
			}
			set
			{
				this.session = value;
			}
		}

		internal bool NavigateMemory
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

		internal bool FormatDisk
		{
			get
			{
				return this.currentCancel;
			}
			set
			{
				this.currentCancel = value;
			}
		}

		internal bool GeneratePartition(MivaFen.Graphics.Fonts.Otf.OtfFont activeValues, DeviceTree urlDisposed)
		{
			// The ConfigScope is read before TeltanexDesigner is built, because the designer's
			// constructor receives it.
			this.urlDisposed = urlDisposed.CheckVector;
			// Each call creates a new VectorService, so an earlier one is no longer referenced
			// here.
			this.activeValues = new VectorService();
			TeltanexDesigner teltanexDesigner = new TeltanexDesigner(activeValues, this.urlDisposed);
			teltanexDesigner.ExtractImage();
			teltanexDesigner.FindXmlFile(this, urlDisposed.CopyPackage);
			// keywordsMap, the InsertOutline property, has to be set by this point, or reading
			// IncreaseMenu throws NullReferenceException.
			if (this.keywordsMap.IncreaseMenu)
			{
				this.versionSet = this.keywordsMap.DetachOptions(this);
			}
			// Always returns true. The only failure route is an exception.
			return true;
		}

		internal void BuildServer(MivaFen.Graphics.Fonts.Otf.OtfFont activeValues, DriveResolver urlDisposed)
		{
			// Passes this resolver, the font and the DriveResolver to the VectorService. This
			// throws if no VectorService has been set.
			this.activeValues.JoinLine(this, activeValues, urlDisposed);
		}
	}
}

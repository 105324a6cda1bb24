/*
 * Keeps a set of references, integers and flags that other code reads and sets through properties,
 * and runs the setup and later passes that use them. RegisterWindow must come first: it takes the
 * DomainScope from the Server, creates a fresh DockingPaneCollection and runs a PluginEventArgs
 * pass over the font. It may then store a result object obtained from the DialogOptions.
 * HideBookmark and TestImage afterwards hand work to that pane collection, and TestImage is gated
 * by two of the flags.
 */
using Pdf = MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DatabaseHelper
	{
		/// <summary>
		/// Created by RegisterWindow; HideBookmark and TestImage call into it, so calling either
		/// one first throws a NullReferenceException.
		/// </summary>
		private DockingPaneCollection activeMessage;
		private DomainScope nextReason;
		/// <summary>
		/// Has to be set through BatchBuildAction before RegisterWindow runs, because
		/// RegisterWindow reads ProcessMenuItem from it.
		/// </summary>
		private DialogOptions activeLock;
		/// <summary>
		/// Filled by RegisterWindow from RegisterCondition; ActionManager.CloseView casts it to
		/// ComponentOptions and reads its mask.
		/// </summary>
		private object caption;
		private int colorAvailable;
		private int lockFlags;
		private int parentReason;
		private int currentMessage;
		private int activeColor;
		private int childFont;
		private bool containerAvailable;
		private bool nodeDisposed;
		private bool userDataID;
		private bool lastReason;
		private bool pathMap;
		private bool fontMap;
		private bool urlHandle;
		private bool wrapperDisposed;
		private bool lockHeader;
		/// <summary>
		/// dataCount and versionHeader, set through SearchBuilder and SearchRegistry, decide which
		/// steps of TestImage run.
		/// </summary>
		private bool dataCount;
		private bool versionHeader;
		private bool generatorAvailable;
		private bool propStoreInitialized;
		private bool previousColor;
		private bool idCache;

		internal DatabaseHelper()
		{
		}

		internal DockingPaneCollection OrderConnection
		{
			get
			{
				return this.activeMessage;
			}

			set
			{
				this.activeMessage = value;
			}
		}

		internal DomainScope ChangeAddin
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

		internal DialogOptions BatchBuildAction
		{
			get
			{
				return this.activeLock;
			}

			set
			{
				this.activeLock = value;
			}
		}

		internal object DeleteDeployment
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

		internal int LoadImage
		{
			get
			{
				return this.colorAvailable;
			}

			set
			{
				this.colorAvailable = value;
			}
		}

		internal int OpenPackage
		{
			get
			{
				return this.lockFlags;
			}

			set
			{
				this.lockFlags = value;
			}
		}

		internal int IncreaseReference
		{
			get
			{
				return this.parentReason;
			}

			set
			{
				this.parentReason = value;
			}
		}

		internal int UpdateAddin
		{
			get
			{
				return this.currentMessage;
			}

			set
			{
				this.currentMessage = value;
			}
		}

		internal int QuoteAssembly
		{
			get
			{
				return this.activeColor;
			}

			set
			{
				this.activeColor = value;
			}
		}

		internal int ReplaceServer
		{
			get
			{
				return this.childFont;
			}

			set
			{
				this.childFont = value;
			}
		}

		internal bool ListActivity
		{
			get
			{
				return this.containerAvailable;
			}

			set
			{
				this.containerAvailable = value;
			}
		}

		internal bool PublishMenu
		{
			get
			{
				return this.nodeDisposed;
			}

			set
			{
				this.nodeDisposed = value;
			}
		}

		internal bool AllocateResource
		{
			get
			{
				return this.userDataID;
			}

			set
			{
				this.userDataID = value;
			}
		}

		internal bool ChangeToolbox
		{
			get
			{
				return this.lastReason;
			}

			set
			{
				this.lastReason = value;
			}
		}

		internal bool CloneDeployment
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

		internal bool SaveXmlFile
		{
			get
			{
				return this.fontMap;
			}

			set
			{
				this.fontMap = value;
			}
		}

		internal bool EnableMenu
		{
			get
			{
				return this.urlHandle;
			}

			set
			{
				this.urlHandle = value;
			}
		}

		internal bool ReplaceResource
		{
			get
			{
				return this.wrapperDisposed;
			}

			set
			{
				this.wrapperDisposed = value;
			}
		}

		internal bool ClearDisk
		{
			get
			{
				return this.lockHeader;
			}

			set
			{
				this.lockHeader = value;
			}
		}

		internal bool SearchBuilder
		{
			get
			{
				return this.dataCount;
			}

			set
			{
				this.dataCount = value;
			}
		}

		internal bool SearchRegistry
		{
			get
			{
				return this.versionHeader;
			}

			set
			{
				this.versionHeader = value;
			}
		}

		internal bool UnregisterGroup
		{
			get
			{
				return this.generatorAvailable;
			}

			set
			{
				this.generatorAvailable = value;
			}
		}

		internal bool DeleteTemplate
		{
			get
			{
				return this.propStoreInitialized;
			}

			set
			{
				this.propStoreInitialized = value;
			}
		}

		internal bool UpdateProject
		{
			get
			{
				return this.previousColor;
			}

			set
			{
				this.previousColor = value;
			}
		}

		internal bool ChangeXmlFile
		{
			get
			{
				return this.idCache;
			}

			set
			{
				this.idCache = value;
			}
		}

		internal bool RegisterWindow(OtfFont activeMessage, Server nextReason)
		{
			// The scope is taken before the PluginEventArgs is built, because that constructor
			// receives it.
			this.nextReason = nextReason.CloseView;

			// A new collection is made on each call, so a repeated RegisterWindow drops whatever
			// an earlier call built.
			this.activeMessage = new DockingPaneCollection();

			PluginEventArgs activeLock = new PluginEventArgs(activeMessage, this.nextReason);

			// ViewFunction runs before ExitStub, which receives this helper and the Server's
			// CheckPath value.
			activeLock.ViewFunction();

			activeLock.ExitStub(this, nextReason.CheckPath);

			// When ProcessMenuItem is false, DeleteDeployment keeps its earlier value, which is
			// null on a new helper.
			if (this.activeLock.ProcessMenuItem)
			{
				this.caption = this.activeLock.RegisterCondition(this);
			}

			// Every path reaches here, so the result is always true and failures surface only as
			// exceptions.
			return true;
		}

		internal void HideBookmark(OtfFont activeMessage, DomainType nextReason)
		{
			this.activeMessage.AttachForm(this, activeMessage, nextReason);
		}

		internal void TestImage(OtfFont activeMessage, DomainType nextReason)
		{
			// Both steps can run in one call, with the pane collection going first and
			// ReferenceSerializer second.
			if (this.dataCount) 
			{
				this.activeMessage.SaveSolution(this, activeMessage, nextReason);
			}

			if (this.versionHeader)
			{
				ReferenceSerializer.ListMethod(this, activeMessage, nextReason);
			}
		}
	}
}

/*
 * Holds the state of one processing pass over an OTF font and runs that pass. PublishFunction
 * connects an AddinTree to the font and the invoker's DialogList and passes this object to
 * FindDisk. If the DeviceService allows it, PublishFunction also stores an extra object from it.
 * EditDirectory then gives this object, the font and a SolutionTree to the FileEditor created
 * during that pass. The int and bool fields are plain stored values, each reached through its
 * matching property.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ResourceStream
	{
		/// <summary>
		/// Replaced by a new FileEditor on every PublishFunction call, so an editor set earlier
		/// through PublishActivity is dropped then.
		/// </summary>
		private FileEditor versionCache;

		private DialogList currentHandler;

		private DeviceService activeTimer;

		private object optionsCount;

		private int sessionSet;

		private int nodeCache;

		private int lastWrapper;

		private int lineDisposed;

		private int containerPosition;

		private int messageHandle;

		private bool rootCancel;

		private bool rootReason;

		private bool currentCategory;

		private bool previousTimer;

		private bool idPosition;

		private bool windowPosition;

		private bool valuesHeader;

		private bool windowList;

		private bool optionsDisposed;

		private bool pathToken;

		private bool userDataDisposed;

		private bool parentFont;

		private bool lockLength;

		private bool childOutput;

		private bool categoryCache;

		internal ResourceStream()
		{
		}

		internal FileEditor PublishActivity
		{
			get{ return versionCache; }
			set{ versionCache = value; }
		}

		internal DialogList ReducePackage
		{
			get{ return currentHandler; }
			set{ currentHandler = value; }
		}

		internal DeviceService DisposeActivity
		{
			get{ return activeTimer; }
			set{ activeTimer = value; }
		}

		internal object UncheckActivator
		{
			get{ return optionsCount; }
			set{ optionsCount = value; }
		}

		internal int FreeTreeNode
		{
			get{ return sessionSet; }
			set{ sessionSet = value; }
		}

		internal int ExitAssembly
		{
			get{ return nodeCache; }
			set{ nodeCache = value; }
		}

		internal int EditTeltanex
		{
			get{ return lastWrapper; }
			set{ lastWrapper = value; }
		}

		internal int ExitSolution
		{
			get{ return lineDisposed; }
			set{ lineDisposed = value; }
		}

		internal int RebuildGroup
		{
			get{ return containerPosition; }
			set{ containerPosition = value; }
		}

		internal int ViewResource
		{
			get{ return messageHandle; }
			set{ messageHandle = value; }
		}

		internal bool ToggleBookmark
		{
			get{ return rootCancel; }
			set{ rootCancel = value; }
		}

		internal bool ShowNetwork
		{
			get{ return rootReason; }
			set{ rootReason = value; }
		}

		internal bool FindToolbar
		{
			get{ return currentCategory; }
			set{ currentCategory = value; }
		}

		internal bool DeployBuilder
		{
			get{ return previousTimer; }
			set{ previousTimer = value; }
		}

		internal bool ConnectActivator
		{
			get{ return idPosition; }
			set{ idPosition = value; }
		}

		internal bool SaveXmlFile
		{
			get{ return windowPosition; }
			set{ windowPosition = value; }
		}

		internal bool ExitDialog
		{
			get{ return valuesHeader; }
			set{ valuesHeader = value; }
		}

		internal bool ListControl
		{
			get{ return windowList; }
			set{ windowList = value; }
		}

		internal bool DeployStore
		{
			get{ return optionsDisposed; }
			set{ optionsDisposed = value; }
		}

		internal bool ToggleAddin
		{
			get{ return pathToken; }
			set{ pathToken = value; }
		}

		internal bool PublishForm
		{
			get{ return userDataDisposed; }
			set{ userDataDisposed = value; }
		}

		internal bool EnableVector
		{
			get{ return parentFont; }
			set{ parentFont = value; }
		}

		internal bool ReplaceAddin
		{
			get{ return lockLength; }
			set{ lockLength = value; }
		}

		internal bool SplitTreeNode
		{
			get{ return childOutput; }
			set{ childOutput = value; }
		}

		internal bool DeployToolbar
		{
			get{ return categoryCache; }
			set{ categoryCache = value; }
		}

		/// <summary>
		/// Always returns true, so the result never signals failure. The handler and editor are
		/// assigned before FindDisk receives this object.
		/// </summary>
		internal bool PublishFunction(OtfFont font, StoreInvoker invoker)
		{
			// The same DialogList goes to the AddinTree and stays readable through ReducePackage.
			currentHandler = invoker.JoinImage;
			versionCache = new FileEditor();
			AddinTree platform = new AddinTree(font, currentHandler);
			platform.OpenPackage();
			platform.FindDisk(this, invoker.ReduceOutline);
			// activeTimer is read without a null check, so it must already be assigned through
			// DisposeActivity. When ExtractPlugin is false, optionsCount keeps its previous value.
			if (activeTimer.ExtractPlugin)
			{
				optionsCount = activeTimer.FindOptions(this);
			}
			return true;
		}

		/// <summary>
		/// Throws a NullReferenceException if neither PublishFunction nor PublishActivity has
		/// assigned the editor yet.
		/// </summary>
		internal void EditDirectory(OtfFont font, SolutionTree tree)
		{
			versionCache.ViewLine(this, font, tree);
		}
	}

	/// <summary>
	/// Adds nothing to DeviceService except a public parameterless constructor.
	/// </summary>
	internal class TextFileStream : DeviceService
	{
		public TextFileStream()
		{
		}
	}
}

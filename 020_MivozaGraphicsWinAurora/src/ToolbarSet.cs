/*
 * Obtains one native handle through VectorStack and resolves from it a delegate for each native
 * drawing call, storing each in a static field that the Imports methods invoke. The static
 * constructor first creates a Lazy for the handle, then calls ConnectAspect for every field. The
 * first of those calls evaluates the Lazy, so the handle is obtained inside the constructor,
 * before any method can run. Names come from PageContext.HideConnection. If anything throws here,
 * the constructor fails and every later use of ToolbarSet raises TypeInitializationException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
	internal partial class ToolbarSet
	{
		/// <summary>
		/// Inside ConnectAspect, the type parameter with the same name hides this constant.
		/// </summary>
		private const string activeMessage = "Mivoza.Graphics.Aurora";
		/// <summary>
		/// Holds the native handle. The Lazy(Func) constructor uses the default thread-safe mode,
		/// so the factory runs at most once. If the factory throws, the same exception is cached
		/// and rethrown on every later read of Value.
		/// </summary>
		private static readonly Lazy<IntPtr> nextReason;
		/// <summary>
		/// Each delegate field is set once in the static constructor and invoked through the
		/// Imports method that names it. None is readonly, but nothing shown writes them
		/// afterwards.
		/// </summary>
		private static MenuItemLayout.PaneSite activeLock;
		private static MenuItemLayout.ReferenceLoader caption;
		private static MenuItemLayout.ConditionTree colorAvailable;
		private static MenuItemLayout.ConnectionToken @lock;
		private static MenuItemLayout.ViewFactory parentReason;
		private static MenuItemLayout.OptionsManager currentMessage;
		private static MenuItemLayout.ClientStack activeColor;
		private static MenuItemLayout.SymbolSettings childFont;
		private static MenuItemLayout.DeviceInfo containerAvailable;
		private static MenuItemLayout.PaneEventArgs nodeDisposed;
		private static MenuItemLayout.ViewCollection userDataID;
		private static MenuItemLayout.NodeStack lastReason;
		private static MenuItemLayout.OutlineDictionary pathMap;
		private static MenuItemLayout.ProcessStack fontMap;
		private static MenuItemLayout.DeviceScope urlHandle;
		private static MenuItemLayout.Connection wrapperDisposed;
		private static MenuItemLayout.DatabaseSerializer lockHeader;
		private static MenuItemLayout.ConfigSerializer dataCount;
		private static MenuItemLayout.GroupToken versionHeader;
		/// <summary>
		/// The fields from here through cancelCount come in pairs, each pair bound from one
		/// HideConnection argument. The first field of each pair takes pixels as byte[], and the
		/// second takes them as IntPtr.
		/// </summary>
		private static MenuItemLayout.TreeNodeToken generatorAvailable;
		private static MenuItemLayout.StreamAttribute propStoreInitialized;
		private static MenuItemLayout.DiskContext previousColor;
		private static MenuItemLayout.DeploymentAttribute idCache;
		private static MenuItemLayout.DatabaseList uriCount;
		private static MenuItemLayout.BuilderSite parentUri;
		private static MenuItemLayout.ClientLoader rootMessage;
		private static MenuItemLayout.SolutionSet queryToken;
		private static MenuItemLayout.DialogConverter logMap;
		private static MenuItemLayout.BitmapToken messageAvailable;
		private static MenuItemLayout.ResourceEditor nextUrl;
		private static MenuItemLayout.ImageStack valuesToken;
		private static MenuItemLayout.StubDictionary outputToken;
		private static MenuItemLayout.DeviceAttribute previousFont;
		private static MenuItemLayout.DomainToken nextMessage;
		private static MenuItemLayout.ReferenceResolver cancelCount;
		private static MenuItemLayout.RegistryAttribute lastOutput;
		private static MenuItemLayout.ProjectLayout optionsCount;
		private static MenuItemLayout.ServerProvider nextCategory;
		private static MenuItemLayout.ContextDesigner lockToken;
		private static MenuItemLayout.ControlDictionary versionAvailable;
		private static MenuItemLayout.DriveTree keywordsInstance;
		private static MenuItemLayout.ViewProvider previousUrl;
		private static MenuItemLayout.ReferenceInfo logCollection;
		private static MenuItemLayout.BookmarkSite filterAvailable;
		private static MenuItemLayout.ActivatorResolver containerEnabled;
		private static MenuItemLayout.WindowEventArgs sessionCount;
		private static MenuItemLayout.ConfigResolver currentVariable;
		private static MenuItemLayout.WindowTable lastCaption;
		private static MenuItemLayout.ResourceSite managerAvailable;
		private static MenuItemLayout.ToolbarDesigner managerLength;
		private static MenuItemLayout.SelectionInvoker queryInstance;
		private static MenuItemLayout.ReferenceScope uri;
		private static MenuItemLayout.FunctionToken colorInstance;
		private static MenuItemLayout.ProjectScope nextNode;
		private static MenuItemLayout.WindowCollection activeSession;
		private static MenuItemLayout.BuilderInvoker childPath;
		private static MenuItemLayout.ConditionAttribute parentVariable;
		private static MenuItemLayout.ViewOptions idInstance;
		private static MenuItemLayout.FormScope outputPosition;
		private static MenuItemLayout.BookmarkList activeAddress;
		private static MenuItemLayout.ConditionQueue categoryEnabled;
		private static MenuItemLayout.DirectoryProvider userDataSet;
		private static MenuItemLayout.OptionsLayout valuesEnabled;

		/// <summary>
		/// The runtime runs this once, before the first access to any static member. Calling any
		/// Imports method therefore binds every field at once, and a failure in any single binding
		/// fails the whole type.
		/// </summary>
		static ToolbarSet()
		{
			// This assignment must come first: each ConnectAspect call below reads
			// nextReason.Value, and moving it after them would leave the field null. Only the Lazy
			// is created here; its factory has not run yet.
			nextReason = new Lazy<IntPtr>(delegate
			{
				// The string from PageContext.HideConnection goes to VectorStack.HideConnection,
				// and the IntPtr it returns becomes the cached handle.
				return VectorStack.HideConnection<ToolbarSet>(PageContext.HideConnection(3882));
			});
			// This first bind evaluates the Lazy, so the handle is obtained here; every later
			// ConnectAspect call reuses the stored value.
			activeLock = ConnectAspect<MenuItemLayout.PaneSite>(PageContext.HideConnection(1589));
			caption = ConnectAspect<MenuItemLayout.ReferenceLoader>(PageContext.HideConnection(1622));
			colorAvailable = ConnectAspect<MenuItemLayout.ConditionTree>(PageContext.HideConnection(1679));
			@lock = ConnectAspect<MenuItemLayout.ConnectionToken>(PageContext.HideConnection(1738));
			parentReason = ConnectAspect<MenuItemLayout.ViewFactory>(PageContext.HideConnection(1773));
			currentMessage = ConnectAspect<MenuItemLayout.OptionsManager>(PageContext.HideConnection(1804));
			activeColor = ConnectAspect<MenuItemLayout.ClientStack>(PageContext.HideConnection(1859));
			childFont = ConnectAspect<MenuItemLayout.SymbolSettings>(PageContext.HideConnection(1920));
			containerAvailable = ConnectAspect<MenuItemLayout.DeviceInfo>(PageContext.HideConnection(1965));
			nodeDisposed = ConnectAspect<MenuItemLayout.PaneEventArgs>(PageContext.HideConnection(2004));
			userDataID = ConnectAspect<MenuItemLayout.ViewCollection>(PageContext.HideConnection(2061));
			lastReason = ConnectAspect<MenuItemLayout.NodeStack>(PageContext.HideConnection(2100));
			pathMap = ConnectAspect<MenuItemLayout.OutlineDictionary>(PageContext.HideConnection(2141));
			fontMap = ConnectAspect<MenuItemLayout.ProcessStack>(PageContext.HideConnection(2178));
			urlHandle = ConnectAspect<MenuItemLayout.DeviceScope>(PageContext.HideConnection(2237));
			wrapperDisposed = ConnectAspect<MenuItemLayout.Connection>(PageContext.HideConnection(2280));
			lockHeader = ConnectAspect<MenuItemLayout.DatabaseSerializer>(PageContext.HideConnection(2333));
			dataCount = ConnectAspect<MenuItemLayout.ConfigSerializer>(PageContext.HideConnection(2376));
			versionHeader = ConnectAspect<MenuItemLayout.GroupToken>(PageContext.HideConnection(2423));
			// Same HideConnection argument as the next line: one native function is bound twice,
			// once with imageData as byte[] and once as IntPtr. The pattern repeats down to
			// cancelCount.
			generatorAvailable = ConnectAspect<MenuItemLayout.TreeNodeToken>(PageContext.HideConnection(2466));
			propStoreInitialized = ConnectAspect<MenuItemLayout.StreamAttribute>(PageContext.HideConnection(2466));
			previousColor = ConnectAspect<MenuItemLayout.DiskContext>(PageContext.HideConnection(2511));
			idCache = ConnectAspect<MenuItemLayout.DeploymentAttribute>(PageContext.HideConnection(2511));
			uriCount = ConnectAspect<MenuItemLayout.DatabaseList>(PageContext.HideConnection(2556));
			parentUri = ConnectAspect<MenuItemLayout.BuilderSite>(PageContext.HideConnection(2556));
			rootMessage = ConnectAspect<MenuItemLayout.ClientLoader>(PageContext.HideConnection(2603));
			queryToken = ConnectAspect<MenuItemLayout.SolutionSet>(PageContext.HideConnection(2603));
			logMap = ConnectAspect<MenuItemLayout.DialogConverter>(PageContext.HideConnection(2666));
			messageAvailable = ConnectAspect<MenuItemLayout.BitmapToken>(PageContext.HideConnection(2666));
			nextUrl = ConnectAspect<MenuItemLayout.ResourceEditor>(PageContext.HideConnection(2725));
			valuesToken = ConnectAspect<MenuItemLayout.ImageStack>(PageContext.HideConnection(2725));
			outputToken = ConnectAspect<MenuItemLayout.StubDictionary>(PageContext.HideConnection(2772));
			previousFont = ConnectAspect<MenuItemLayout.DeviceAttribute>(PageContext.HideConnection(2772));
			nextMessage = ConnectAspect<MenuItemLayout.DomainToken>(PageContext.HideConnection(2849));
			cancelCount = ConnectAspect<MenuItemLayout.ReferenceResolver>(PageContext.HideConnection(2849));
			// From here on, each field gets its own HideConnection argument again.
			lastOutput = ConnectAspect<MenuItemLayout.RegistryAttribute>(PageContext.HideConnection(2922));
			optionsCount = ConnectAspect<MenuItemLayout.ProjectLayout>(PageContext.HideConnection(2979));
			nextCategory = ConnectAspect<MenuItemLayout.ServerProvider>(PageContext.HideConnection(3024));
			lockToken = ConnectAspect<MenuItemLayout.ContextDesigner>(PageContext.HideConnection(3051));
			versionAvailable = ConnectAspect<MenuItemLayout.ControlDictionary>(PageContext.HideConnection(3080));
			keywordsInstance = ConnectAspect<MenuItemLayout.DriveTree>(PageContext.HideConnection(3111));
			previousUrl = ConnectAspect<MenuItemLayout.ViewProvider>(PageContext.HideConnection(3146));
			logCollection = ConnectAspect<MenuItemLayout.ReferenceInfo>(PageContext.HideConnection(3171));
			filterAvailable = ConnectAspect<MenuItemLayout.BookmarkSite>(PageContext.HideConnection(3198));
			containerEnabled = ConnectAspect<MenuItemLayout.ActivatorResolver>(PageContext.HideConnection(3223));
			sessionCount = ConnectAspect<MenuItemLayout.WindowEventArgs>(PageContext.HideConnection(3248));
			currentVariable = ConnectAspect<MenuItemLayout.ConfigResolver>(PageContext.HideConnection(3275));
			lastCaption = ConnectAspect<MenuItemLayout.WindowTable>(PageContext.HideConnection(3312));
			managerAvailable = ConnectAspect<MenuItemLayout.ResourceSite>(PageContext.HideConnection(3339));
			managerLength = ConnectAspect<MenuItemLayout.ToolbarDesigner>(PageContext.HideConnection(3370));
			queryInstance = ConnectAspect<MenuItemLayout.SelectionInvoker>(PageContext.HideConnection(3403));
			uri = ConnectAspect<MenuItemLayout.ReferenceScope>(PageContext.HideConnection(3426));
			colorInstance = ConnectAspect<MenuItemLayout.FunctionToken>(PageContext.HideConnection(3451));
			nextNode = ConnectAspect<MenuItemLayout.ProjectScope>(PageContext.HideConnection(3478));
			activeSession = ConnectAspect<MenuItemLayout.WindowCollection>(PageContext.HideConnection(3515));
			childPath = ConnectAspect<MenuItemLayout.BuilderInvoker>(PageContext.HideConnection(3546));
			parentVariable = ConnectAspect<MenuItemLayout.ConditionAttribute>(PageContext.HideConnection(3585));
			idInstance = ConnectAspect<MenuItemLayout.ViewOptions>(PageContext.HideConnection(3646));
			outputPosition = ConnectAspect<MenuItemLayout.FormScope>(PageContext.HideConnection(3685));
			activeAddress = ConnectAspect<MenuItemLayout.BookmarkList>(PageContext.HideConnection(3738));
			categoryEnabled = ConnectAspect<MenuItemLayout.ConditionQueue>(PageContext.HideConnection(3771));
			userDataSet = ConnectAspect<MenuItemLayout.DirectoryProvider>(PageContext.HideConnection(3808));
			// Once this returns without throwing, every delegate field has been assigned.
			valuesEnabled = ConnectAspect<MenuItemLayout.OptionsLayout>(PageContext.HideConnection(3845));
		}

		/// <summary>
		/// The Delegate constraint limits the type parameter, named activeMessage, to delegate
		/// types such as the MenuItemLayout signatures.
		/// </summary>
		private static activeMessage ConnectAspect<activeMessage>(string a) where activeMessage : Delegate
		{
			// Reading nextReason.Value triggers the factory on the first call. The handle and the
			// name then go to VectorStack.CheckPath, and its result is returned typed as the
			// requested delegate.
			return VectorStack.CheckPath<activeMessage>(nextReason.Value, a);
		}
	}
}

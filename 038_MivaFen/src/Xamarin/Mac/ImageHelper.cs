/*
 * Holds a set of mutable settings: six ints, two ConfigDictionary references, two flags and an
 * IconInvoker. Each one is exposed through a plain get/set property that has no validation or side
 * effects. The class contains no logic of its own, so any meaning or ordering among the values
 * comes from the code that sets and reads them. Only the constructor departs from the field
 * defaults.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ImageHelper
	{
		private int nodePosition;
		private ConfigDictionary childLog;
		private ConfigDictionary childMessage;
		private bool versionDisposed;
		private bool urlCount;
		private int currentSyncObject;
		private IconInvoker handlerDisposed;
		private int timerCache;
		private int sessionAvailable;
		private int timerMap;
		private int rootQuery;
		/// <summary>
		/// Every field the constructor does not set starts at 0, false or null, so both
		/// ConfigDictionary properties return null until they are assigned.
		/// </summary>
		internal ImageHelper()
		{
			// ResolveImage starts at -1 rather than 0.
			this.currentSyncObject = -1;
			// UpdateCommand starts as the static IconInvoker.childMessage value rather than null.
			this.handlerDisposed = IconInvoker.childMessage;
		}
		internal int DisableMethod
		{
			get
			{
				return this.nodePosition;
			}
			set
			{
				this.nodePosition = value;
			}
		}
		internal ConfigDictionary UnregisterStub
		{
			get
			{
				return this.childLog;
			}
			set
			{
				this.childLog = value;
			}
		}
		internal ConfigDictionary RegisterToolbar
		{
			get
			{
				return this.childMessage;
			}
			set
			{
				this.childMessage = value;
			}
		}
		internal bool DisposeMenu
		{
			get
			{
				return this.versionDisposed;
			}
			set
			{
				this.versionDisposed = value;
			}
		}
		internal bool RegisterActivator
		{
			get
			{
				return this.urlCount;
			}
			set
			{
				this.urlCount = value;
			}
		}
		internal int ResolveImage
		{
			get
			{
				return this.currentSyncObject;
			}
			set
			{
				this.currentSyncObject = value;
			}
		}
		internal IconInvoker UpdateCommand
		{
			get
			{
				return this.handlerDisposed;
			}
			set
			{
				this.handlerDisposed = value;
			}
		}
		internal int RemoveOutline
		{
			get
			{
				return this.timerCache;
			}
			set
			{
				this.timerCache = value;
			}
		}
		internal int GenerateComponent
		{
			get
			{
				return this.sessionAvailable;
			}
			set
			{
				this.sessionAvailable = value;
			}
		}
		internal int ExitClient
		{
			get
			{
				return this.timerMap;
			}
			set
			{
				this.timerMap = value;
			}
		}
		internal int CleanToolbox
		{
			get
			{
				return this.rootQuery;
			}
			set
			{
				this.rootQuery = value;
			}
		}
	}
}

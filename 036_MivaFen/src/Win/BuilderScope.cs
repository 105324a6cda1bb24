/*
 * Holds per-scope state: a link to another BuilderScope, two PaneSite references, three integers,
 * two BitmapInvoker values and a ServerContext array. All of it is exposed through plain get/set
 * properties with no checks.
 */
namespace MivaFen.Win
{
	internal class BuilderScope
	{
		private BuilderScope previousMessage;

		private PaneSite wrapperInitialized;

		private PaneSite fontCollection;

		private int handlerDisposed;

		private int windowCollection;

		private int uriLength;

		private BitmapInvoker captionEnabled;

		private BitmapInvoker dataInitialized;

		private ServerContext[] namesMap;

		internal BuilderScope(int previousMessage, WindowTable wrapperInitialized)
		{
			// One PaneSite wraps the table and is stored in both PaneSite fields, so UncheckConfig
			// and TestEditor start as the same instance until either property is reassigned.
			PaneSite site = new PaneSite();
			site.CopyEmulator = wrapperInitialized;
			windowCollection = previousMessage;
			// InsertDisk starts from the table's EditDialog value, while BatchBuildWindow is never
			// set here and stays 0.
			uriLength = wrapperInitialized.EditDialog;
			this.wrapperInitialized = site;
			fontCollection = site;
			captionEnabled = BitmapInvoker.wrapperInitialized;
			dataInitialized = BitmapInvoker.wrapperInitialized;
			// The array and the BuilderScope link start null, so readers of GenerateDeployment or
			// QuoteRegistry see null until a setter runs.
			namesMap = null;
			this.previousMessage = null;
		}

		internal BuilderScope QuoteRegistry
		{
			get
			{
				return previousMessage;
			}
			set
			{
				previousMessage = value;
			}
		}

		internal PaneSite UncheckConfig
		{
			get
			{
				return wrapperInitialized;
			}
			set
			{
				wrapperInitialized = value;
			}
		}

		internal PaneSite TestEditor
		{
			get
			{
				return fontCollection;
			}
			set
			{
				fontCollection = value;
			}
		}

		internal int BatchBuildWindow
		{
			get
			{
				return handlerDisposed;
			}
			set
			{
				handlerDisposed = value;
			}
		}

		internal int ClearStub
		{
			get
			{
				return windowCollection;
			}
			set
			{
				windowCollection = value;
			}
		}

		internal int InsertDisk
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

		internal BitmapInvoker ListMethod
		{
			get
			{
				return captionEnabled;
			}
			set
			{
				captionEnabled = value;
			}
		}

		internal BitmapInvoker ViewVector
		{
			get
			{
				return dataInitialized;
			}
			set
			{
				dataInitialized = value;
			}
		}

		internal ServerContext[] GenerateDeployment
		{
			get
			{
				return namesMap;
			}
			set
			{
				namesMap = value;
			}
		}
	}
}

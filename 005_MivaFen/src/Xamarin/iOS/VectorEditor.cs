namespace MivaFen.Xamarin.iOS
{
	#if WINDOWS_UWP || WINDOWS_PHONE_APP || WINDOWS_PHONE_SILVERLIGHT || NETFX_CORE
	using Windows.UI.Xaml.Media.Imaging;
	#endif

	using MivaFen;
	using MivaFen.Models;
	using MivaFen.Core;
	using MivaFen.Core.Primitives;
	using MivaFen.Rendering;

	#if iOS
	using MivaFen.Xamarin.iOS;
	#endif

	internal class VectorEditor
	{
		private int uriCollection;
		private TextFileEditor containerCache;
		private TextFileEditor filterInitialized;
		private bool nextVersion;
		private bool addressMap;
		private int filterID;
		private MemoryHelper childSession;

		private int variableLength;

		private int idCache;

		private int syncObjectHandle;
		private int messageInitialized;

		internal VectorEditor ()
		{
			this.filterID = -1;
			this.childSession = MemoryHelper.filterInitialized;
		}

		internal int RemovePlugin {
			get {
				return this.uriCollection;
			}

			set {
				this.uriCollection = value;
			}
		}

		internal TextFileEditor NavigateCommand {
			get {
				return this.containerCache;
			}

			set {
				this.containerCache = value;
			}
		}

		internal TextFileEditor RemoveReference {
			get {
				return this.filterInitialized;
			}

			set {
				this.filterInitialized = value;
			}
		}

		internal bool DisconnectFunction {
			get {
				return this.nextVersion;
			}

			set {
				this.nextVersion = value;
			}
		}

		internal bool UpdatePartition {
			get {
				return this.addressMap;
			}

			set {
				this.addressMap = value;
			}
		}

		internal int InsertToolbox {
			get {
				return this.filterID;
			}

			set {
				this.filterID = value;
			}
		}

		internal MemoryHelper AttachMenu {
			get {
				return this.childSession;
			}

			set {
				this.childSession = value;
			}
		}

		internal int DisposeStub {
			get {
				return this.variableLength;
			}

			set {
				this.variableLength = value;
			}
		}

		internal int ListAssistant {
			get {
				return this.idCache;
			}

			set {
				this.idCache = value;
			}
		}

		internal int JoinCommand {
			get {
				return this.syncObjectHandle;
			}

			set {
				this.syncObjectHandle = value;
			}
		}

		internal int OpenContext {
			get {
				return this.messageInitialized;
			}

			set {
				this.messageInitialized = value;
			}
		}
	}
}

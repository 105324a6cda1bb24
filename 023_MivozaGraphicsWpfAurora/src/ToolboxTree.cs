#pragma warning disable 1574

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Security;

	/// <summary>
	/// Version text kept as constants; the three forms differ only in whether a fourth component is
	/// present.
	/// </summary>
	internal class ToolboxTree {
		//
		// version
		//
		private	const		string	shortVersion = "14.0.4";
		internal const		string	userDataSet = "14.0.4.0";
		internal const		string	nextFilter = "14.0.4";
	}

	[SuppressUnmanagedCodeSecurity] //SuppressUnmanagedCodeSecurity enables code to call into unmanaged code without performing a full security check at run time. http://msdn.microsoft.com/en-us/library/system.security.suppressunmanagedcodesecurityattribute.aspx
	internal class ClientSettings : System.IDisposable {
		
		internal nint	lastPropStore;
		private  bool	disposed;

		internal ClientSettings(ContextManager color) {

			// Create new instance of native object.
			this.lastPropStore = ConfigType.ReplaceAssembly(color.lastPropStore);
			// A zero handle from the native call is reported as out of memory, so a constructed
			// instance always holds a live handle.
			if (this.lastPropStore == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(1));
			}
		}

		/// <summary>
		/// Runs from both Dispose and the finalizer; the disposed flag makes the native release
		/// happen at most once.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				// Release native object.
				if (this.lastPropStore != System.IntPtr.Zero) {
					ConfigType.OpenNetwork(this.lastPropStore);
				}
				disposed = true;
			}
		}

		// Destructor.
		~ClientSettings() { Dispose(false); }

		// Releases native object.
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		internal void CleanFunction(double value1, double value2, double value3, double value4) {
			ConfigType.QuoteSymbol(this.lastPropStore, value1, value2, value3, value4);
		}

		internal void ChangeOutline(DiskSerializer document) {
			ConfigType.CheckBuilder(this.lastPropStore, document.lastPropStore);
		}
	}
}

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurity]
	internal class ProcessHelper : System.IDisposable {

		internal				nint	lastPropStore;
		private					bool	disposed;

		/// <summary>
		/// The color struct goes by value to the native brush constructor together with value.
		/// </summary>
		internal ProcessHelper(ContextManager color, double value) {
			
			// Create new instance of native brush.
			this.lastPropStore = ConfigType.NavigateActivity(color.lastPropStore, value);
			// A zero handle is reported as out of memory, so a constructed brush always holds a
			// live handle.
			if (this.lastPropStore == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(322));
			}
		}

		/// <summary>
		/// Shared by Dispose and the finalizer; the flag limits the release to once.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				// Release native brush.
				if (this.lastPropStore != System.IntPtr.Zero) {
				  ConfigType.OpenPage(this.lastPropStore);
				}
				disposed = true;
			}
		}

		// Destructor.
		~ProcessHelper() { Dispose(false); }

		// Releases native brush.
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		internal void CleanFunction(double value1, double value2, double value3, double value4) {
			ConfigType.BuildPlugin(this.lastPropStore, value1, value2, value3, value4);
		}

		internal void ChangeOutline(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int option1, int option2, double value7) {
			// A null array is allowed and sent with a count of zero.
			int pc = (values != null) ? values.Length : 0;
			ConfigType.ExtractDrive(this.lastPropStore, value1, value2, value3, value4, value5, value6, values, pc, option1, option2, value7);
		}

		internal void QuoteXmlFile(DiskSerializer document) {
			ConfigType.TestNetwork(this.lastPropStore, document.lastPropStore);
		}
	}
}

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Security;
	using System;

	[SuppressUnmanagedCodeSecurity]
	internal class DiskSerializer : System.IDisposable {
		
		internal				System.IntPtr	lastPropStore;
		private					bool			disposed;

		/// <summary>
		/// Builds the native document over the region's handle with twelve numbers and a mode;
		/// region must not be null.
		/// </summary>
		internal DiskSerializer(ConfigSettings region, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode) {

			// Create new instance of native document object.
			this.lastPropStore = ConfigType.ListBuilder(region.userDataSet, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			// A zero handle is reported as out of memory.
			if (this.lastPropStore == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(255));
			}
		}
		/// <summary>
		/// Shared by Dispose and the finalizer; the disposed flag keeps the native release to one
		/// call.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				// Release native document object.
				if (this.lastPropStore != System.IntPtr.Zero) {
					ConfigType.EditDisk(this.lastPropStore);
				}
				disposed = true;
			}
		}

		// Destructor.
		~DiskSerializer() { Dispose(false); }

		// Releases native document object.
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}

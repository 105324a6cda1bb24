#pragma warning disable 1591, 3001, 3008, 3009

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Security;
	using System;

	[SuppressUnmanagedCodeSecurity]
	internal class AddinOptions : System.IDisposable  {

		internal				nint	lastPropStore;
		private					bool	disposed;

		internal AddinOptions(int width, int height) {

			// Create new instance of native renderer.
			this.lastPropStore = ConfigType.ReduceTemplate(width, height);
			// A zero handle is reported as out of memory, so a constructed renderer always holds a
			// live handle.
			if (this.lastPropStore == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(194));
			}
		}

		/// <summary>
		/// Called from both Dispose and the finalizer; the disposed flag keeps the release to a
		/// single native call.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				// Release native renderer.
				if (this.lastPropStore != System.IntPtr.Zero) {
					ConfigType.RegisterAspect(this.lastPropStore);
				}
				disposed = true;
			}
		}

		// Destructor.
		~AddinOptions() { Dispose(false); }

		// Releases native renderer.
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		internal void CleanFunction(double value1, double value2) {
			ConfigType.DisableForm(this.lastPropStore, value1, value2);
		}

		internal void ChangeOutline(double value1, double value2) {
			ConfigType.SortEmulator(this.lastPropStore, value1, value2);
		}

		internal void QuoteXmlFile(double value1, double value2, double value3, double value4, double value5, double value6) {
			ConfigType.BuildClient(this.lastPropStore, value1, value2, value3, value4, value5, value6);
		}

		internal void SelectOptions() {
			ConfigType.GenerateBookmark(lastPropStore);
		}

		internal void BuildToolbar(byte[] data, double[] values) {
			// Lengths come from the arrays, so both must be non-null; an empty array is sent with
			// length zero.
			ConfigType.AddMenu(this.lastPropStore, data, data.Length, values, values.Length);
		}
	}
}

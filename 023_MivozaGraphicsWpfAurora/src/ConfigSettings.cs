#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Security;
	using System;

	[SuppressUnmanagedCodeSecurity]
	internal class ConfigSettings : System.IDisposable {

		/// <summary>
		/// Bytes per pixel: 4 for full color, 1 otherwise; a sub-region copies it from its source.
		/// </summary>
		private							int		pixelSize;
		internal						IntPtr	userDataSet;
		/// <summary>
		/// Width and height come from the bounds. Example: left 10, right 110 gives width 100.
		/// </summary>
		internal						int		nextFilter;
		internal						int		generatorID;
		private							bool	disposed;

		/// <summary>
		/// Defaults to full color.
		/// </summary>
		internal ConfigSettings(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true) {
		}

		internal ConfigSettings(int left, int top, int right, int bottom, bool fullColor) {
			this.nextFilter = right - left;
			this.generatorID = bottom - top;
			if (fullColor) {
				this.pixelSize = 4;
				this.userDataSet = ConfigType.UpdateGroup(left, top, right, bottom);
			}
			else {
				this.pixelSize = 1;
				this.userDataSet = ConfigType.UncheckControl(left, top, right, bottom);
			}
			if (this.userDataSet == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(381));
			}
		}

		/// <summary>
		/// Only the full-color path uses data; the single-byte path allocates just as the
		/// constructor without data does.
		/// </summary>
		internal ConfigSettings(System.IntPtr data, int left, int top, int right, int bottom, bool fullColor) {
			this.nextFilter = right - left;
			this.generatorID = bottom - top;
			if (fullColor) {
				this.pixelSize = 4;
				this.userDataSet = ConfigType.ReduceBuilder(data, left, top, right, bottom);
			}
			else {
				this.pixelSize = 1;
				this.userDataSet = ConfigType.UncheckControl(left, top, right, bottom);
			}
			if (this.userDataSet == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(381));
			}
		}

		/// <summary>
		/// Pixel size is copied from source; the new native region is built from the source handle
		/// and these bounds.
		/// </summary>
		internal ConfigSettings(ConfigSettings source, int left, int top, int right, int bottom) {
			this.pixelSize		= source.pixelSize;
			this.nextFilter		= right - left;
			this.generatorID	= bottom - top;

			this.userDataSet = ConfigType.PrintTeltanex(source.userDataSet, left, top, right, bottom);

			if (this.userDataSet == IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(381));
			}
		}

		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				// Release native region.
				if (userDataSet != System.IntPtr.Zero) {
					ConfigType.BuildNode(userDataSet);
				}
				disposed = true;
			}
		}

		// Destructor.
		~ConfigSettings() { Dispose(false); }

		// Releases native region.
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Uses this region's stored width and height; BuildToolbar takes them from the caller
		/// instead.
		/// </summary>
		internal void SelectOptions(int x, int y) {
			ConfigType.CleanConfig(this.userDataSet, x, y, nextFilter, generatorID);
		}

		internal void BuildToolbar(int x, int y, int width, int height) {
			ConfigType.CleanConfig(this.userDataSet, x, y, width, height);
		}

		internal void IncreaseConfig(byte[] data) {
			ConfigType.DeleteLine(userDataSet, data);
		}

		internal void LoadSolution(byte[] data) {
			ConfigType.ChangeNetwork(userDataSet, data);
		}
	}
}

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using System.Security;
	using System;
	using MivaFen.Graphics;

	[SuppressUnmanagedCodeSecurity]
	internal class GroupTree : DirectoryResolver, System.IDisposable {

		internal			nint	userDataSet;
		private				bool	disposed;

		internal GroupTree(ConfigSettings region) {

			userDataSet = ConfigType.FormatDockingPane(region.userDataSet);
			// A zero handle is reported as out of memory, so later calls always have a live
			// handle.
			if (userDataSet == System.IntPtr.Zero) {
				throw new System.OutOfMemoryException(DriveProvider.ExtractEditor(125));
			}
		}

		/// <summary>
		/// Shared by Dispose and the finalizer; the disposed flag limits the native release to one
		/// call.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				if (userDataSet != System.IntPtr.Zero) {
					ConfigType.OpenDirectory(userDataSet);
				}
				disposed = true;
			}
		}

		~GroupTree() { Dispose(false); }

		public override void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		internal override void CleanFunction(double value1, double value2, double value3, double value4, double value5, double value6) {
			ConfigType.PublishVector(this.userDataSet, value1, value2, value3, value4, value5, value6);
		}

		internal override void ChangeOutline(double value1, double value2, double value3, double value4, double value5, double value6) {
			ConfigType.DisableLine(this.userDataSet, value1, value2, value3, value4, value5, value6);
		}

		internal override void QuoteXmlFile(double value1, double value2, double value3, double value4) {
			ConfigType.FindComponent(this.userDataSet, value1, value2, value3, value4);
		}

		internal override void SelectOptions(int value) {
			// A nonzero native status raises InvalidOperationException; this is the only override
			// here that checks a status.
			if (ConfigType.ReduceEmulator(userDataSet, value) != 0) {
				throw new InvalidOperationException(DriveProvider.ExtractEditor(64));
			}
		}

		internal override void BuildToolbar(int value) {
			ConfigType.SelectActivator(userDataSet, value);
		}

		internal override void IncreaseConfig(int value) {
			ConfigType.DisposeMethod(userDataSet, value);
		}

		internal override void LoadSolution(double value1, double value2, double value3, double value4, double value5, double value6) {
			ConfigType.AllocateConfig(this.userDataSet, value1, value2, value3, value4, value5, value6);
		}

		internal override PdfMatrix FormatDrive() {
			// Starts from identity values, so the result is identity if the native call leaves
			// them unchanged.
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;
			ConfigType.ListOptions(userDataSet, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override PdfMatrix ChangeDomain() {
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, offsetX = 0, offsetY = 0;
			ConfigType.AllocateComponent(userDataSet, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override void FindSymbol(ProcessHelper brush, AddinOptions renderer) {
			ConfigType.DisposeControl(this.userDataSet, brush.lastPropStore, renderer.lastPropStore);
		}

		internal override void ChangeTreeNode(ClientSettings source, AddinOptions renderer, int x, int y) {
			ConfigType.BatchBuildProject(this.userDataSet, source.lastPropStore, renderer.lastPropStore, x, y);
		}

		internal override void ReplaceEditor(DiskSerializer document, double value) {
			ConfigType.ExtractView(this.userDataSet, document.lastPropStore, value);
		}

		internal override void DisablePage(AddinOptions renderer, ProcessHelper brush, byte value1, byte value2) {
			// A null brush is sent as a zero handle; renderer has no such check and must not be
			// null.
			System.IntPtr p = (brush != null) ? (brush.lastPropStore) : System.IntPtr.Zero;
			ConfigType.ReduceImage(this.userDataSet, renderer.lastPropStore, p, value1, value2);
		}

		internal override void ExitResource(int x, int y, int width, int height) {
			// Native side takes corners rather than a size: (10, 20, 30, 40) is sent as 10, 20,
			// 40, 60.
			ConfigType.DisableActivator(this.userDataSet, x, y, x + width, y + height);
		}

		internal override void FreeContext(ConfigSettings region) {
			// A null region is sent as a zero handle; ExitMethod and SplitNode have no such check
			// and need a region.
			if (region != null) {
				ConfigType.EditTextFile(userDataSet, region.userDataSet);
			}
			else {
				ConfigType.EditTextFile(userDataSet, System.IntPtr.Zero);
			}
		}

		internal override void ReduceBookmark(ref int x, ref int y, ref int width, ref int height) {
			// Native side fills w and h with the right and bottom edges; they are turned back into
			// sizes. Example: x 10, right 40 gives width 30.
			int w = 0, h = 0;
			ConfigType.SaveDockingPane(this.userDataSet, ref x, ref y, ref w, ref h);
			width = w - x;
			height = h - y;
		}

		internal override void ExitMethod(ConfigSettings region, int x, int y) {
			ConfigType.EditMenu(this.userDataSet, region.userDataSet, x, y);
		}

		internal override void DisconnectIcon(byte[] data, uint width, uint height, int stride, double value) {
			ConfigType.AllocatePane(this.userDataSet, data, width, height, stride, value);
		}

		internal override void DisconnectIcon(IntPtr data, uint width, uint height, int stride, double value) {
			ConfigType.EditContext(this.userDataSet, data, width, height, stride, value);
		}

		internal override void ClearDirectory(byte[] data, uint width, uint height, int stride, double value) {
			ConfigType.SelectWindow(this.userDataSet, data, width, height, stride, value);
		}

		internal override void ClearDirectory(IntPtr data, uint width, uint height, int stride, double value) {
			ConfigType.EditEmulator(this.userDataSet, data, width, height, stride, value);
		}

		internal override void EnableComponent(IntPtr data, uint width, uint height, int stride, double value) {
			ConfigType.ExtractDialog(this.userDataSet, data, width, height, stride, value);
		}

		internal override void DeleteCommand(byte[] data, uint width, uint height, int stride, double value) {
			ConfigType.AllocateSelection(this.userDataSet, data, width, height, stride, value);
		}

		internal override void DeleteCommand(IntPtr data, uint width, uint height, int stride, double value) {
			ConfigType.SearchCommand(this.userDataSet, data, width, height, stride, value);
		}

		internal override void CloseBitmap(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value) {
			ConfigType.InsertVector(this.userDataSet, data, width, height, stride, extraData, extraLength, value);
		}

		internal override void CloseBitmap(IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value) {
			ConfigType.IncreaseBookmark(this.userDataSet, data, width, height, stride, extraData, extraLength, value);
		}

		internal override void DeleteWindow(byte[] data, uint width, uint height, int stride, byte[] extraData, double value) {
			ConfigType.ExitTextFile(this.userDataSet, data, width, height, stride, extraData, value);
		}

		internal override void DeleteWindow(IntPtr data, uint width, uint height, int stride, byte[] extraData, double value) {
			ConfigType.UncheckTeltanex(this.userDataSet, data, width, height, stride, extraData, value);
		}

		internal override void DisposeResource(double value1, double value2, double value3, double value4, ContextManager color1, ContextManager color2, bool flag) {
			// Colors cross as packed 32-bit values and the flag as 1 or 0.
			ConfigType.UncheckContext(this.userDataSet, value1, value2, value3, value4, color1.ExtractEditor(), color2.ExtractEditor(), flag ? 1 : 0);
		}

		internal override void SplitNode(ConfigSettings region, double value) {
			ConfigType.SplitNetwork(this.userDataSet, region.userDataSet, value);
		}
	}
}

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora {
	using MivaFen.Graphics;
	using System;

	/// <summary>
	/// Base with no-op virtual members, so callers can use it with no native backing; GroupTree
	/// overrides them with native calls.
	/// </summary>
	internal class DirectoryResolver {

		internal object lastPropStore;

		internal DirectoryResolver() { }

		/// <summary>
		/// Nothing to release here; overridden where native state exists.
		/// </summary>
		public virtual void Dispose() { }

		internal virtual void CleanFunction(double value1, double value2, double value3, double value4, double value5, double value6) { }

		internal virtual void ChangeOutline(double value1, double value2, double value3, double value4, double value5, double value6) { }

		internal virtual void QuoteXmlFile(double value1, double value2, double value3, double value4) { }

		internal virtual void SelectOptions(int value) { }

		internal virtual void BuildToolbar(int value) { }

		internal virtual void IncreaseConfig(int value) { }

		internal virtual void LoadSolution(double value1, double value2, double value3, double value4, double value5, double value6) { }

		/// <summary>
		/// Returns whatever the parameterless PdfMatrix constructor gives; GroupTree instead reads
		/// the native matrix.
		/// </summary>
		internal virtual PdfMatrix FormatDrive() {
			return new PdfMatrix();
		}

		internal virtual PdfMatrix ChangeDomain() {
			return new PdfMatrix();
		}

		internal virtual void FindSymbol(ProcessHelper brush, AddinOptions renderer) { }

		internal virtual void ChangeTreeNode(ClientSettings source, AddinOptions renderer, int x, int y) { }

		internal virtual void ReplaceEditor(DiskSerializer document, double value) { }

		internal virtual void DisablePage(AddinOptions renderer, ProcessHelper brush, byte value1, byte value2) { }

		internal virtual void ExitResource(int x, int y, int width, int height) { }

		internal virtual void FreeContext(ConfigSettings region) { }

		/// <summary>
		/// Reports an empty area: width and height become zero, x and y are left as passed in.
		/// </summary>
		internal virtual void ReduceBookmark(ref int x, ref int y, ref int width, ref int height) { width = 0; height = 0; }

		internal virtual void ExitMethod(ConfigSettings region, int x, int y) { }

		/// <summary>
		/// Pixel calls come as byte-array and raw-pointer overload pairs; EnableComponent exists
		/// only in the pointer form.
		/// </summary>
		internal virtual void DisconnectIcon(byte[] data, uint width, uint height, int stride, double value) { }

		internal virtual void DisconnectIcon(System.IntPtr data, uint width, uint height, int stride, double value) { }

		internal virtual void ClearDirectory(byte[] data, uint width, uint height, int stride, double value) { }

		internal virtual void ClearDirectory(System.IntPtr data, uint width, uint height, int stride, double value) { }

		internal virtual void EnableComponent(System.IntPtr data, uint width, uint height, int stride, double value) { }

		internal virtual void DeleteCommand(byte[] data, uint width, uint height, int stride, double value) { }

		internal virtual void DeleteCommand(System.IntPtr data, uint width, uint height, int stride, double value) { }

		internal virtual void CloseBitmap(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value) { }

		internal virtual void CloseBitmap(System.IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value) { }

		internal virtual void DeleteWindow(byte[] data, uint width, uint height, int stride, byte[] extraData, double value) { }

		internal virtual void DeleteWindow(System.IntPtr data, uint width, uint height, int stride, byte[] extraData, double value) { }

		/// <summary>
		/// Colors are passed as ContextManager objects; the native-backed override packs each into
		/// a 32-bit value.
		/// </summary>
		internal virtual void DisposeResource(double value1, double value2, double value3, double value4, ContextManager color1, ContextManager color2, bool flag) { }

		internal virtual void SplitNode(ConfigSettings region, double value) { }
	}
}

/*
 * Wraps native handles from DeviceService in disposable classes. Each of these constructors asks
 * DeviceService for a handle and throws OutOfMemoryException when it gets IntPtr.Zero. A guarded
 * method then releases the handle once, whether Dispose or the finalizer calls it.
 * ComponentCollection holds four doubles: ProjectContext and ReferenceEventArgs pass them to
 * native creation calls, and IconInfo packs them into 32-bit values. IconInfo overrides the empty
 * virtual members of LineCollection and forwards each call with its own handle plus handles read
 * from argument objects, so those objects must not be disposed while a call needs them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Owns one native handle created from a ComponentCollection's struct.
	/// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack walk on
	/// each native call made from this class.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ProjectContext:IDisposable
	{
		/// <summary>
		/// Non-zero once construction succeeds, since the constructor throws otherwise. After
		/// release it keeps its old value, so only the flag below tells whether the handle is still
		/// live.
		/// </summary>
		internal IntPtr activeReason;
		/// <summary>
		/// Set after the first release, making every later ViewReference call do nothing.
		/// </summary>
		private bool reasonPosition;
		internal ProjectContext(ComponentCollection color)
		{
			// If this throws, the object has no live handle; its finalizer still runs but skips
			// the release because the field is IntPtr.Zero.
			this.activeReason = DeviceService.AddDrive(color.activeReason);
			if(this.activeReason == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(1));
		}
		/// <summary>
		/// Releases the handle at most once. The disposing argument is not read, so the finalizer
		/// and Dispose take the same path.
		/// </summary>
		protected virtual void ViewReference(bool disposing)
		{
			if(!reasonPosition)
			{
				if(this.activeReason != IntPtr.Zero)
				{
					DeviceService.ViewAddin(this.activeReason);
				}
				reasonPosition = true;
			}
		}
		~ProjectContext()
		{
			ViewReference(false);
		}
		public void Dispose()
		{
			ViewReference(true);
			// The handle is already released, so finalization would have nothing left to do.
			GC.SuppressFinalize(this);
		}
		internal void ToggleDialog(double value1, double value2, double value3, double value4)
		{
			DeviceService.AddLine(this.activeReason, value1, value2, value3, value4);
		}
		/// <summary>
		/// Reads the PluginResolver's handle field; a disposed PluginResolver still holds the old
		/// value and would pass a released handle.
		/// </summary>
		internal void AddSolution(PluginResolver pattern)
		{
			DeviceService.DisposeDeployment(this.activeReason, pattern.activeReason);
		}
	}
	/// <summary>
	/// Keeps its four components exactly as given, with no range check, inside a packed struct
	/// handed to native code.
	/// </summary>
	internal class ComponentCollection
	{
		internal ViewSerializer activeReason;
		internal ComponentCollection(double component1, double component2, double component3, double component4)
		{
			this.activeReason = default(ViewSerializer);
			this.activeReason.activeReason = component1;
			this.activeReason.reasonPosition = component2;
			this.activeReason.activeUri = component3;
			this.activeReason.previousManager = component4;
		}
		/// <summary>
		/// Scales each component by 255 and adds 0.5 so the truncating cast rounds to nearest. The
		/// first component lands in the top byte and the fourth in the low byte. For 1.0, 0.5, 0.0,
		/// 1.0 this gives 255, 128 (127.5 + 0.5), 0 and 255, which is 0xFF8000FF. A component from
		/// 0 to 1 yields one byte from 0 to 255.
		/// </summary>
		internal uint SplitClient()
		{
			return ((uint)(this.activeReason.activeReason * 255 + 0.5) << 24) + ((uint)(this.activeReason.reasonPosition * 255 + 0.5) << 16) + ((uint)(this.activeReason.activeUri * 255 + 0.5) << 8) + (uint)(this.activeReason.previousManager * 255 + 0.5);
		}
		/// <summary>
		/// Sequential layout with Pack = 1 keeps the four doubles in declaration order as one
		/// 32-byte block with no padding, the shape DeviceService receives.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct ViewSerializer
		{
			internal double activeReason;
			internal double reasonPosition;
			internal double activeUri;
			internal double previousManager;
		}
	}
	/// <summary>
	/// Base class whose virtual members do nothing or return defaults, so a subclass overrides only
	/// the operations it backs with native code.
	/// </summary>
	internal class LineCollection
	{
		internal object activeReason;
		internal LineCollection() { }
		/// <summary>
		/// LineCollection does not implement IDisposable itself; IconInfo overrides this method and
		/// adds the interface.
		/// </summary>
		public virtual void Dispose() { }
		internal virtual void ToggleDialog(double m11, double m12, double m21, double m22, double dx, double dy) { }
		internal virtual void AddSolution(double m11, double m12, double m21, double m22, double dx, double dy) { }
		internal virtual void UncheckAddin(double x, double y, double width, double height) { }
		internal virtual void ExtractFile(int value) { }
		internal virtual void ViewAssistant(int value) { }
		internal virtual void OpenDialog(int value) { }
		internal virtual void RemoveDrive(double m11, double m12, double m21, double m22, double dx, double dy) { }
		/// <summary>
		/// Returns a newly constructed PdfMatrix without touching native code; IconInfo's override
		/// asks DeviceService instead.
		/// </summary>
		internal virtual MivaFen.Graphics.PdfMatrix ReplaceTeltanex()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}
		internal virtual MivaFen.Graphics.PdfMatrix DeployAspect()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}
		internal virtual void SelectPane(ReferenceEventArgs pen, CommandQueue path) { }
		internal virtual void HideStub(ProjectContext brush, CommandQueue path, int mode1, int mode2) { }
		internal virtual void LoadMenuItem(PluginResolver pattern, double opacity) { }
		internal virtual void ToggleVector(CommandQueue path, ReferenceEventArgs pen, byte mode1, byte mode2) { }
		internal virtual void ProcessConnection(int x, int y, int width, int height) { }
		internal virtual void TestTeltanex(MenuItemConverter mask) { }
		/// <summary>
		/// Sets only width and height to 0; x and y keep whatever the caller passed.
		/// </summary>
		internal virtual void DetachProcess(ref int x, ref int y, ref int width, ref int height)
		{
			width = 0;
			height = 0;
		}
		internal virtual void CheckConnection(MenuItemConverter bitmap, int x, int y) { }
		internal virtual void GenerateStub(byte[] data, uint width, uint height, int stride, double opacity) { }
		internal virtual void GenerateStub(IntPtr data, uint width, uint height, int stride, double opacity) { }
		internal virtual void FormatTreeNode(byte[] data, uint width, uint height, int stride, double opacity) { }
		internal virtual void FormatTreeNode(IntPtr data, uint width, uint height, int stride, double opacity) { }
		internal virtual void ResolveOptions(IntPtr data, uint width, uint height, int stride, double opacity) { }
		internal virtual void DisposeVector(byte[] data, uint width, uint height, int stride, double opacity) { }
		internal virtual void DisposeVector(IntPtr data, uint width, uint height, int stride, double opacity) { }
		internal virtual void ReduceXmlFile(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity) { }
		internal virtual void ReduceXmlFile(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity) { }
		internal virtual void CopyConnection(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity) { }
		internal virtual void CopyConnection(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity) { }
		internal virtual void CopyXmlFile(double x, double y, double width, double height, ComponentCollection color1, ComponentCollection color2, bool flag) { }
		internal virtual void DisconnectDeployment(MenuItemConverter bitmap, double opacity) { }
	}
	/// <summary>
	/// Owns a native handle created from a MenuItemConverter's handle, and each override passes
	/// this handle first to its DeviceService call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class IconInfo:LineCollection,IDisposable
	{
		internal IntPtr reasonPosition;
		/// <summary>
		/// Set after the first release so the finalizer and Dispose cannot free the handle twice.
		/// </summary>
		private bool activeUri;
		internal IconInfo(MenuItemConverter target)
		{
			reasonPosition = DeviceService.OrderBuilder(target.reasonPosition);
			if(reasonPosition == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(125));
		}
		/// <summary>
		/// Releases the handle at most once; the disposing argument is not read.
		/// </summary>
		protected virtual void RemoveTextFile(bool disposing)
		{
			if(!activeUri)
			{
				if(reasonPosition != IntPtr.Zero)
				{
					DeviceService.BuildNode(reasonPosition);
				}
				activeUri = true;
			}
		}
		~IconInfo()
		{
			RemoveTextFile(false);
		}
		public override void Dispose()
		{
			RemoveTextFile(true);
			GC.SuppressFinalize(this);
		}
		internal override void ToggleDialog(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			DeviceService.SortMenuItem(reasonPosition, m11, m12, m21, m22, dx, dy);
		}
		internal override void AddSolution(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			DeviceService.AttachComponent(reasonPosition, m11, m12, m21, m22, dx, dy);
		}
		internal override void UncheckAddin(double x, double y, double width, double height)
		{
			DeviceService.ExitTeltanex(reasonPosition, x, y, width, height);
		}
		/// <summary>
		/// Any nonzero native return is raised as InvalidOperationException; zero returns normally.
		/// </summary>
		internal override void ExtractFile(int value)
		{
			if(DeviceService.DeleteSymbol(reasonPosition, value) != 0)
				throw new InvalidOperationException(FormSettings.SplitClient(64));
		}
		internal override void ViewAssistant(int value)
		{
			DeviceService.DeployProject(reasonPosition, value);
		}
		internal override void OpenDialog(int value)
		{
			DeviceService.DisconnectOutline(reasonPosition, value);
		}
		internal override void RemoveDrive(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			DeviceService.InsertOutline(reasonPosition, m11, m12, m21, m22, dx, dy);
		}
		/// <summary>
		/// Native code overwrites the six values through ref. Starting from 1, 0, 0, 1, 0, 0 means
		/// the result is the identity if nothing is written.
		/// </summary>
		internal override MivaFen.Graphics.PdfMatrix ReplaceTeltanex()
		{
			double m11 = 1.0; double m12 = 0.0; double m21 = 0.0; double m22 = 1.0; double dx = 0.0; double dy = 0.0;
			DeviceService.RebuildNode(reasonPosition, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, dx, dy);
		}
		internal override MivaFen.Graphics.PdfMatrix DeployAspect()
		{
			// Same identity start as ReplaceTeltanex.
			double m11 = 1.0; double m12 = 0.0; double m21 = 0.0; double m22 = 1.0; double dx = 0.0; double dy = 0.0;
			DeviceService.FindStore(reasonPosition, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, dx, dy);
		}
		internal override void SelectPane(ReferenceEventArgs pen, CommandQueue path)
		{
			DeviceService.IncreaseDisk(reasonPosition, pen.activeReason, path.activeReason);
		}
		internal override void HideStub(ProjectContext brush, CommandQueue path, int mode1, int mode2)
		{
			DeviceService.CopyToolbar(reasonPosition, brush.activeReason, path.activeReason, mode1, mode2);
		}
		internal override void LoadMenuItem(PluginResolver pattern, double opacity)
		{
			DeviceService.EnableComponent(reasonPosition, pattern.activeReason, opacity);
		}
		/// <summary>
		/// A null pen is allowed and sends IntPtr.Zero, but path is dereferenced without a check.
		/// </summary>
		internal override void ToggleVector(CommandQueue path, ReferenceEventArgs pen, byte mode1, byte mode2)
		{
			IntPtr penHandle = pen != null ? pen.activeReason : IntPtr.Zero;
			DeviceService.AllocateForm(reasonPosition, path.activeReason, penHandle, mode1, mode2);
		}
		/// <summary>
		/// Converts a size into a far corner for native code: x 10 with width 5 sends right 15.
		/// </summary>
		internal override void ProcessConnection(int x, int y, int width, int height)
		{
			DeviceService.PublishSymbol(reasonPosition, x, y, x + width, y + height);
		}
		/// <summary>
		/// A null mask is allowed and sends IntPtr.Zero instead of a handle.
		/// </summary>
		internal override void TestTeltanex(MenuItemConverter mask)
		{
			if(mask != null)
			{
				DeviceService.RegisterCommand(reasonPosition, mask.reasonPosition);
				return;
			}
			DeviceService.RegisterCommand(reasonPosition, IntPtr.Zero);
		}
		/// <summary>
		/// Native code fills x, y and the far corner, then the size is derived from them: x 10 and
		/// right 30 give width 20. Right and bottom start at 0, so if native code writes nothing,
		/// width becomes -x.
		/// </summary>
		internal override void DetachProcess(ref int x, ref int y, ref int width, ref int height)
		{
			int right = 0;
			int bottom = 0;
			DeviceService.UncheckActivator(reasonPosition, ref x, ref y, ref right, ref bottom);
			width = right - x;
			height = bottom - y;
		}
		internal override void CheckConnection(MenuItemConverter bitmap, int x, int y)
		{
			DeviceService.OpenResource(reasonPosition, bitmap.reasonPosition, x, y);
		}
		/// <summary>
		/// The byte[] and IntPtr overloads of these image methods reach different DeviceService
		/// entry points with the same size, stride and opacity arguments.
		/// </summary>
		internal override void GenerateStub(byte[] data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.FormatForm(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void GenerateStub(IntPtr data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.RegisterDatabase(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void FormatTreeNode(byte[] data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.SearchResource(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void FormatTreeNode(IntPtr data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.FreeTreeNode(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void ResolveOptions(IntPtr data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.BatchBuildReference(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void DisposeVector(byte[] data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.DeployOptions(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void DisposeVector(IntPtr data, uint width, uint height, int stride, double opacity)
		{
			DeviceService.OpenProject(reasonPosition, data, width, height, stride, opacity);
		}
		internal override void ReduceXmlFile(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
			DeviceService.ChangeAddin(reasonPosition, data, width, height, stride, mask, maskStride, opacity);
		}
		internal override void ReduceXmlFile(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
			DeviceService.DeployAssembly(reasonPosition, data, width, height, stride, mask, maskStride, opacity);
		}
		internal override void CopyConnection(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
			DeviceService.ShowRegistry(reasonPosition, data, width, height, stride, mask, opacity);
		}
		internal override void CopyConnection(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
			DeviceService.BuildProcess(reasonPosition, data, width, height, stride, mask, opacity);
		}
		/// <summary>
		/// Both ComponentCollection values are packed to 32 bits through SplitClient, and flag is
		/// sent as 1 or 0.
		/// </summary>
		internal override void CopyXmlFile(double x, double y, double width, double height, ComponentCollection color1, ComponentCollection color2, bool flag)
		{
			DeviceService.BuildView(reasonPosition, x, y, width, height, color1.SplitClient(), color2.SplitClient(), flag ? 1 : 0);
		}
		internal override void DisconnectDeployment(MenuItemConverter bitmap, double opacity)
		{
			DeviceService.OpenTextFile(reasonPosition, bitmap.reasonPosition, opacity);
		}
	}
	/// <summary>
	/// Owns a native handle created from two ints; each method sends coordinates or arrays along
	/// with that handle.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class CommandQueue:IDisposable
	{
		internal IntPtr activeReason;
		/// <summary>
		/// Set after the first release; later ViewReference calls do nothing.
		/// </summary>
		private bool reasonPosition;
		internal CommandQueue(int value1, int value2)
		{
			this.activeReason = DeviceService.NavigatePane(value1, value2);
			if(this.activeReason == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(194));
		}
		/// <summary>
		/// Releases at most once; the disposing argument is not read.
		/// </summary>
		protected virtual void ViewReference(bool disposing)
		{
			if(!reasonPosition)
			{
				if(this.activeReason != IntPtr.Zero)
				{
					DeviceService.DisposePane(this.activeReason);
				}
				reasonPosition = true;
			}
		}
		~CommandQueue()
		{
			ViewReference(false);
		}
		public void Dispose()
		{
			ViewReference(true);
			GC.SuppressFinalize(this);
		}
		internal void ToggleDialog(double x, double y)
		{
			DeviceService.FormatMenuItem(this.activeReason, x, y);
		}
		internal void AddSolution(double x, double y)
		{
			DeviceService.SelectMemory(this.activeReason, x, y);
		}
		internal void UncheckAddin(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			DeviceService.FreeComponent(this.activeReason, x1, y1, x2, y2, x3, y3);
		}
		internal void ExtractFile()
		{
			DeviceService.SearchImage(this.activeReason);
		}
		/// <summary>
		/// Each array goes with its own Length. A null types or points throws
		/// NullReferenceException before any native call.
		/// </summary>
		internal void ViewAssistant(byte[] types, double[] points)
		{
			DeviceService.InsertServer(this.activeReason, types, types.Length, points, points.Length);
		}
	}
	/// <summary>
	/// Owns a native handle built from a MenuItemConverter's handle, twelve doubles and a mode, so
	/// the bitmap must hold a live handle when this is constructed.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class PluginResolver:IDisposable
	{
		internal IntPtr activeReason;
		private bool reasonPosition;
		internal PluginResolver(MenuItemConverter bitmap, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
		{
			this.activeReason = DeviceService.OpenOutline(bitmap.reasonPosition, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			if(this.activeReason == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(255));
		}
		/// <summary>
		/// Releases at most once; the disposing argument is not read.
		/// </summary>
		protected virtual void ViewReference(bool disposing)
		{
			if(!reasonPosition)
			{
				if(this.activeReason != IntPtr.Zero)
				{
					DeviceService.ToggleDrive(this.activeReason);
				}
				reasonPosition = true;
			}
		}
		~PluginResolver()
		{
			ViewReference(false);
		}
		public void Dispose()
		{
			ViewReference(true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Owns a native handle created from a ComponentCollection's struct and a width.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ReferenceEventArgs:IDisposable
	{
		internal IntPtr activeReason;
		private bool reasonPosition;
		internal ReferenceEventArgs(ComponentCollection color, double width)
		{
			this.activeReason = DeviceService.UnregisterActivity(color.activeReason, width);
			if(this.activeReason == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(322));
		}
		/// <summary>
		/// Releases at most once; the disposing argument is not read.
		/// </summary>
		protected virtual void ViewReference(bool disposing)
		{
			if(!reasonPosition)
			{
				if(this.activeReason != IntPtr.Zero)
				{
					DeviceService.DisposeForm(this.activeReason);
				}
				reasonPosition = true;
			}
		}
		~ReferenceEventArgs()
		{
			ViewReference(false);
		}
		public void Dispose()
		{
			ViewReference(true);
			GC.SuppressFinalize(this);
		}
		internal void ToggleDialog(double value1, double value2, double value3, double value4)
		{
			DeviceService.RemoveReference(this.activeReason, value1, value2, value3, value4);
		}
		/// <summary>
		/// A null dashes array is allowed and sends a count of 0 with it.
		/// </summary>
		internal void AddSolution(double value1, double value2, double value3, double value4, double value5, double value6, double[] dashes, int mode1, int mode2, double value7)
		{
			int dashCount = dashes != null ? dashes.Length : 0;
			DeviceService.ProcessDeployment(this.activeReason, value1, value2, value3, value4, value5, value6, dashes, dashCount, mode1, mode2, value7);
		}
		internal void UncheckAddin(PluginResolver pattern)
		{
			DeviceService.Resolve(this.activeReason, pattern.activeReason);
		}
	}
	/// <summary>
	/// Owns a native handle for a rectangle and stores that rectangle's width and height. The three
	/// constructors build the handle fresh, from an IntPtr source, or from another
	/// MenuItemConverter's handle.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class MenuItemConverter:IDisposable
	{
		/// <summary>
		/// 4 when built with hasColor true and 1 otherwise; the derived constructor copies it from
		/// its source.
		/// </summary>
		private int activeReason;
		internal IntPtr reasonPosition;
		/// <summary>
		/// Width from right - left, e.g. left 10 and right 110 give 100. Not checked, so a reversed
		/// rectangle stores a negative value.
		/// </summary>
		internal int activeUri;
		/// <summary>
		/// Height from bottom - top, computed the same way as the width.
		/// </summary>
		internal int previousManager;
		private bool syncObjectCount;
		/// <summary>
		/// Defaults hasColor to true.
		/// </summary>
		internal MenuItemConverter(int left, int top, int right, int bottom):this(left, top, right, bottom, true)
		{
		}
		internal MenuItemConverter(int left, int top, int right, int bottom, bool hasColor)
		{
			this.activeUri = right - left;
			this.previousManager = bottom - top;
			if(hasColor)
			{
				this.activeReason = 4;
				this.reasonPosition = DeviceService.DeployDirectory(left, top, right, bottom);
			}
			else
			{
				this.activeReason = 1;
				this.reasonPosition = DeviceService.OrderTemplate(left, top, right, bottom);
			}
			if(this.reasonPosition == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(381));
		}
		/// <summary>
		/// With hasColor false the source pointer is not passed on, and the handle comes from the
		/// same call as the colorless fresh constructor.
		/// </summary>
		internal MenuItemConverter(IntPtr source, int left, int top, int right, int bottom, bool hasColor)
		{
			this.activeUri = right - left;
			this.previousManager = bottom - top;
			if(hasColor)
			{
				this.activeReason = 4;
				this.reasonPosition = DeviceService.QuoteTeltanex(source, left, top, right, bottom);
			}
			else
			{
				this.activeReason = 1;
				this.reasonPosition = DeviceService.OrderTemplate(left, top, right, bottom);
			}
			if(this.reasonPosition == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(381));
		}
		/// <summary>
		/// Copies the source's 4-or-1 value; the source must still hold a live handle.
		/// </summary>
		internal MenuItemConverter(MenuItemConverter source, int left, int top, int right, int bottom)
		{
			this.activeReason = source.activeReason;
			this.activeUri = right - left;
			this.previousManager = bottom - top;
			this.reasonPosition = DeviceService.Increase(source.reasonPosition, left, top, right, bottom);
			if(this.reasonPosition == IntPtr.Zero)
				throw new OutOfMemoryException(FormSettings.SplitClient(381));
		}
		/// <summary>
		/// Releases the handle at most once; syncObjectCount records that it has been freed.
		/// </summary>
		protected virtual void UncheckAddin(bool disposing)
		{
			if(!syncObjectCount)
			{
				if(reasonPosition != IntPtr.Zero)
				{
					DeviceService.EnableView(reasonPosition);
				}
				syncObjectCount = true;
			}
		}
		~MenuItemConverter()
		{
			UncheckAddin(false);
		}
		public void Dispose()
		{
			UncheckAddin(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Sends the stored width and height, so the full rectangle size goes with the given
		/// position.
		/// </summary>
		internal void ExtractFile(int x, int y)
		{
			DeviceService.BatchBuildStub(reasonPosition, x, y, activeUri, previousManager);
		}
		/// <summary>
		/// Same DeviceService call as ExtractFile, but with a caller-supplied size in place of the
		/// stored one.
		/// </summary>
		internal void ViewAssistant(int x, int y, int width, int height)
		{
			DeviceService.BatchBuildStub(reasonPosition, x, y, width, height);
		}
		internal void OpenDialog(byte[] data)
		{
			DeviceService.CopySelection(reasonPosition, data);
		}
		internal void RemoveDrive(byte[] data)
		{
			DeviceService.BatchBuildStore(reasonPosition, data);
		}
	}
}

/*
 * Wraps native handles obtained through PaneEditor in managed classes that own and release them.
 * Each owning class gets its handle in its constructor and throws OutOfMemoryException when the
 * native call returns IntPtr.Zero. It frees the handle once, through a flag-guarded release method
 * called from both Dispose and the finalizer. Objects hand one another's handles or color structs
 * to native calls: a GroupLayout handle feeds ContextList and ReferenceConverter, and
 * LineAttribute data feeds PathType and NetworkDictionary. PartitionAttribute supplies no-op
 * virtual operations, which ContextList overrides to forward to native code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	#region Version
	/// <summary>
	/// Holds three string constants. Only the two internal ones can be read by other types, because
	/// shortVersion has default private access.
	/// </summary>
	internal class MenuCollection {
		const string shortVersion = "15.0.0";
		internal const string dataPosition = "15.0.0.0";
		internal const string nextFilter = "15.0.0";
	}
	#endregion

	#region Matrix

	/// <summary>
	/// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each native call
	/// this class makes, which lowers the cost of frequent calls.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class PathType : IDisposable
	{
		#region Fields

		/// <summary>
		/// Native handle owned by this instance. It is set once in the constructor and read
		/// directly by callers, and it is not cleared after release.
		/// </summary>
		internal IntPtr activeManager;
		/// <summary>
		/// Guards release so the native free runs at most once, even when Dispose is followed by
		/// the finalizer or Dispose is called twice.
		/// </summary>
		bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the native object by passing the color's four-double struct by value, so later
		/// changes to the LineAttribute do not affect this handle.
		/// </summary>
		internal PathType(LineAttribute color)
		{
			this.activeManager = PaneEditor.CloneTextFile(color.activeManager);

			// A zero handle means native allocation failed; throwing here means no instance ever
			// holds a zero handle.
			if (this.activeManager == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Matrix.");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The disposing argument is not consulted; both Dispose and the finalizer take the same
		/// path and free only the native handle.
		/// </summary>
		protected virtual void BuildMenu(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeManager != IntPtr.Zero)
				{
					PaneEditor.ShowWindow(this.activeManager);
				}

				disposed = true;
			}
		}

		~PathType()
		{
			BuildMenu(false);
		}

		public void Dispose()
		{
			BuildMenu(true);

			// Once the handle is released, the finalizer has nothing left to do, so it is removed
			// from the finalization queue.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Forwards four doubles straight to the native object with no validation or conversion.
		/// </summary>
		internal void OrderProject(double
			x, double y, double width, double height)
		{
			PaneEditor.EnableDrive(this.activeManager, x, y, width, height);
		}

		/// <summary>
		/// Requires a non-null font, because its handle is read without a check.
		/// </summary>
		internal void IncreaseStream(ReferenceConverter font)
		{
			PaneEditor.DeployEmulator(this.activeManager, font.activeManager);
		}

		#endregion
	}

	#endregion

	#region NativeColor

	/// <summary>
	/// Keeps a color as four doubles in a blittable struct for native calls, and can also pack it
	/// into one 32-bit integer.
	/// </summary>
	internal class LineAttribute
	{
		internal NetworkInvoker activeManager;

		#region Constructors

		/// <summary>
		/// Arguments are stored in alpha, red, green, blue order into the struct's first through
		/// fourth fields, and that order is the layout native code receives.
		/// </summary>
		internal LineAttribute(double alpha, double red, double green, double blue)
		{
			this.activeManager = new NetworkInvoker();

			this.activeManager.activeManager = alpha;
			this.activeManager.dataPosition = red;
			this.activeManager.nextFilter = green;
			this.activeManager.managerToken = blue;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Scales each component by 255, adds 0.5 and truncates, which rounds to the nearest
		/// integer, then shifts it into its byte. For example, alpha 1.0, red 0.5, green 0, blue
		/// 1.0 give 255, 128, 0, 255, which pack to 0xFF8000FF. Components are meant to lie in 0..1
		/// so each rounded value fits in 0..255.
		/// </summary>
		internal uint ConnectStream()
		{
			return (((uint)((activeManager.activeManager * 255) + 0.5)) << 24) +
				(((uint)((activeManager.dataPosition * 255) + 0.5)) << 16) +
				(((uint)((activeManager.nextFilter * 255) + 0.5)) << 8) +
				((uint)((activeManager.managerToken * 255) + 0.5));
		}

#pragma warning disable 0169

		/// <summary>
		/// Sequential layout with Pack = 1 fixes the four doubles at consecutive 8-byte offsets, 32
		/// bytes in all, matching what native code reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct NetworkInvoker
		{
			internal double activeManager;
			internal double dataPosition;
			internal double nextFilter;
			internal double managerToken;
		}
#pragma warning restore
		#endregion

	}
	#endregion

	#region NativeObject

	/// <summary>
	/// Base class whose virtual operations do nothing. ContextList overrides them to reach native
	/// code, so calls made through a plain instance have no effect.
	/// </summary>
	internal class PartitionAttribute
	{
		/// <summary>
		/// Not read or written by any code in this class or its subclass here.
		/// </summary>
		internal object activeManager;

		#region Constructors

		internal PartitionAttribute()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Declared virtual so ContextList can override it to free its native handle; the base
		/// instance owns nothing to release.
		/// </summary>
		public virtual void Dispose()
		{
		}

		internal virtual void OrderProject(double
			a, double b, double c, double d, double tx, double ty)
		{

		}

		internal virtual void IncreaseStream(double
			a, double b, double c, double d, double tx, double ty)
		{
		}

		internal virtual void AttachOutline(double
			x, double y, double width, double height)
		{
		}

		internal virtual void BuildPage(int value)
		{
		}

		internal virtual void SplitContext(int value)
		{
		}

		internal virtual void ShowReference(int value)
		{
		}

		internal virtual void ClearAssembly(
			double a, double b, double c, double d, double tx, double ty)
		{
		}

		/// <summary>
		/// Returns a default-constructed PdfMatrix, while ContextList returns values read back from
		/// native code.
		/// </summary>
		internal virtual MivaFen.Graphics.PdfMatrix ExtractContext()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}

		internal virtual MivaFen.Graphics.PdfMatrix DisconnectToolbox()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}

		internal virtual void AddBuilder(NetworkDictionary pen, ActionQueue brush)
		{
		}

		internal virtual void ProcessDisk(PathType item, ActionQueue brush, int x, int y)
		{
		}

		internal virtual void BuildContext(ReferenceConverter font, double size)
		{
		}

		internal virtual void RebuildNetwork(ActionQueue brush, NetworkDictionary pen, byte option1, byte option2)
		{
		}

		internal virtual void EnableProject(int x, int y, int width, int height)
		{
		}

		internal virtual void ListReference(GroupLayout region)
		{
		}

		/// <summary>
		/// Leaves x and y as the caller passed them and reports an empty size.
		/// </summary>
		internal virtual void SearchIcon(ref int x, ref int y, ref int width, ref int height)
		{
			width = 0;
			height = 0;
		}

		internal virtual void QuotePage(GroupLayout region, int x, int y)
		{
		}

		internal virtual void ExtractAction(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void ExtractAction(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void HideActivator(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void HideActivator(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void SortAssistant(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void PrintMenu(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void PrintMenu(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void RegisterLine(byte[] data, uint width, uint height, int stride,
			byte[] mask, uint maskLength, double value)
		{
		}

		internal virtual void RegisterLine(IntPtr data, uint width, uint height, int stride,
			byte[] mask, uint maskLength, double value)
		{
		}

		internal virtual void ResolveToolbox(byte[] data, uint width, uint height, int stride,
			byte[] mask, double value)
		{
		}

		internal virtual void ResolveToolbox(IntPtr data, uint width, uint height, int stride,
			byte[] mask, double value)
		{
		}

		internal virtual void ListCondition(
			double x, double y, double width, double height,
			LineAttribute color1, LineAttribute color2, bool flag)
		{
		}

		internal virtual void IncreaseGroup(GroupLayout region, double value)
		{
		}

		#endregion
	}

	#endregion

	#region NativeObject

	/// <summary>
	/// Owns a native object created from a GroupLayout's handle, and forwards each
	/// PartitionAttribute operation to it through PaneEditor.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class ContextList : PartitionAttribute, IDisposable
	{
		#region Fields

		/// <summary>
		/// Native handle for this object; every override passes it as the first native argument.
		/// </summary>
		internal IntPtr dataPosition;
		bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Requires a non-null region, because region.dataPosition is read without a check.
		/// </summary>
		internal ContextList(GroupLayout region)
		{
			dataPosition = PaneEditor.ExtractSymbol(region.dataPosition);

			if (dataPosition == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Path.");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Same once-only release pattern as the other owning classes, but with its own native free
		/// call.
		/// </summary>
		protected virtual void Enable(bool disposing)
		{
			if (!disposed)
			{
				if (dataPosition != IntPtr.Zero)
				{
					PaneEditor.ToggleActivator(dataPosition);
				}

				disposed = true;
			}
		}

		~ContextList()
		{
			Enable(false);
		}

		/// <summary>
		/// Overrides the base no-op, so disposal through a PartitionAttribute reference also frees
		/// the native handle.
		/// </summary>
		public override void Dispose()
		{
			Enable(true);

			GC.SuppressFinalize(this);
		}

		internal override void OrderProject(
			double
			a, double b, double c, double d, double tx, double ty)
		{
			PaneEditor.DisconnectContext(this.dataPosition, a, b, c, d, tx, ty);
		}

		internal override void IncreaseStream(
			double
			a, double b, double c, double d, double tx, double ty)
		{
			PaneEditor.DisableDevice(this.dataPosition, a, b, c, d, tx, ty);
		}

		internal override void AttachOutline(
			double
			x, double y, double width, double height)
		{
			PaneEditor.FindClient(this.dataPosition, x, y, width, height);
		}

		/// <summary>
		/// A nonzero native result is treated as failure and turned into an exception; zero means
		/// success and nothing is returned.
		/// </summary>
		internal override void BuildPage(int value)
		{
			int temp = PaneEditor.TogglePackage(dataPosition, value);

			if (temp != 0)
			{
				throw new InvalidOperationException("Unable to change dash array.");
			}
		}

		internal override void SplitContext(int value)
		{
			PaneEditor.AllocateBuilder(dataPosition, value);
		}

		internal override void ShowReference(int value)
		{
			PaneEditor.PrintAspect(dataPosition, value);
		}

		internal override void ClearAssembly(
			double a, double b, double c, double d, double tx, double ty)
		{
			PaneEditor.OrderWindow(this.dataPosition, a, b, c, d, tx, ty);
		}

		/// <summary>
		/// The six values start as the identity (a = d = 1, all others 0), so any value the native
		/// call leaves unset stays at its identity entry in the result.
		/// </summary>
		internal override MivaFen.Graphics.PdfMatrix ExtractContext()
		{
			double a = 1;
			double b = 0;
			double c = 0;
			double d = 1;
			double tx = 0;
			double ty = 0;

			PaneEditor.ReduceNode(dataPosition, ref a, ref b, ref c, ref d, ref tx, ref ty);

			return new MivaFen.Graphics.PdfMatrix(a, b, c, d, tx, ty);
		}

		/// <summary>
		/// Uses the same identity defaults as ExtractContext, but reads through a different native
		/// call.
		/// </summary>
		internal override MivaFen.Graphics.PdfMatrix DisconnectToolbox()
		{
			double a = 1;
			double b = 0;
			double c = 0;
			double d = 1;
			double tx = 0;
			double ty = 0;

			PaneEditor.CloseIcon(dataPosition, ref a, ref b, ref c, ref d, ref tx, ref ty);

			return new MivaFen.Graphics.PdfMatrix(a, b, c, d, tx, ty);
		}

		/// <summary>
		/// Both pen and brush must be non-null; their handles are read without checks.
		/// </summary>
		internal override void AddBuilder(NetworkDictionary pen, ActionQueue brush)
		{
			PaneEditor.DetachMenu(this.dataPosition, pen.activeManager, brush.activeManager);
		}

		internal override void ProcessDisk(
			PathType item, ActionQueue brush, int x, int y)
		{
			PaneEditor.TogglePage(this.dataPosition, item.activeManager, brush.activeManager, x, y);
		}

		internal override void BuildContext(ReferenceConverter font, double size)
		{
			PaneEditor.PublishEditor(this.dataPosition, font.activeManager, size);
		}

		/// <summary>
		/// Brush is required, while a null pen is passed to native code as IntPtr.Zero. The two
		/// bytes are forwarded unchanged.
		/// </summary>
		internal override void RebuildNetwork(
			ActionQueue brush, NetworkDictionary pen, byte option1, byte option2)
		{
			IntPtr dashArrayPtr = pen != null ? pen.activeManager : IntPtr.Zero;
			PaneEditor.OpenTextFile(this.dataPosition, brush.activeManager, dashArrayPtr, option1, option2);
		}

		/// <summary>
		/// Native code takes edges rather than a size, so width and height become right and bottom.
		/// For example, x 10 with width 5 gives right 15.
		/// </summary>
		internal override void EnableProject(int x, int y, int width, int height)
		{
			PaneEditor.LoadBitmap(this.dataPosition, x, y, x + width, y + height);
		}

		/// <summary>
		/// A null region is forwarded as IntPtr.Zero instead of throwing.
		/// </summary>
		internal override void ListReference(GroupLayout region)
		{
			if (region != null)
			{
				PaneEditor.JoinPage(dataPosition, region.dataPosition);
			}
			else
			{
				PaneEditor.JoinPage(dataPosition, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Native code reports the left and top edges in x and y and the right and bottom edges in
		/// the two locals. Subtracting gives the size: x 10 with right edge 40 yields width 30, and
		/// y 5 with bottom edge 25 yields height 20.
		/// </summary>
		internal override void SearchIcon(ref int x, ref int y, ref int width, ref int height)
		{
			int maxWidth = 0;
			int maxHeight = 0;
			PaneEditor.AllocateVector(this.dataPosition, ref x, ref y, ref maxWidth, ref maxHeight);
			width = maxWidth - x;
			height = maxHeight - y;
		}

		internal override void QuotePage(GroupLayout region, int x, int y)
		{
			PaneEditor.ClearNode(this.dataPosition, region.dataPosition, x, y);
		}

		/// <summary>
		/// Each pixel-buffer operation has a managed-array form and a raw-pointer form, and each
		/// form goes to a separate native entry point. With the IntPtr form, the caller must keep
		/// the memory valid for width, height and stride.
		/// </summary>
		internal override void ExtractAction(byte[] data, uint
			width, uint height, int stride, double value)
		{
			PaneEditor.CleanProcess(this.dataPosition, data, width, height, stride, value);
		}

		internal override void ExtractAction(IntPtr data, uint
			width, uint height, int stride, double value)
		{
			PaneEditor.PrintView(this.dataPosition, data, width, height, stride, value);
		}

		internal override void HideActivator(byte[] data, uint
			width, uint height, int stride, double value)
		{
			PaneEditor.PublishDockingPane(this.dataPosition, data, width, height, stride, value);
		}

		internal override void HideActivator(IntPtr data, uint
			width, uint height, int stride, double value)
		{
			PaneEditor.UnregisterPane(this.dataPosition, data, width, height, stride, value);
		}

		internal override void SortAssistant(IntPtr data, uint
			width, uint height, int stride, double value)
		{
			PaneEditor.DeleteAspect(this.dataPosition, data, width, height, stride, value);
		}

		internal override void PrintMenu(byte[] data, uint width, uint height, int
			stride, double value)
		{
			PaneEditor.DisconnectActivator(this.dataPosition, data, width, height, stride, value);
		}

		internal override void PrintMenu(IntPtr data, uint width, uint height, int
			stride, double value)
		{
			PaneEditor.ProcessForm(this.dataPosition, data, width, height, stride, value);
		}

		internal override void RegisterLine(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskLength, double value)
		{
			PaneEditor.BatchBuildAssistant(this.dataPosition, data, width, height, stride, mask, maskLength, value);
		}

		internal override void RegisterLine(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskLength, double value)
		{
			PaneEditor.GenerateSolution(this.dataPosition, data, width, height, stride, mask, maskLength, value);
		}

		internal override void ResolveToolbox(byte[] data, uint width, uint height, int stride, byte[] mask, double value)
		{
			PaneEditor.AddCommand(this.dataPosition, data, width, height, stride, mask, value);
		}

		internal override void ResolveToolbox(IntPtr data, uint width, uint height, int stride, byte[] mask, double value)
		{
			PaneEditor.DisposeToolbox(this.dataPosition, data, width, height, stride, mask, value);
		}

		/// <summary>
		/// Both colors are packed to 32-bit values with ConnectStream, and the bool is sent as 1 or
		/// 0 because the native entry point takes an int.
		/// </summary>
		internal override void ListCondition(
			double x, double y, double width, double height,
			LineAttribute color1, LineAttribute color2, bool flag)
		{
			PaneEditor.ShowPage(this.dataPosition, x, y, width, height,
				color1.ConnectStream(), color2.ConnectStream(), flag == true ? 1 : 0);
		}

		/// <summary>
		/// Requires a non-null region; its handle is read without a check.
		/// </summary>
		internal override void IncreaseGroup(GroupLayout region, double value)
		{
			PaneEditor.FindPath(this.dataPosition, region.dataPosition, value);
		}

		#endregion
	}

	#endregion

	#region NativeBrush

	/// <summary>
	/// Owns a native object created from two integers and released through FormatPlugin.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class ActionQueue : IDisposable
	{
		#region Fields

		internal IntPtr activeManager;
		bool disposed;

		#endregion

		#region Constructors

		internal ActionQueue(int first, int
			second)
		{
			// The two integers go straight to native code unchanged.
			this.activeManager = PaneEditor.CopyStub(first, second);

			if (this.activeManager == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Brush.");
			}
		}

		#endregion

		#region Methods

		protected virtual void BuildMenu(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeManager != IntPtr.Zero)
				{
					PaneEditor.FormatPlugin(this.activeManager);
				}

				disposed = true;
			}
		}

		~ActionQueue()
		{
			BuildMenu(false);
		}

		public void Dispose()
		{
			BuildMenu(true);

			GC.SuppressFinalize(this);
		}

		internal void OrderProject(double
			x, double y)
		{
			PaneEditor.ProcessEmulator(this.activeManager, x, y);
		}

		internal void IncreaseStream(double
			x, double y)
		{
			PaneEditor.QuoteQueue(this.activeManager, x, y);
		}

		internal void AttachOutline(double
			a, double b, double c, double d, double tx, double ty)
		{
			PaneEditor.CloneProcess(this.activeManager, a, b, c, d, tx, ty);
		}

		internal void BuildPage()
		{
			PaneEditor.FindOptions(activeManager);
		}

		/// <summary>
		/// Both arrays must be non-null, because their Length is read here. Each array is passed
		/// with its own length so native code knows how many elements to read.
		/// </summary>
		internal void SplitContext(byte[] data, double[] values)
		{
			PaneEditor.GenerateConnection(this.activeManager, data, data.Length, values, values.Length);
		}

		#endregion
	}

	#endregion

	#region NativeFont

	/// <summary>
	/// Owns a native object built from a region handle plus twelve doubles and an integer mode.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class ReferenceConverter : IDisposable
	{
		#region Fields

		internal IntPtr activeManager;
		bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Requires a non-null region. The thirteen numeric arguments are forwarded in order with
		/// no checks.
		/// </summary>
		internal ReferenceConverter(GroupLayout region, double value1, double value2, double value3, double value4, double value5,
			double value6, double value7, double value8, double value9, double value10, double value11,
			double value12, int mode)
		{
			this.activeManager = PaneEditor.SelectBitmap(region.dataPosition, value1, value2, value3, value4,
				value5, value6, value7, value8, value9, value10, value11, value12, mode);

			if (this.activeManager == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Font.");
			}
		}

		#endregion

		#region Methods

		protected virtual void BuildMenu(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeManager != IntPtr.Zero)
				{
					PaneEditor.SortAspect(this.activeManager);
				}

				disposed = true;
			}
		}

		~ReferenceConverter()
		{
			BuildMenu(false);
		}

		public void Dispose()
		{
			BuildMenu(true);

			GC.SuppressFinalize(this);
		}

		#endregion
	}

	#endregion

	#region NativePen

	/// <summary>
	/// Owns a native object built from a color struct and a width.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class NetworkDictionary : IDisposable
	{
		#region Fields

		internal IntPtr activeManager;
		bool disposed;

		#endregion

		#region Constructors

		internal NetworkDictionary(LineAttribute color, double
			width)
		{
			// The color's struct is passed by value, so the handle keeps the color it had at
			// construction.
			this.activeManager = PaneEditor.SplitIcon(color.activeManager, width);

			if (this.activeManager == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Pen.");
			}
		}

		#endregion

		#region Methods

		protected virtual void BuildMenu(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeManager != IntPtr.Zero)
				{
					PaneEditor.ConnectOutline(this.activeManager);
				}

				disposed = true;
			}
		}

		~NetworkDictionary()
		{
			BuildMenu(false);
		}

		public void Dispose()
		{
			BuildMenu(true);

			GC.SuppressFinalize(this);
		}

		internal void OrderProject(double
			value1, double value2, double value3, double value4)
		{
			PaneEditor.IncreaseComponent(this.activeManager, value1, value2, value3, value4);
		}

		/// <summary>
		/// A null dashArray is allowed and is sent with length 0, so native code reads no dash
		/// values.
		/// </summary>
		internal void IncreaseStream(double
			a, double b, double c, double d,
			double tx, double ty, double[] dashArray, int style1, int style2, double limit)
		{
			int dashArraylength = dashArray != null ? dashArray.Length : 0;

			PaneEditor.ClearClient(this.activeManager, a, b, c, d, tx,
				ty, dashArray, dashArraylength, style1, style2, limit);
		}

		/// <summary>
		/// Requires a non-null font, because its handle is read without a check.
		/// </summary>
		internal void AttachOutline(ReferenceConverter font)
		{
			PaneEditor.OpenPartition(this.activeManager, font.activeManager);
		}

		#endregion
	}

	#endregion

	#region NativeRegion

	/// <summary>
	/// Owns a native region handle and remembers the width and height of the rectangle it was built
	/// from.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class GroupLayout : IDisposable
	{
		#region Fields

		/// <summary>
		/// Set by every constructor and copied by the copying constructor; no other code here reads
		/// it.
		/// </summary>
		int combineMode;
		internal IntPtr dataPosition;
		/// <summary>
		/// Width, computed as right minus left. For example, left 10 and right 50 give 40.
		/// </summary>
		internal int nextFilter;
		/// <summary>
		/// Height, computed as bottom minus top. BuildPage uses it together with nextFilter.
		/// </summary>
		internal int managerToken;
		bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults to the including form.
		/// </summary>
		internal GroupLayout(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true)
		{

		}

		/// <summary>
		/// The excluding branch uses a different native constructor but the same rectangle, and it
		/// stores the same width and height.
		/// </summary>
		internal GroupLayout(int left, int top, int right, int bottom, bool include)
		{
			this.nextFilter = right - left;
			this.managerToken = bottom - top;

			if (include)
			{
				this.combineMode = 4; //CombineModeIncludeRect
				this.dataPosition = PaneEditor.LoadMenuItem(left, top, right, bottom);
			}
			else
			{
				this.combineMode = 1; //CombineModeExclude
				this.dataPosition = PaneEditor.RemoveOutline(left, top, right, bottom);
			}

			if (this.dataPosition == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Region.");
			}
		}

		/// <summary>
		/// Only the including branch uses handle; the excluding branch ignores it and matches the
		/// other constructor's excluding path.
		/// </summary>
		internal GroupLayout(IntPtr handle, int left, int top, int right, int
			bottom, bool include)
		{
			this.nextFilter = right - left;
			this.managerToken = bottom - top;

			if (include)
			{
				this.combineMode = 4; //CombineModeIncludeRect
				this.dataPosition = PaneEditor.SaveToolbox(handle, left, top, right, bottom);
			}
			else
			{
				this.combineMode = 1; //CombineModeExclude
				this.dataPosition = PaneEditor.RemoveOutline(left, top, right, bottom);
			}

			if (this.dataPosition == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Region.");
			}
		}

		/// <summary>
		/// Takes its mode from source and builds its handle from source's handle, so source must be
		/// non-null and not yet released.
		/// </summary>
		internal GroupLayout(GroupLayout source, int left, int top, int right, int bottom)
		{
			this.combineMode = source.combineMode;
			this.nextFilter = right - left;
			this.managerToken = bottom - top;
			this.dataPosition = PaneEditor.DetachMemory(source.dataPosition, left, top, right, bottom);

			if (this.dataPosition == IntPtr.Zero)
			{
				throw new OutOfMemoryException("Unable to allocate Region.");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Unlike the other classes, the release method here is named AttachOutline, but it follows
		/// the same once-only pattern.
		/// </summary>
		protected virtual void AttachOutline(bool disposing)
		{
			if (!disposed)
			{
				if (dataPosition != IntPtr.Zero)
				{
					PaneEditor.LoadActivator(dataPosition);
				}

				disposed = true;
			}
		}

		~GroupLayout()
		{
			AttachOutline(false);
		}

		public void Dispose()
		{
			AttachOutline(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Uses the stored width and height, so only the position changes, and the size stays as
		/// set at construction.
		/// </summary>
		internal void BuildPage(int x, int y)
		{
			PaneEditor.ViewIcon(this.dataPosition, x, y, nextFilter, managerToken);
		}

		/// <summary>
		/// Same native call as BuildPage, but the caller supplies the size in place of the stored
		/// one.
		/// </summary>
		internal void SplitContext(int x, int y, int width, int height)
		{
			PaneEditor.ViewIcon(this.dataPosition, x, y, width, height);
		}

		/// <summary>
		/// The byte array goes to native code unchanged; its required length is defined by the
		/// native side.
		/// </summary>
		internal void ShowReference(byte[] data)
		{
			PaneEditor.ChangeConnection(dataPosition, data);
		}

		internal void ClearAssembly(byte[] data)
		{
			PaneEditor.SearchTeltanex(dataPosition, data);
		}
		#endregion
	}
	#endregion
}

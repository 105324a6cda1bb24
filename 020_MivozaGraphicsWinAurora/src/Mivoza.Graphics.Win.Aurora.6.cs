/*
 * Wraps native handles returned by MethodScope in managed objects, throwing OutOfMemoryException
 * when a creation call returns IntPtr.Zero. ConnectionTable, VectorSite, StoreTree,
 * FunctionAttribute and LineType are built from colours, coordinates or other handles. Template, a
 * DiskOptions subclass, forwards drawing and transform calls to MethodScope. Each wrapper releases
 * its handle at most once, from Dispose or its finalizer, guarded by a private flag. Handles
 * passed between objects, such as a LineType's handle given to a FunctionAttribute or a Template,
 * must still be live when the call runs. Error messages come from DeploymentHelper.FindBitmap,
 * which reads strings from a byte table loaded once from an embedded resource.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Owns a native handle created from a ProjectOptions colour; SortDrive hands a
	/// FunctionAttribute's handle to the native side, and Template.DeleteQueue passes this handle
	/// on.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ConnectionTable :  IDisposable
	{
		/// <summary>
		/// Native handle; stays non-zero for a constructed object because the constructor throws
		/// otherwise.
		/// </summary>
		internal IntPtr captionLength;

		/// <summary>
		/// Set once the handle has been released, so a later Dispose or finalizer call does
		/// nothing.
		/// </summary>
		private bool previousUrl;

		internal ConnectionTable(ProjectOptions color)
		{
			// The four-double colour struct is handed to the native side rather than the packed
			// ARGB value.
			this.captionLength = MethodScope.CopyComponent(color.captionLength);
			if (this.captionLength == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(1));
			}

		}

		/// <summary>
		/// Release path shared by Dispose and the finalizer; the disposing flag does not change
		/// what it does.
		/// </summary>
		protected virtual void ConnectConnection(bool disposing)
		{
			if (!previousUrl)
			{
				if (this.captionLength != IntPtr.Zero)
				{
					MethodScope.SortContext(this.captionLength);
				}

				previousUrl = true;
			}
		}

		~ConnectionTable()
		{
			ConnectConnection(false);
		}

		public void Dispose()
		{
			ConnectConnection(true);
			// Release has already run, so the finalizer is skipped and cannot release the handle a
			// second time.
			GC.SuppressFinalize(this);
		}

		internal void ExitDialog(double x1, double y1, double x2, double y2)
		{
			MethodScope.LoadProject(this.captionLength, x1, y1, x2, y2);
		}

		internal void SortDrive(FunctionAttribute pattern)
		{
			MethodScope.FindPane(this.captionLength, pattern.captionLength);
		}

	}
    /// <summary>
    /// Holds a colour as four doubles, which native calls take as a struct and drawing calls take
    /// as a packed 32-bit value.
    /// </summary>
    internal class ProjectOptions
    {
        internal FormInvoker captionLength;

        internal ProjectOptions(double alpha, double red, double green, double blue)
        {
            this.captionLength = new FormInvoker();
            this.captionLength.captionLength = alpha;
            this.captionLength.previousUrl = red;
            this.captionLength.childCancel = green;
            this.captionLength.wrapperDisposed = blue;
        }

        internal uint FindBitmap()
        {
            // Packs alpha, red, green and blue into one uint, alpha in the top byte, by scaling
            // each part to 0..255 and adding 0.5 before the cast truncates, which rounds
            // non-negative inputs. For example (1, 0.5, 0, 1) gives 255, 128, 0, 255, i.e.
            // 0xFF8000FF. Because the parts are added rather than masked, each stays in its own
            // byte only while the input lies between 0 and 1.
            return (((uint)(captionLength.captionLength * 255.0d + 0.5d)) << 24) + (((uint)(captionLength.previousUrl * 255.0d + 0.5d)) << 16) + (((uint)(captionLength.childCancel * 255.0d + 0.5d)) << 8) + (((uint)(captionLength.wrapperDisposed * 255.0d + 0.5d)));
        }

        /// <summary>
        /// Sequential layout with Pack = 1 fixes the native layout at four consecutive doubles in
        /// the order alpha, red, green, blue.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct FormInvoker
        {
            internal double captionLength;
            internal double previousUrl;
            internal double childCancel;
            internal double wrapperDisposed;
        }
    }
	/// <summary>
	/// Base whose virtual members mostly do nothing, so a caller holding a plain DiskOptions can
	/// issue every call without effect; Template overrides each one with a native call.
	/// </summary>
	internal class DiskOptions
	{
		internal object captionLength;

		internal DiskOptions()
		{
		}

		public virtual void Dispose()
		{
		}

		internal virtual void ExitDialog(double m11, double m12, double m21, double m22, double dx, double dy)
		{
		}

		internal virtual void SortDrive(double m11, double m12, double m21, double m22, double dx, double dy)
		{
		}

		internal virtual void ListBitmap(double x, double y, double width, double height)
		{
		}

		internal virtual void AttachLine(int value)
		{
		}

		internal virtual void Join(int value)
		{
		}

		internal virtual void ListMethod(int value)
		{
		}

		internal virtual void PublishAssembly(double m11, double m12, double m21, double m22, double dx, double dy)
		{
		}

		/// <summary>
		/// Both matrix getters return a default-constructed PdfMatrix here, not a value read from
		/// anywhere.
		/// </summary>
		internal virtual PdfMatrix EditConfig()
		{
			return new PdfMatrix();
		}

		internal virtual PdfMatrix ProcessTreeNode()
		{
			return new PdfMatrix();
		}

		internal virtual void ExitAssembly(VectorSite pen, StoreTree path)
		{
		}

		internal virtual void DeleteQueue(ConnectionTable brush, StoreTree path, int value1, int value2)
		{
		}

		internal virtual void ProcessIcon(FunctionAttribute pattern, double opacity)
		{
		}

		internal virtual void BatchBuildContext(StoreTree path, VectorSite pen, byte value1, byte value2)
		{
		}

		internal virtual void ReduceWindow(int x, int y, int width, int height)
		{
		}

		internal virtual void CheckSolution(LineType mask)
		{
		}

		/// <summary>
		/// Reports an empty area: width and height become zero while x and y keep whatever the
		/// caller passed in.
		/// </summary>
		internal virtual void BatchBuildDeployment(ref int x, ref int y, ref int width, ref int height)
		{
			width = height = 0;
		}

		internal virtual void CheckAspect(LineType bitmap, int x, int y)
		{
		}

		internal virtual void AllocateDevice(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void AllocateDevice(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void EditDomain(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void EditDomain(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void ToggleGroup(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void UnregisterCondition(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void UnregisterCondition(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void InsertDisk(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
		}

        internal virtual void InsertDisk(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
		}

		internal virtual void DisableFile(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
		}

		internal virtual void DisableFile(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
		}

		internal virtual void FormatToolbar(double x, double y, double width, double height, ProjectOptions firstColor, ProjectOptions secondColor, bool flag)
		{
		}

		internal virtual void DisposeCommand(LineType bitmap, double opacity)
		{
		}

	}
	/// <summary>
	/// DiskOptions implementation bound to a native handle created from a LineType's handle; each
	/// override passes previousUrl first to one MethodScope call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class Template :  DiskOptions, IDisposable
	{
		internal IntPtr previousUrl;

		private bool childCancel;

		internal Template(LineType bitmap)
		{
			// Only the LineType's handle is used, so the LineType must not be disposed while
			// native calls still depend on it.
			previousUrl = MethodScope.ResolveMethod(bitmap.previousUrl);
			if (previousUrl == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(125));
			}

		}

		protected virtual void UnregisterDeployment(bool disposing)
		{
			if (!childCancel)
			{
				if (previousUrl != IntPtr.Zero)
				{
					MethodScope.SortAssistant(previousUrl);
				}

				childCancel = true;
			}

		}

		~Template()
		{
			UnregisterDeployment(false);
		}

		public override void Dispose()
		{
			UnregisterDeployment(true);
			GC.SuppressFinalize(this);
		}

		internal override void ExitDialog(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			MethodScope.PrintImage(this.previousUrl, m11, m12, m21, m22, dx, dy);
		}

		internal override void SortDrive(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			MethodScope.ExtractEmulator(this.previousUrl, m11, m12, m21, m22, dx, dy);
		}

		internal override void ListBitmap(double x, double y, double width, double height)
		{
			MethodScope.DisconnectBookmark(this.previousUrl, x, y, width, height);
		}

		internal override void AttachLine(int value)
		{
			// Any non-zero native result is turned into an InvalidOperationException; the other
			// calls ignore native results.
			if (MethodScope.UncheckGroup(previousUrl, value) != 0)
			{
				throw new InvalidOperationException(DeploymentHelper.FindBitmap(64));
			}

		}

		internal override void Join(int value)
		{
			MethodScope.DisablePackage(previousUrl, value);
		}

		internal override void ListMethod(int value)
		{
			MethodScope.DeleteBookmark(previousUrl, value);
		}

		internal override void PublishAssembly(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			MethodScope.BuildView(this.previousUrl, m11, m12, m21, m22, dx, dy);
		}

		internal override PdfMatrix EditConfig()
		{
			// The out values are seeded with an identity transform (1, 0, 0, 1, 0, 0), so any
			// value the native call leaves unwritten is returned as identity.
			double m11 = 1.0d;
			double m12 = 0.0d;
			double m21 = 0.0d;
			double m22 = 1.0d;
			double dx = 0.0d;
			double dy = 0.0d;
			MethodScope.CloneStream(this.previousUrl, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			return new PdfMatrix(m11, m12, m21, m22, dx, dy);
		}

		internal override PdfMatrix ProcessTreeNode()
		{
			double m11 = 1.0d;
			double m12 = 0.0d;
			double m21 = 0.0d;
			double m22 = 1.0d;
			double dx = 0.0d;
			double dy = 0.0d;
			MethodScope.DisposeSolution(this.previousUrl, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			return new PdfMatrix(m11, m12, m21, m22, dx, dy);
		}

		internal override void ExitAssembly(VectorSite pen, StoreTree path)
		{
			MethodScope.ClearTextFile(this.previousUrl, pen.captionLength, path.captionLength);
		}

		internal override void DeleteQueue(ConnectionTable brush, StoreTree path, int value1, int value2)
		{
			MethodScope.InsertStream(this.previousUrl, brush.captionLength, path.captionLength, value1, value2);
		}

		internal override void ProcessIcon(FunctionAttribute pattern, double opacity)
		{
			MethodScope.AddTextFile(this.previousUrl, pattern.captionLength, opacity);
		}

		internal override void BatchBuildContext(StoreTree path, VectorSite pen, byte value1, byte value2)
		{
			// A null pen is passed as IntPtr.Zero, while path is read directly and must not be
			// null.
			IntPtr penHandle = ((pen != null)) ? pen.captionLength : IntPtr.Zero;
			MethodScope.DeployTreeNode(this.previousUrl, path.captionLength, penHandle, value1, value2);
		}

		internal override void ReduceWindow(int x, int y, int width, int height)
		{
			// Converts width and height to the right and bottom edges the native call takes: x 10
			// with width 5 gives right 15.
			MethodScope.CloseImage(this.previousUrl, x, y, x + width, y + height);
		}

		internal override void CheckSolution(LineType mask)
		{
			// A null mask is sent as IntPtr.Zero instead of being dereferenced.
			if (mask != null)
			{
				MethodScope.DeployCommand(previousUrl, mask.previousUrl);
			}

			else
			{
				MethodScope.DeployCommand(previousUrl, IntPtr.Zero);
			}

		}

		internal override void BatchBuildDeployment(ref int x, ref int y, ref int width, ref int height)
		{
			int right = 0;
			int bottom = 0;
			// The native call overwrites x and y and returns right and bottom edges, which are
			// turned back into sizes: x 2 and right 12 give width 10.
			MethodScope.DetachOutline(this.previousUrl, ref x, ref y, ref right, ref bottom);
			width = right - x;
			height = bottom - y;
		}

		internal override void CheckAspect(LineType bitmap, int x, int y)
		{
			MethodScope.SortPane(this.previousUrl, bitmap.previousUrl, x, y);
		}

		/// <summary>
		/// Array and IntPtr overloads of each pixel call go to different native entry points;
		/// width, height and stride are passed unchanged, so they must describe the supplied
		/// buffer.
		/// </summary>
		internal override void AllocateDevice(byte[] data, uint width, uint height, int stride, double opacity)
		{
			MethodScope.AttachActivity(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void AllocateDevice(IntPtr data, uint width, uint height, int stride, double opacity)
		{
            MethodScope.FindAspect(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void EditDomain(byte[] data, uint width, uint height, int stride, double opacity)
		{
			MethodScope.BuildDialog(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void EditDomain(IntPtr data, uint width, uint height, int stride, double opacity)
		{
            MethodScope.JoinControl(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void ToggleGroup(IntPtr data, uint width, uint height, int stride, double opacity)
		{
            MethodScope.RebuildNetwork(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void UnregisterCondition(byte[] data, uint width, uint height, int stride, double opacity)
		{
			MethodScope.CloseForm(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void UnregisterCondition(IntPtr data, uint width, uint height, int stride, double opacity)
		{
            MethodScope.DeployBookmark(this.previousUrl, data, width, height, stride, opacity);
		}

		internal override void InsertDisk(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
			MethodScope.IncreaseQueue(this.previousUrl, data, width, height, stride, mask, maskStride, opacity);
		}

        internal override void InsertDisk(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
            MethodScope.SelectTextFile(this.previousUrl, data, width, height, stride, mask, maskStride, opacity);
		}

		internal override void DisableFile(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
			MethodScope.SplitMethod(this.previousUrl, data, width, height, stride, mask, opacity);
		}

		internal override void DisableFile(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
			MethodScope.GenerateAction(this.previousUrl, data, width, height, stride, mask, opacity);
		}

		internal override void FormatToolbar(double x, double y, double width, double height, ProjectOptions firstColor, ProjectOptions secondColor, bool flag)
		{
			// Both colours are packed to ARGB by ProjectOptions.FindBitmap, and the flag becomes 1
			// or 0 for the native side.
			MethodScope.DetachBookmark(this.previousUrl, x, y, width, height, firstColor.FindBitmap(), secondColor.FindBitmap(), flag ? 1 : 0);
		}

		internal override void DisposeCommand(LineType bitmap, double opacity)
		{
			MethodScope.ToggleAspect(this.previousUrl, bitmap.previousUrl, opacity);
		}

	}
	/// <summary>
	/// Native handle created from two integers and built up through coordinate calls;
	/// Template.ExitAssembly, DeleteQueue and BatchBuildContext consume its handle.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class StoreTree :  IDisposable
	{
		internal IntPtr captionLength;

		private bool previousUrl;

		internal StoreTree(int first, int second)
		{
			this.captionLength = MethodScope.JoinFile(first, second);
			if (this.captionLength == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(194));
			}

		}

		protected virtual void ConnectConnection(bool disposing)
		{
			if (!previousUrl)
			{
				if (this.captionLength != IntPtr.Zero)
				{
					MethodScope.ShowDomain(this.captionLength);
				}

				previousUrl = true;
			}
		}

		~StoreTree()
		{
			ConnectConnection(false);
		}

		public void Dispose()
		{
			ConnectConnection(true);
			GC.SuppressFinalize(this);
		}

		internal void ExitDialog(double x, double y)
		{
			MethodScope.EditSolution(this.captionLength, x, y);
		}

		internal void SortDrive(double x, double y)
		{
			MethodScope.AttachAssembly(this.captionLength, x, y);
		}

		internal void ListBitmap(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			MethodScope.CopyStub(this.captionLength, x1, y1, x2, y2, x3, y3);
		}

		internal void AttachLine()
		{
			MethodScope.BatchBuildToolbox(captionLength);
		}

		/// <summary>
		/// Array lengths are read here, so both arrays must be non-null; the native side receives
		/// each array with its own count.
		/// </summary>
		internal void Join(byte[] types, double[] points)
		{
			MethodScope.SearchConnection(this.captionLength, types, types.Length, points, points.Length);
		}

	}
	/// <summary>
	/// Native handle built from a LineType's handle, twelve doubles and a mode; it is released like
	/// the other wrappers and read by ConnectionTable.SortDrive, VectorSite.ListBitmap and
	/// Template.ProcessIcon.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class FunctionAttribute :  IDisposable
	{
		internal IntPtr captionLength;

		private bool previousUrl;

		internal FunctionAttribute(LineType bitmap, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
		{
			this.captionLength = MethodScope.ExtractFile(bitmap.previousUrl, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			if (this.captionLength == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(255));
			}

		}

		protected virtual void ConnectConnection(bool disposing)
		{
			if (!previousUrl)
			{
				if (this.captionLength != IntPtr.Zero)
				{
					MethodScope.ProcessQueue(this.captionLength);
				}

				previousUrl = true;
			}
		}

		~FunctionAttribute()
		{
			ConnectConnection(false);
		}

		public void Dispose()
		{
			ConnectConnection(true);
			GC.SuppressFinalize(this);
		}

	}
	/// <summary>
	/// Native handle created from a colour struct and a width, configured through its own calls and
	/// passed to Template drawing calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class VectorSite :  IDisposable
	{
		internal IntPtr captionLength;

		private bool previousUrl;

		internal VectorSite(ProjectOptions color, double width)
		{
			this.captionLength = MethodScope.AttachSolution(color.captionLength, width);
			if (this.captionLength == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(322));
			}

		}

		protected virtual void ConnectConnection(bool disposing)
		{
			if (!previousUrl)
			{
				if (this.captionLength != IntPtr.Zero)
				{
					MethodScope.ReplaceSymbol(this.captionLength);
				}

				previousUrl = true;
			}
		}

		~VectorSite()
		{
			ConnectConnection(false);
		}

		public void Dispose()
		{
			ConnectConnection(true);
			GC.SuppressFinalize(this);
		}

		internal void ExitDialog(double value1, double value2, double value3, double value4)
		{
			MethodScope.ReduceActivator(this.captionLength, value1, value2, value3, value4);
		}

		internal void SortDrive(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int option1, int option2, double value7)
		{
			// A null values array is allowed and is sent with a count of zero.
			int count = ((values != null)) ? values.Length : 0;
			MethodScope.ListXmlFile(this.captionLength, value1, value2, value3, value4, value5, value6, values, count, option1, option2, value7);
		}

		internal void ListBitmap(FunctionAttribute pattern)
		{
			MethodScope.ProcessTeltanex(this.captionLength, pattern.captionLength);
		}

	}
	/// <summary>
	/// Rectangle-backed native handle that records its own width and height; other wrappers read
	/// previousUrl to build or draw from it.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class LineType :  IDisposable
	{
		/// <summary>
		/// Set to 4 for full colour and 1 otherwise; the sub-region constructor copies it from its
		/// source.
		/// </summary>
		private int captionLength;

		internal IntPtr previousUrl;

		/// <summary>
		/// Width, computed as right minus left: left 10 and right 110 give 100.
		/// </summary>
		internal int childCancel;

		/// <summary>
		/// Height, computed as bottom minus top.
		/// </summary>
		internal int wrapperDisposed;

		private bool childCategory;

		/// <summary>
		/// Defaults to the full-colour path.
		/// </summary>
		internal LineType(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
		{
		}

		internal LineType(int left, int top, int right, int bottom, bool fullColor)
		{
			this.childCancel = right - left;
			this.wrapperDisposed = bottom - top;
			if (fullColor)
			{
				this.captionLength = 4;
                this.previousUrl = MethodScope.RemoveOptions(left, top, right, bottom);
			}

			else
			{
				this.captionLength = 1;
				this.previousUrl = MethodScope.IncreaseOutline(left, top, right, bottom);
			}

			if (this.previousUrl == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(381));
			}

		}

		internal LineType(IntPtr data, int left, int top, int right, int bottom, bool fullColor)
		{
			this.childCancel = right - left;
			this.wrapperDisposed = bottom - top;
			if (fullColor)
			{
				this.captionLength = 4;
				// The data pointer is only used on the full-colour path; the other branch creates
				// the handle from the bounds alone, exactly as the data-less constructor does.
				this.previousUrl = MethodScope.SearchSolution(data, left, top, right, bottom);
			}

			else
			{
				this.captionLength = 1;
				this.previousUrl = MethodScope.IncreaseOutline(left, top, right, bottom);
			}

			if (this.previousUrl == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(381));
			}

		}

		/// <summary>
		/// Creates a handle from an existing LineType's handle and new bounds, keeping the source's
		/// colour setting; the source must still be live.
		/// </summary>
		internal LineType(LineType source, int left, int top, int right, int bottom)
		{
			this.captionLength = source.captionLength;
			this.childCancel = right - left;
			this.wrapperDisposed = bottom - top;
			this.previousUrl = MethodScope.FreeToolbar(source.previousUrl, left, top, right, bottom);
			if (this.previousUrl == IntPtr.Zero)
			{
				throw new OutOfMemoryException(DeploymentHelper.FindBitmap(381));
			}

		}

		/// <summary>
		/// Release path shared by Dispose and the finalizer, guarded by childCategory so the native
		/// free runs at most once.
		/// </summary>
		protected virtual void ListBitmap(bool disposing)
		{
			if (!childCategory)
			{
				if (previousUrl != IntPtr.Zero)
				{
					MethodScope.CloneDisk(previousUrl);
				}

				childCategory = true;
			}
		}

		~LineType()
		{
			ListBitmap(false);
		}

		public void Dispose()
		{
			ListBitmap(true);
			GC.SuppressFinalize(this);
		}

		internal void AttachLine(int x, int y)
		{
			// Uses the stored width and height, whereas Join takes an explicit size for the same
			// native call.
			MethodScope.QuoteDeployment(this.previousUrl, x, y, childCancel, wrapperDisposed);
		}

		internal void Join(int x, int y, int width, int height)
		{
			MethodScope.QuoteDeployment(this.previousUrl, x, y, width, height);
		}

		internal void ListMethod(byte[] data)
		{
			MethodScope.IncreaseControl(previousUrl, data);
		}

		internal void PublishAssembly(byte[] data)
		{
			MethodScope.SortPartition(previousUrl, data);
		}
	}
	/// <summary>
	/// Supplies error and message strings, read by offset from a byte table that is loaded once.
	/// </summary>
	internal class DeploymentHelper
	{
		internal static readonly byte[] captionLength;

		static DeploymentHelper()
		{
            if (captionLength == null)
            {
                // The resource name is stored Base64-encoded and turned into text as UTF-8 before
                // lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream is converted by WindowConverter.PublishAssembly and the
                // result cast to byte[]; any failure here surfaces as a type-initialization error
                // on first use of this class.
                captionLength = (byte[])WindowConverter.PublishAssembly(97, stream);
            }
		}

		/// <summary>
		/// Reads a length-prefixed string at the given offset. The prefix takes one, two or four
		/// bytes, chosen by the top two bits of its first byte, and the length it gives counts
		/// bytes of UTF-16 little-endian text, not characters.
		/// </summary>
		internal static String FindBitmap(int offset)
		{
			int length = 0;
			// Top bit clear: the byte itself is the length (0 to 127). A byte of 10 means 10
			// bytes, i.e. 5 characters.
			if ((DeploymentHelper.captionLength[offset] & 128) == 0)
			{
				length = (DeploymentHelper.captionLength[offset]);
				offset++;
			}

			else if ((DeploymentHelper.captionLength[offset] & 64) == 0)
			{
				// Top bit set, next bit clear: the first byte, with bits 7 and 0 masked off, forms
				// the high byte of the length. Bytes 0x82 0x10 give 0x0210, i.e. 528 bytes.
				length = ((DeploymentHelper.captionLength[offset] & (~129)) << 8);
				length |= DeploymentHelper.captionLength[offset + 1];
				offset += 2;
			}

			else
			{
				// Both top bits set: the first byte masked by ~193 forms the highest byte, and
				// three more bytes complete a big-endian 32-bit length.
				length = (((DeploymentHelper.captionLength[offset]) & (~193)) << 24);
				length |= ((DeploymentHelper.captionLength[offset + 1]) << 16);
				length |= ((DeploymentHelper.captionLength[offset + 2]) << 8);
				length |= (DeploymentHelper.captionLength[offset + 3]);
				offset += 4;
			}

			// A zero length yields the empty string without decoding.
			if ((length < 1))
			{
				return String.Empty;
			}

			String text = System.Text.Encoding.Unicode.GetString(DeploymentHelper.captionLength, offset, length);
			// Interning returns one shared instance for equal text.
			return String.Intern(text);
		}
	}
}

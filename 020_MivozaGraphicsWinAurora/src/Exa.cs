/*
 * Three types live here: a holder of four doubles that can pack them into one 32-bit value, a base
 * class whose virtual operations do nothing, and EditorEventArgs. EditorEventArgs overrides every
 * one of those operations, forwarding to AspectDictionary with a handle created from a
 * MenuDesigner. Callers can hold the base type, and only the override decides whether anything
 * happens. ControlList, AssistantService, StoreLayout, DockingPaneQueue and MenuDesigner objects
 * are passed in, and only their handles are forwarded. EditorEventArgs releases its own handle
 * with ShowTemplate once, on Dispose or finalization.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	#region

	using System;
	using System.Runtime.InteropServices;
	using System.Security;

	#endregion

	internal class ActivatorScope
	{
		/// <summary>
		/// Sequential layout with Pack = 1 keeps the four doubles contiguous, in declaration order
		/// and without padding, so SortCommand and ViewStream receive them as one block.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct AssistantCollection
		{
			internal double namesList;
			internal double nextUri;
			internal double nameInstance;
			internal double lineHeader;
		}

		/// <summary>
		/// Held by value, so StoreLayout and AssistantService receive the four components as they
		/// are when each wrapper is built.
		/// </summary>
		internal AssistantCollection namesList;

		internal ActivatorScope(double first, double second, double third, double fourth)
		{
			this.namesList = new AssistantCollection
			{
				namesList = first,
				nextUri = second,
				nameInstance = third,
				lineHeader = fourth
			};
		}

		/// <summary>
		/// Packs the four components into one 32-bit value, with the first in the top byte and the
		/// fourth in the lowest. Each component is scaled by 255 and rounded to nearest by adding
		/// 0.5 before truncation. For example, components 1, 0.5, 0, 1 give 255, 128, 0, 255, which
		/// packs to 0xFF8000FF. Components are expected between 0 and 1 so each scaled result fits
		/// in one byte.
		/// </summary>
		internal uint DeleteControl()
		{
			uint packed = ((uint)(this.namesList.namesList * 255 + 0.5) << 24) +
				((uint)(this.namesList.nextUri * 255 + 0.5) << 16) +
				((uint)(this.namesList.nameInstance * 255 + 0.5) << 8) +
				(uint)(this.namesList.lineHeader * 255 + 0.5);

			return packed;
		}
	}

	/// <summary>
	/// Every operation here is an empty fallback; the base Dispose is a plain virtual method rather
	/// than an IDisposable implementation.
	/// </summary>
	internal class QueueSite
	{
		internal object namesList;

		internal QueueSite()
		{
		}

		public virtual void Dispose()
		{
		}

		internal virtual void JoinIcon(double first, double second, double third, double fourth, double fifth, double sixth)
		{
		}

		internal virtual void FormatGroup(double first, double second, double third, double fourth, double fifth, double sixth)
		{
		}

		internal virtual void ViewForm(double first, double second, double third, double fourth)
		{
		}

		internal virtual void SearchContext(int value)
		{
		}

		internal virtual void Allocate(int value)
		{
		}

		internal virtual void EnableEmulator(int value)
		{
		}

		internal virtual void CloseTextFile(double first, double second, double third, double fourth, double fifth, double sixth)
		{
		}

		/// <summary>
		/// The fallback returns a default-constructed PdfMatrix, whereas EditorEventArgs seeds its
		/// result with the identity matrix before asking AspectDictionary.
		/// </summary>
		internal virtual MivaFen.Graphics.PdfMatrix UncheckConnection()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}

		internal virtual MivaFen.Graphics.PdfMatrix DeployDirectory()
		{
			return new MivaFen.Graphics.PdfMatrix();
		}

		internal virtual void CheckSelection(AssistantService service, ControlList list)
		{
		}

		internal virtual void EnableWindow(StoreLayout layout, ControlList list, int first, int second)
		{
		}

		internal virtual void ViewSelection(DockingPaneQueue queue, double value)
		{
		}

		internal virtual void InsertStream(ControlList list, AssistantService service, byte first, byte second)
		{
		}

		internal virtual void SaveNode(int x, int y, int width, int height)
		{
		}

		internal virtual void AddDomain(MenuDesigner designer)
		{
		}

		/// <summary>
		/// The fallback reports an empty size: width and height become 0, while x and y keep
		/// whatever the caller passed.
		/// </summary>
		internal virtual void UpdateTreeNode(ref int x, ref int y, ref int width, ref int height)
		{
			width = 0;
			height = 0;
		}

		internal virtual void ReduceCondition(MenuDesigner designer, int x, int y)
		{
		}

		internal virtual void EnableDevice(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void EnableDevice(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void AttachResource(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void AttachResource(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void DeployTextFile(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void LoadPath(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void LoadPath(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void UnregisterDisk(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraSize, double value)
		{
		}

		internal virtual void UnregisterDisk(IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraSize, double value)
		{
		}

		internal virtual void AttachEditor(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
		{
		}

		internal virtual void AttachEditor(IntPtr data, uint width, uint height, int stride, byte[] extraData, double value)
		{
		}

		internal virtual void JoinForm(double first, double second, double third, double fourth, ActivatorScope firstColor, ActivatorScope secondColor, bool flag)
		{
		}

		internal virtual void UncheckResource(MenuDesigner designer, double value)
		{
		}
	}

	/// <summary>
	/// Keeps its handle in nextUri, created by AttachGroup from a MenuDesigner's handle. Each
	/// QueueSite operation becomes a single AspectDictionary call with that handle first.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class EditorEventArgs : QueueSite, IDisposable
	{
		internal IntPtr nextUri;
		private bool disposed;

		internal EditorEventArgs(MenuDesigner designer)
		{
			nextUri = AspectDictionary.AttachGroup(designer.nextUri);

			// A zero result means AttachGroup failed, so no instance exists without a handle to
			// forward.
			if (nextUri == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeEventArgs.DeleteControl(125));
			}
		}

		protected virtual void FindProcess(bool disposing)
		{
			// The flag ensures ShowTemplate runs at most once, whether Dispose or the finalizer
			// gets here first.
			if (!disposed)
			{
				if (nextUri != IntPtr.Zero)
				{
					AspectDictionary.ShowTemplate(nextUri);
				}

				disposed = true;
			}
		}

		~EditorEventArgs()
		{
			FindProcess(false);
		}

		/// <summary>
		/// Overrides the base Dispose so that disposing through a QueueSite reference also releases
		/// the handle. SuppressFinalize then skips the finalizer, since its work is already done.
		/// </summary>
		public override void Dispose()
		{
			FindProcess(true);

			GC.SuppressFinalize(this);
		}

		internal override void JoinIcon(double first, double second, double third, double fourth, double fifth, double sixth)
		{
			AspectDictionary.SearchDeployment(this.nextUri, first, second, third, fourth, fifth, sixth);
		}

		internal override void FormatGroup(double first, double second, double third, double fourth, double fifth, double sixth)
		{
			AspectDictionary.UnregisterTextFile(this.nextUri, first, second, third, fourth, fifth, sixth);
		}

		internal override void ViewForm(double first, double second, double third, double fourth)
		{
			AspectDictionary.FormatAddin(this.nextUri, first, second, third, fourth);
		}

		internal override void SearchContext(int value)
		{
			// Unlike the other overrides here, this one checks a result: any nonzero value from
			// BuildDrive becomes an InvalidOperationException.
			if (AspectDictionary.BuildDrive(nextUri, value) != 0)
			{
				throw new InvalidOperationException(TreeNodeEventArgs.DeleteControl(64));
			}
		}

		internal override void Allocate(int value)
		{
			AspectDictionary.CloneCondition(this.nextUri, value);
		}

		internal override void EnableEmulator(int value)
		{
			AspectDictionary.OpenSolution(nextUri, value);
		}

		internal override void CloseTextFile(double first, double second, double third, double fourth, double fifth, double sixth)
		{
			AspectDictionary.IncreaseStream(this.nextUri, first, second, third, fourth, fifth, sixth);
		}

		internal override MivaFen.Graphics.PdfMatrix UncheckConnection()
		{
			// The six values start as the identity matrix (1, 0, 0, 1, 0, 0), and FormatVector
			// writes them back by reference before they are wrapped in a PdfMatrix.
			double m11 = 1;
			double m12 = 0;
			double m21 = 0;
			double m22 = 1;
			double offsetX = 0;
			double offsetY = 0;

			AspectDictionary.FormatVector(this.nextUri, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

			return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override MivaFen.Graphics.PdfMatrix DeployDirectory()
		{
			// Same seeding as UncheckConnection, but EnableReference fills the values.
			double m11 = 1;
			double m12 = 0;
			double m21 = 0;
			double m22 = 1;
			double offsetX = 0;
			double offsetY = 0;

			AspectDictionary.EnableReference(nextUri, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

			return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override void CheckSelection(AssistantService service, ControlList list)
		{
			// Neither service nor list may be null here, since both handles are read directly.
			AspectDictionary.ListMemory(this.nextUri, service.namesList, list.namesList);
		}

		internal override void EnableWindow(StoreLayout layout, ControlList list, int first, int second)
		{
			AspectDictionary.LoadClient(this.nextUri, layout.namesList, list.namesList, first, second);
		}

		internal override void ViewSelection(DockingPaneQueue queue, double value)
		{
			AspectDictionary.OpenToolbox(this.nextUri, queue.namesList, value);
		}

		internal override void InsertStream(ControlList list, AssistantService service, byte first, byte second)
		{
			// A null service is forwarded as a zero handle instead of failing, but list must not
			// be null.
			IntPtr serviceHandle = service != null ? service.namesList : IntPtr.Zero;

			AspectDictionary.PublishIcon(this.nextUri, list.namesList, serviceHandle, first, second);
		}

		internal override void SaveNode(int x, int y, int width, int height)
		{
			// Converts a size into right and bottom edges: x 10, y 20, width 100, height 50 is
			// sent as 10, 20, 110, 70.
			AspectDictionary.IncreasePartition(this.nextUri, x, y, x + width, y + height);
		}

		internal override void AddDomain(MenuDesigner designer)
		{
			// A null designer is forwarded as a zero handle rather than being dereferenced.
			if (designer != null)
			{
				AspectDictionary.ToggleReference(this.nextUri, designer.nextUri);
			}
			else
			{
				AspectDictionary.ToggleReference(this.nextUri, IntPtr.Zero);
			}
		}

		internal override void UpdateTreeNode(ref int x, ref int y, ref int width, ref int height)
		{
			// DisableSymbol returns the left and top edges through x and y, and the right and
			// bottom edges through these two locals. This is the inverse of SaveNode.
			int right = 0, bottom = 0;

			AspectDictionary.DisableSymbol(this.nextUri, ref x, ref y, ref right, ref bottom);

			// Turns the edges back into a size: edges 10, 20, 110, 70 yield width 100 and height
			// 50.
			width = right - x;
			height = bottom - y;
		}

		internal override void ReduceCondition(MenuDesigner designer, int x, int y)
		{
			AspectDictionary.ProcessProject(this.nextUri, designer.nextUri, x, y);
		}

		/// <summary>
		/// Each byte[] overload and its IntPtr twin call different AspectDictionary methods,
		/// passing the same remaining arguments in the same order.
		/// </summary>
		internal override void EnableDevice(byte[] data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.RemoveStream(this.nextUri, data, width, height, stride, value);
		}

		internal override void EnableDevice(IntPtr data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.SortImage(this.nextUri, data, width, height, stride, value);
		}

		internal override void AttachResource(byte[] data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.EditBuilder(this.nextUri, data, width, height, stride, value);
		}

		internal override void AttachResource(IntPtr data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.SelectOptions(this.nextUri, data, width, height, stride, value);
		}

		internal override void DeployTextFile(IntPtr data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.PublishToolbox(this.nextUri, data, width, height, stride, value);
		}

		internal override void LoadPath(byte[] data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.DisposeWindow(this.nextUri, data, width, height, stride, value);
		}

		internal override void LoadPath(IntPtr data, uint width, uint height, int stride, double value)
		{
			AspectDictionary.BuildDeployment(this.nextUri, data, width, height, stride, value);
		}

		internal override void UnregisterDisk(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraSize, double value)
		{
			AspectDictionary.UpdateConnection(this.nextUri, data, width, height, stride, extraData, extraSize, value);
		}

		internal override void UnregisterDisk(IntPtr data, uint width, uint height, int stride, byte[] extraData, uint extraSize, double value)
		{
			AspectDictionary.GenerateTextFile(this.nextUri, data, width, height, stride, extraData, extraSize, value);
		}

		internal override void AttachEditor(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
		{
			AspectDictionary.SearchAssistant(this.nextUri, data, width, height, stride, extraData, value);
		}

		internal override void AttachEditor(IntPtr data, uint width, uint height, int stride, byte[] extraData, double value)
		{
			AspectDictionary.ChangeEmulator(this.nextUri, data, width, height, stride, extraData, value);
		}

		internal override void JoinForm(double first, double second, double third, double fourth, ActivatorScope firstColor, ActivatorScope secondColor, bool flag)
		{
			// Both colours are packed into 32-bit values by ActivatorScope.DeleteControl, so
			// neither may be null; the flag is sent as 1 or 0.
			AspectDictionary.ReduceDockingPane(this.nextUri, first, second, third, fourth, firstColor.DeleteControl(), secondColor.DeleteControl(), flag ? 1 : 0);
		}

		internal override void UncheckResource(MenuDesigner designer, double value)
		{
			AspectDictionary.ProcessAspect(this.nextUri, designer.nextUri, value);
		}
	}
}

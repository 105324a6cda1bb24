/*
 * Implements the operations declared by PartitionStack by forwarding each one to a ControlStream
 * function, with the native handle in childManager as the first argument. The handle is made in
 * the constructor from an XmlFileStack's handle and released once, by Dispose or the finalizer.
 * Handles of ConnectionScope, GroupSerializer, LineLayout, DeploymentHelper and XmlFileStack
 * arguments are read from their fields and passed along, so those objects must still hold live
 * handles during each call. Outside the constructor, only QuoteVector checks a native result.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class AddinCollection : PartitionStack, IDisposable
	{

		/// <summary>
		/// Native handle passed first to every forwarding call; if the native call returns zero,
		/// the constructor throws and no usable object exists.
		/// </summary>
		internal IntPtr childManager;
		private bool disposed;

		internal AddinCollection (XmlFileStack stack)
		{
			// The new handle comes from the stack's handle, so stack must be non-null; a zero
			// result is reported as OutOfMemoryException.
			childManager = ControlStream.ReduceNetwork (stack.childManager);
			if (childManager == IntPtr.Zero)
				throw new OutOfMemoryException (DialogCollection.AllocateConnection (125));
		}
		/// <summary>
		/// Frees the handle through AttachImage at most once, because the disposed flag stops a
		/// second release after Dispose and then the finalizer, or after repeated Dispose calls.
		/// </summary>
		protected virtual void EditAssistant (bool disposing)
		{
			if (!disposed)
			{
				if (childManager != IntPtr.Zero)
					ControlStream.AttachImage (childManager);
				disposed = true;
			}
		}
		~AddinCollection ()
		{
			EditAssistant (false);
		}
		public override void Dispose ()
		{
			EditAssistant (true);
			GC.SuppressFinalize (this);
		}

		internal override void NavigateDomain (double a, double b, double c, double d, double e, double f)
		{
			ControlStream.ChangeDeployment (this.childManager, a, b, c, d, e, f);
		}

		internal override void DisconnectMethod (double a, double b, double c, double d, double e, double f)
		{
			ControlStream.Disable (this.childManager, a, b, c, d, e, f);
		}

		internal override void QuoteNode (double a, double b, double c, double d)
		{
			ControlStream.CloseNetwork (this.childManager, a, b, c, d);
		}

		internal override void QuoteVector (int value)
		{
			// A nonzero native result counts as failure and is raised as
			// InvalidOperationException; the neighbouring calls discard their results.
			if (ControlStream.SortEditor (childManager, value) != 0)
				throw new InvalidOperationException (DialogCollection.AllocateConnection (64));
		}

		internal override void UncheckMemory (int value)
		{
			ControlStream.ResolveEmulator (childManager, value);
		}

		internal override void BatchBuild (int value)
		{
			ControlStream.AttachResource (childManager, value);
		}

		internal override void AllocateDirectory (double a, double b, double c, double d, double e, double f)
		{
			ControlStream.CheckAddin (this.childManager, a, b, c, d, e, f);
		}

		internal override PdfMatrix CleanDeployment ()
		{
			// Locals start as the identity (1,0,0,1,0,0) and go by ref, so any value the native
			// call leaves unwritten keeps its identity default; the names skip c but map in order
			// onto PdfMatrix's six arguments.
			double a = 1;
			double b = 0;
			double d = 0;
			double e = 1;
			double f = 0;
			double g = 0;

			ControlStream.ClearConfig (childManager, ref a, ref b, ref d, ref e, ref f, ref g);
			return new PdfMatrix (a, b, d, e, f, g);
		}

		internal override PdfMatrix BatchBuildTextFile ()
		{
			// Same identity-seeded pattern as CleanDeployment, filled by PublishDialog instead of
			// ClearConfig.
			double a = 1;
			double b = 0;
			double d = 0;
			double e = 1;
			double f = 0;
			double g = 0;

			ControlStream.PublishDialog (childManager, ref a, ref b, ref d, ref e, ref f, ref g);

			return new PdfMatrix (a, b, d, e, f, g);
		}

		internal override void PrintProject (GroupSerializer serializer, ConnectionScope scope)
		{
			ControlStream.SplitMenu (this.childManager, serializer.previousWindow, scope.previousWindow);
		}

		internal override void AddRegistry (DeploymentHelper helper, ConnectionScope scope, int x, int y)
		{
			ControlStream.PrintClient (this.childManager, helper.previousWindow, scope.previousWindow, x, y);
		}

		internal override void AttachPartition (LineLayout layout, double value)
		{
			ControlStream.FormatSymbol (this.childManager, layout.previousWindow, value);
		}

		internal override void OpenTextFile (ConnectionScope scope, GroupSerializer serializer, byte firstFlag, byte secondFlag)
		{
			// A null serializer is allowed and sent as a zero handle; scope has no such check and
			// must be non-null.
			IntPtr serializerHandle = serializer != null ? serializer.previousWindow : IntPtr.Zero;
			ControlStream.ChangeImage (this.childManager, scope.previousWindow, serializerHandle, firstFlag, secondFlag);
		}

		internal override void PublishSymbol (int x, int y, int width, int height)
		{
			// Converts size to edges: x=10, width=5 gives right 15; y=20, height=8 gives bottom
			// 28.
			ControlStream.NavigateConnection (this.childManager, x, y, x + width, y + height);
		}

		internal override void RegisterSymbol (XmlFileStack stack)
		{
			// A null stack is sent as a zero handle rather than rejected.
			if (stack != null)
				ControlStream.ExitSymbol (childManager, stack.childManager);
			else
				ControlStream.ExitSymbol (childManager, IntPtr.Zero);
		}

		internal override void ClearMenuItem (ref int x, ref int y, ref int width, ref int height)
		{
			int right = 0;
			int bottom = 0;

			// x and y are overwritten by the native call before the subtraction, so the size comes
			// from the returned edges: left 10, right 15 yields width 5.
			ControlStream.ExitEditor (this.childManager, ref x, ref y, ref right, ref bottom);
			width = right - x;
			height = bottom - y;
		}

		internal override void OrderDatabase (XmlFileStack stack, int x, int y)
		{
			ControlStream.DeployXmlFile (this.childManager, stack.childManager, x, y);
		}

		/// <summary>
		/// Each pixel method has a byte[] and an IntPtr overload reaching different ControlStream
		/// functions, while FreeAction exists only for IntPtr; stride goes through unchanged.
		/// </summary>
		internal override void FindAspect (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.CheckToolbox (this.childManager, pixels, width, height, stride, value);
		}
		internal override void FindAspect (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.RemoveSymbol (this.childManager, pixels, width, height, stride, value);
		}
		internal override void ResolvePartition (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.CopyAssistant (this.childManager, pixels, width, height, stride, value);
		}
		internal override void ResolvePartition (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.DeleteMenuItem (this.childManager, pixels, width, height, stride, value);
		}
		internal override void FreeAction (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.AttachProcess (this.childManager, pixels, width, height, stride, value);
		}
		internal override void QuoteOptions (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.EditView (this.childManager, pixels, width, height, stride, value);
		}
		internal override void QuoteOptions (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
			ControlStream.ToggleReference (this.childManager, pixels, width, height, stride, value);
		}
		/// <summary>
		/// Only RebuildBookmark passes the mask length explicitly; BatchBuildForm sends the mask
		/// array alone.
		/// </summary>
		internal override void RebuildBookmark (byte[] pixels, UInt32 width, UInt32 height, int stride, byte[] mask, UInt32 maskSize, double value)
		{
			ControlStream.InsertConnection (this.childManager, pixels, width, height, stride, mask, maskSize, value);
		}
		internal override void RebuildBookmark (IntPtr pixels, UInt32 width, UInt32 height, int stride, byte[] mask, UInt32 maskSize, double value)
		{
			ControlStream.UncheckStream (this.childManager, pixels, width, height, stride, mask, maskSize, value);
		}
		internal override void BatchBuildForm (byte[] pixels, UInt32 width, UInt32 height, int stride, byte[] mask, double value)
		{
			ControlStream.BuildStub (this.childManager, pixels, width, height, stride, mask, value);
		}
		internal override void BatchBuildForm (IntPtr pixels, UInt32 width, UInt32 height, int stride, byte[] mask, double value)
		{
			ControlStream.NavigateStore (this.childManager, pixels, width, height, stride, mask, value);
		}

		internal override void CloneTreeNode (double x1, double y1, double x2, double y2, SelectionDictionary firstColor, SelectionDictionary secondColor, bool option)
		{
			// Colors are sent as packed 32-bit values from SelectionDictionary.AllocateConnection,
			// and the flag as 1 or 0.
			ControlStream.NavigatePath (this.childManager, x1, y1, x2, y2, firstColor.AllocateConnection (), secondColor.AllocateConnection (), option ? 1 : 0);
		}

		internal override void SortOptions (XmlFileStack stack, double value)
		{
			// Reads the other stack's handle directly, so stack must be non-null, as in
			// OrderDatabase.
			ControlStream.SaveGroup (this.childManager, stack.childManager, value);
		}
	}
}

/*
 * Wraps a native handle that PackageStream.DeleteSelection creates from an EmulatorAttribute's
 * struct and one double, and forwards calls on it. JoinToolbox releases the handle through
 * GenerateDockingPane at most once, from Dispose or from the finalizer. PaneTable reads its handle
 * in DetachDockingPane and NavigateConfig.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class TeltanexInvoker : IDisposable
	{
		internal IntPtr queryEnabled;
		bool optionsInitialized = false;

		internal TeltanexInvoker(EmulatorAttribute queryEnabled, double optionsInitialized)
		{
			this.queryEnabled = PackageStream.DeleteSelection(queryEnabled.queryEnabled, optionsInitialized);

			if (this.queryEnabled == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(322));
			}
		}

		protected virtual void JoinToolbox(bool queryEnabled)
		{
			if(!this.optionsInitialized)
			{
				if (this.queryEnabled != IntPtr.Zero)
				{
					PackageStream.GenerateDockingPane(this.queryEnabled);
				}

				this.optionsInitialized = true;
			}
		}
			
		~TeltanexInvoker()
		{
			JoinToolbox(false);
		}

		public void Dispose()
		{
			JoinToolbox(true);
			GC.SuppressFinalize(this);
		}

		internal void NavigateView(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength)
		{
			PackageStream.DetachResource(this.queryEnabled, queryEnabled, optionsInitialized, windowHandle, lockLength);
		}

		internal void JoinImage(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken, double[] nodePosition, int filterMap, int previousManager, double parentVariable)
		{
			// A null array is allowed and is sent with a count of 0. Otherwise the count is the
			// array's length, passed right after the array.
			int addressToken = nodePosition != null ? nodePosition.Length : 0;
			PackageStream.HidePath(this.queryEnabled, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken, nodePosition, addressToken, filterMap, previousManager, parentVariable);
		}

		internal void FormatStream(SelectionTable queryEnabled)
		{
			// The SelectionTable must be non-null, because its handle is read before the call.
			PackageStream.ViewAddin(this.queryEnabled, queryEnabled.queryEnabled);
		}
	}
}

/*
 * Wraps a native handle that PackageStream.CheckProject builds from an EmulatorAttribute's
 * four-value struct, and forwards calls on it. JoinToolbox releases the handle through LoadControl
 * at most once, whether it is reached from Dispose or from the finalizer.
 * PaneTable.SplitDockingPane passes the handle on.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class BuilderConverter : IDisposable
	{
		internal IntPtr queryEnabled;
		bool optionsInitialized = false;

		internal BuilderConverter(EmulatorAttribute queryEnabled)
		{
			this.queryEnabled = PackageStream.CheckProject(queryEnabled.queryEnabled);

			// A zero handle means creation failed. The finalizer still runs on the half-built
			// object after this throw, which is why JoinToolbox checks for zero before releasing.
			if (this.queryEnabled == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(1));
			}
		}

		protected virtual void JoinToolbox(bool queryEnabled)
		{
			if(!this.optionsInitialized)
			{
				if (this.queryEnabled != IntPtr.Zero)
				{
					PackageStream.LoadControl(this.queryEnabled);
				}

				this.optionsInitialized = true;
			}
		}
			
		~BuilderConverter()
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
			PackageStream.BuildStream(this.queryEnabled, queryEnabled, optionsInitialized, windowHandle, lockLength);
		}		

		internal void JoinImage(SelectionTable queryEnabled)
		{
			PackageStream.IncreaseStub(this.queryEnabled, queryEnabled.queryEnabled);
		}
	}
}

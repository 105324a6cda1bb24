/*
 * Wraps a native handle that PackageStream.DeployNetwork creates from two integers, and forwards
 * drawing calls on it. JoinToolbox releases the handle through HideQueue at most once, from
 * Dispose or from the finalizer. PaneTable's DetachDockingPane, SplitDockingPane and
 * NavigateConfig read its handle.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class PackageTree : IDisposable
	{
		internal IntPtr queryEnabled;
		bool optionsInitialized = false;

		internal PackageTree(int queryEnabled, int optionsInitialized)
		{
			this.queryEnabled = PackageStream.DeployNetwork(queryEnabled, optionsInitialized);

			// The finalizer still runs if this throws, and JoinToolbox then skips the release
			// because the handle is zero.
			if (this.queryEnabled == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(194));
			}
		} 

		protected virtual void JoinToolbox(bool queryEnabled)
		{
			if(!this.optionsInitialized)
			{
				if (this.queryEnabled != IntPtr.Zero)
				{
					PackageStream.HideQueue(this.queryEnabled);
				}

				this.optionsInitialized = true;
			}
		}
			
		~PackageTree()
		{
			JoinToolbox(false);
		}

		public void Dispose()
		{
			JoinToolbox(true);
			GC.SuppressFinalize(this);
		}

		internal void NavigateView(double queryEnabled, double optionsInitialized)
		{
			PackageStream.ShowAspect(this.queryEnabled, queryEnabled, optionsInitialized);
		}

		internal void JoinImage(double queryEnabled, double optionsInitialized)
		{
			PackageStream.DetachReference(this.queryEnabled, queryEnabled, optionsInitialized);
		}

		internal void FormatStream(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
			PackageStream.CloseToolbox(this.queryEnabled, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal void InsertStream()
		{
			PackageStream.SavePlugin(this.queryEnabled);
		}

		/// <summary>
		/// Both array lengths are read here and sent alongside the arrays, so a null array throws
		/// NullReferenceException before PackageStream is reached.
		/// </summary>
		internal void FreeTextFile(byte[] queryEnabled, double[] optionsInitialized)
		{
			PackageStream.SaveView(this.queryEnabled, queryEnabled, queryEnabled.Length, optionsInitialized, optionsInitialized.Length);
		}
	}
}

/*
 * Wraps a native handle that PackageStream.RebuildTemplate builds from a File's handle plus twelve
 * doubles and an int, passed through in order. JoinToolbox releases the handle through AddImage at
 * most once, from Dispose or from the finalizer. BuilderConverter.JoinImage,
 * TeltanexInvoker.FormatStream and PaneTable.CloneNetwork read its handle.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class SelectionTable : IDisposable
	{
		internal IntPtr queryEnabled;
		bool optionsInitialized = false;

		internal SelectionTable(File queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken, double nodePosition, double filterMap, double previousManager, double parentVariable, double addressToken, double handler, double messageCollection, int activeLine)
		{
			this.queryEnabled = PackageStream.RebuildTemplate(queryEnabled.optionsInitialized, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken, nodePosition, filterMap, previousManager, parentVariable, addressToken, handler, messageCollection, activeLine);

			// The finalizer still runs after this throw, and JoinToolbox then skips the release
			// because the handle is zero.
			if (this.queryEnabled == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(255));
			}
		}			

		protected virtual void JoinToolbox(bool queryEnabled)
		{
			if(!this.optionsInitialized)
			{
				if (this.queryEnabled != IntPtr.Zero)
				{
					PackageStream.AddImage(this.queryEnabled);
				}

				this.optionsInitialized = true;
			}
		}
			
		~SelectionTable()
		{
			JoinToolbox(false);
		}		

		public void Dispose()
		{
			JoinToolbox(true);
			GC.SuppressFinalize(this);
		}
	}
}

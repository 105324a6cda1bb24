using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Pool of ProcessAttribute nodes linked through colorHandle. propStoreAvailable is the head
	/// and handlerEnabled is the cursor.
	/// </summary>
	internal class PackageFactory
	{
		ProcessAttribute propStoreAvailable;
		ProcessAttribute handlerEnabled;

		internal PackageFactory()
		{
			this.CopyIcon();
		}

		/// <summary>
		/// Reuses the node after the cursor and allocates only at the end of the chain. After
		/// FreeTeltanex, earlier results get overwritten.
		/// </summary>
		internal ProcessAttribute TestPartition(double propStoreAvailable, double handlerEnabled, int logDisposed)
		{
			var current = this.handlerEnabled.colorHandle;

			if (current == null)
			{
				current = new ProcessAttribute(propStoreAvailable, handlerEnabled, logDisposed);

				this.handlerEnabled.colorHandle = current;
			}
			else
			{
				current.propStoreAvailable = propStoreAvailable;
				current.handlerEnabled = handlerEnabled;
				current.logDisposed = logDisposed;
			}

			this.handlerEnabled = this.handlerEnabled.colorHandle;

			return current;
		}

		internal void FreeTeltanex()
		{
			this.handlerEnabled = this.propStoreAvailable;
		}

		internal void CopyIcon()
		{
			this.propStoreAvailable = handlerEnabled =new ProcessAttribute(0, 0, 0);
		}
	}
}

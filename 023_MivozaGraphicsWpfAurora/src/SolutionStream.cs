/*
 * Owns a native handle built by ConditionHelper.EditMenu from a SelectionOptions struct, frees it
 * once through ConditionHelper.UpdateComponent, and forwards two operations to native code with
 * that handle.
 */
using System;
#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class SolutionStream : IDisposable
	{
		internal IntPtr colorAvailable;
		bool outputCount;

		internal SolutionStream(SelectionOptions colorAvailable)
		{
			this.colorAvailable = ConditionHelper.EditMenu(colorAvailable.colorAvailable);
			if (this.colorAvailable == IntPtr.Zero)
				throw new OutOfMemoryException(DomainFactory.DetachAction(1));
		}

		protected virtual void ResolvePane(bool colorAvailable)
		{
			// Setting the flag after the first pass keeps repeated Dispose calls from freeing the
			// handle twice.
			if (!outputCount)
			{
				if (this.colorAvailable != IntPtr.Zero)
					ConditionHelper.UpdateComponent(this.colorAvailable);
				outputCount = true;
			}
		}

		~SolutionStream()
		{
			ResolvePane(false);
		}

		public void Dispose()
		{
			ResolvePane(true);
			GC.SuppressFinalize(this);
		}

		internal void ListStub(double colorAvailable, double outputCount, double session, double generatorHandle)
		{
			ConditionHelper.DeployFunction(this.colorAvailable, colorAvailable, outputCount, session, generatorHandle);
		}

		internal void DisconnectServer(ActivatorResolver colorAvailable)
		{
			// Passes the other object's handle alongside this one. The handle is read straight
			// from the field, so the ActivatorResolver must not have been disposed yet.
			ConditionHelper.CheckAction(this.colorAvailable, colorAvailable.colorAvailable);
		}
	}
}

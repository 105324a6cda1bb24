/*
 * Owns one native handle, made by ConditionHelper.SelectFile from a ConfigEditor's handle and the
 * numeric arguments, and frees it through ConditionHelper.ReduceToolbar at most once, from Dispose
 * or from the finalizer.
 */
using System;
#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class ActivatorResolver : IDisposable
	{
		internal IntPtr colorAvailable;
		bool outputCount;

		internal ActivatorResolver(ConfigEditor colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition, double handlerDisposed, double firstOptions, double urlInitialized, double wrapperList, double parentName, double activeFont, int messagePosition)
		{
			this.colorAvailable = ConditionHelper.SelectFile(colorAvailable.outputCount, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed, firstOptions, urlInitialized, wrapperList, parentName, activeFont, messagePosition);
			// A zero handle means native creation failed, so the constructor throws before an
			// unusable object exists.
			if (this.colorAvailable == IntPtr.Zero)
				throw new OutOfMemoryException(DomainFactory.DetachAction(255));
		}

		protected virtual void ResolvePane(bool colorAvailable)
		{
			// The flag is set after the first pass whether or not a handle was freed, so later
			// calls do nothing.
			if (!outputCount)
			{
				if (this.colorAvailable != IntPtr.Zero)
					ConditionHelper.ReduceToolbar(this.colorAvailable);
				outputCount = true;
			}
		}

		~ActivatorResolver()
		{
			ResolvePane(false);
		}

		public void Dispose()
		{
			ResolvePane(true);
			GC.SuppressFinalize(this);
		}
	}
}

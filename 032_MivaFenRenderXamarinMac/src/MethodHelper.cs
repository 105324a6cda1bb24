/*
 * Holds two single-precision coordinates and an integer kind; both constructors are private, so
 * only this class can create instances.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MethodHelper
	{
		internal Single optionsDisposed;
		internal Single nextOptions;
		internal Int32 pathMap;

		private MethodHelper()
		{
		}

		private MethodHelper(Single x, Single y, Int32 kind = 0)
		{
			this.optionsDisposed = x;
			this.nextOptions = y;
			this.pathMap = kind;
		}
	}
}

/*
 * Holds two floats and an int, with the int defaulting to 0. Both constructors are private, so
 * instances can only be created inside this class.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace SeldaZo
{
	internal class OutlineInvoker
	{
		internal float uriInitialized, generatorDisposed;
		internal int childVersion;

		private OutlineInvoker() { }

		private OutlineInvoker(float uriInitialized, float generatorDisposed, int childVersion = 0)
		{
			this.uriInitialized = uriInitialized;
			this.generatorDisposed = generatorDisposed;
			this.childVersion = childVersion;
		}
	}
}

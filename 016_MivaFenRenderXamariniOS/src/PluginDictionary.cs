/*
 * Base with four virtual hooks; by default each does nothing, and OrderVector returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class PluginDictionary
	{
		public PluginDictionary() { }

		internal virtual void CloneStub(double x, double y, int element) { }

		internal virtual void SplitDisk(int k) { }

		internal virtual int OrderVector(ref double x, ref double y) { return 0; }

		internal virtual void LoadDevice() { }
	}
}

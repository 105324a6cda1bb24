/*
 * Supplies do-nothing defaults for a set of internal virtual rendering hooks, so a derived class
 * can override only the ones it needs. The void methods have empty bodies, and the two
 * value-returning methods return a neutral result.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StubSerializer
	{
		/// <summary>
		/// Starts as null, and nothing in this class assigns it.
		/// </summary>
		internal AspectQueue activeCancel;

		public StubSerializer()
		{
		}

		internal virtual void EnableMenu(ViewStack versionCache)
		{
		}

		/// <summary>
		/// The base does nothing, so both arrays passed in come back unchanged.
		/// </summary>
		internal virtual void RebuildToolbar(int versionCache, int rootContainer, int  containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
		}

		internal virtual void NavigateRegistry(PdfRenderingSurface versionCache, int rootContainer, int containerCache, int cancelEnabled, int outputList, int activeCancel, int optionsMap, IMaskRenderingSurface reasonHeader, int pathEnabled)
		{
		}

		internal virtual IMaskRenderingSurface SplitTextFile()
		{
			// The base gives no mask surface, and only an override supplies one.
			return null;
		}

		internal virtual int RemoveStream(int versionCache)
		{
			// Returns its input unchanged by default, so an input of 5 comes back as 5.
			return versionCache;
		}

	}
}

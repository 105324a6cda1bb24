/*
 * A PackageStream that turns an index into an AspectInfo by looking the entry up in the
 * PaneEditor's DetachComponent table and wrapping it as a LineCollection.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Path;

namespace MivaFen.Xamarin.Android
{
	internal class ClientSite : PackageStream
	{
        private PaneEditor versionCache;
        internal ClientSite(PaneEditor versionCache)
        {
            // Sets the inherited optionsCount to 1 and activeTimer to true, where WindowStack sets
            // 0 and false.
            optionsCount = 1;
            this.versionCache = versionCache;
            activeTimer = true;
        }
        internal override AspectInfo ChangePage(int versionCache)
        {
            return new LineCollection((DeviceCollection)(object)this.versionCache.ExtractConnection.DetachComponent[versionCache]);
        }
	}
}

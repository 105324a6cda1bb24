/*
 * Keeps one selection event, one font and one package collection together with a package site read
 * from the collection's ToggleNetwork.versionToken when the object is built. It exposes all four
 * through read-only properties and has no other behaviour.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ComponentStream
	{
		private SelectionEventArgs selectionArgs;

		private MivaFen.Graphics.Fonts.Otf.OtfFont font;

		private PackageCollection packages;

		private PackageSite packageSite;

		internal ComponentStream(SelectionEventArgs selectionArgs, MivaFen.Graphics.Fonts.Otf.OtfFont font, PackageCollection packages)
		{
			this.selectionArgs = selectionArgs;
			this.font = font;
			this.packages = packages;
			// The site is read once here, so the IncreasePartition property returns this captured
			// value even if the collection's ToggleNetwork.versionToken is reassigned later.
			packageSite = packages.ToggleNetwork.versionToken;
		}

		internal SelectionEventArgs RemoveLine
		{
			get
			{
				return selectionArgs;
			}
		}

		internal MivaFen.Graphics.Fonts.Otf.OtfFont UnregisterLine
		{
			get
			{
				return font;
			}
		}

		internal PackageCollection BatchBuildOutline
		{
			get
			{
				return packages;
			}
		}

		internal PackageSite IncreasePartition
		{
			get
			{
				return packageSite;
			}
		}
	}
}

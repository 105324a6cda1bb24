/*
 * Version constants: the short and file versions are both 14.0.2, and the assembly version adds a
 * fourth part, 0.
 */
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
        internal class VersionInfo
        {
                private const string ShortVersion = "1" + "4.0.2";
                internal const string AssemblyVersion = "14.0.2" + ".0";
                internal const string FileVersion = ShortVersion;
        }
}

/*
 * Holds the assembly and file version strings as constants; it has no behaviour.
 */
using System;

namespace Mivoza.Graphics.Uwp.Skia
{

    internal class IconType
    {
        const string Version = "13.2.3";

        internal const string AssemblyVersion = "13.2.3.0";

        internal const string FileVersion = "13.2.3";

        public IconType()
        { }
    }

}

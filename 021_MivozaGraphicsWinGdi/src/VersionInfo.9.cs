/*
 * Holds this library's product, assembly and file version strings as compile-time constants.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class VersionInfo
    {

        const string ProductVersion = "13.2.4";
        internal const string AssemblyVersion = "13.2.4.0";
        internal const string FileVersion = "13.2.4";

    }
}

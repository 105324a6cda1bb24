/*
 * Version strings for the product, assembly and file, as compile-time constants.
 */
using System.Reflection;
using System.Windows;
namespace MivaFen.View.Wpf
{
    internal class VersionInfo
    {
        private const string ProductVersion = "15.4.1";
        internal const string AssemblyVersion = "15.4.1.0";
        internal const string FileVersion = "15.4.1";
    }
}

/*
 * Holds the version constants; AssemblyVersion and ProductVersion are visible inside the assembly,
 * while ShortVersion is private.
 */
using System.Reflection;

using Android.Content;
using Android.Graphics;
using Android.Util;

using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    internal class VersionInfo
    {
        private const string ShortVersion = "14.0.1";
        internal const string AssemblyVersion = "14.0.1.0";
        internal const string ProductVersion = "14.0.1";
    }
}

#if UWP || MARUI

using Windows.UI.Xaml.Controls;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ConfigSet
    {
        private const string shortVersion = "14.1.0";
        internal const string containerEnabled = "14.1.0.0";
        internal const string versionHeader = "14.1.0";
    }
}

#endif

/*
 * A mutable vertex record that ClientContext fills by reference: positionX and positionY get the
 * transformed point, and positionZ, height and width get red, green and blue.
 */
using SkiaSharp;
using Windows.UI.Core;
using Windows.UI.Xaml.Media.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Text.Font;
using MivaFen.Rendering.Text;
using Windows.Storage.Streams;
using MivaFen.Rendering.Effects.Colors;
using MivaFen.Rendering.Effects;
using MivaFen.Resources;
using MivaFen.Tools.Import;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ConfigManager
	{
        internal double positionY, positionX, positionZ, height, width;
	}
}

/*
 * Declares one bool method taking a MenuFactory, an OtfFont and an AssistantInvoker.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal interface PluginTable
    {
        bool OpenDrive(MenuFactory firstGenerator, OtfFont childData, AssistantInvoker addressDisposed);
    }
}

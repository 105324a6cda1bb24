/*
 * Interface with one boolean method taking a dialog, OTF font and client manager.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal interface DeploymentProvider
    {
        bool ClearPlugin(DialogProvider activeUserData, OtfFont generatorHandle, ClientManager filterList);
    }
}

/*
 * Groups a string, a RegistryContext and a PdfBlendMode; copying builds a new RegistryContext from
 * the source's and copies the mode, leaving the string null.
 */
using MivaFen.Graphics;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConnectionSerializer
    {
        internal string messageAvailable;
        internal RegistryContext fontAvailable;
        internal PdfBlendMode rootPath;

        internal ConnectionSerializer()
        {
            rootPath = 0;
        }

        internal ConnectionSerializer(ConnectionSerializer messageAvailable)
        {
            fontAvailable = new RegistryContext(messageAvailable.fontAvailable);
            rootPath = messageAvailable.rootPath;
        }
    }
}

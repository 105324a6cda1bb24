/*
 * Declares one boolean check taking a ControlStream, an OtfFont and a FileDictionary.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal interface RegistryContext
    {
        bool CloseEmulator(ControlStream stream, OtfFont font, FileDictionary dictionary);
    }
}

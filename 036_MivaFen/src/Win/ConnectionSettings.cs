/*
 * Declares one method taking a control type, an OTF font and a config collection, returning bool.
 */
namespace MivaFen.Win
{
    internal interface ConnectionSettings
    {
        bool RegisterClient(ControlType lastFont, MivaFen.Graphics.Fonts.Otf.OtfFont lastPath, ConfigCollection wrapperCount);
    }
}

/*
 * Enum whose three members share names and implicit values 0–2 with ProcessDictionary, which adds
 * handlerEnabled.
 */
namespace MivaFen.Render.Win
{
    internal enum ViewTable
    {
        versionAvailable,
        generator,
        parentCaption
    }
}

/*
 * Enum with four members, numbered 0 to 3 in the order they are declared.
 */
namespace MivaFen.Render.Win
{
    internal enum ProcessDictionary
    {
        versionAvailable,
        generator,
        parentCaption,
        handlerEnabled
    }
}

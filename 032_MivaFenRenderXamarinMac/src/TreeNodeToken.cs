/*
 * Returns activeKeywords[code] when code is at most previousNames and 0 otherwise, so the array
 * needs previousNames + 1 entries.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class TreeNodeToken
{
    internal uint captionAvailable;

    internal ushort[] handlerInitialized;

    internal ushort[] activeKeywords;

    internal uint previousNames;

    internal ushort ChangeCondition(ushort captionAvailable)
    {
        ushort result = 0;
        if (captionAvailable <= previousNames)
        {
            result = activeKeywords[(int)captionAvailable];
        }
        return result;
    }
}

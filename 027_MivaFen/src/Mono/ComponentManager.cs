/*
 * Holds fixed integer constants and two 25-element string tables. Both tables are filled by
 * PaneStack.CleanServer calls when the type is initialized.
 */
namespace MivaFen.Mono;

internal class ComponentManager
{
    /// <summary>
    /// Has the same value as nodeCache; both are -1.
    /// </summary>
    internal const int categoryList = -1;

    internal const int parentValues = 63;

    internal const int nodeCache = -1;

    internal const int variableID = 61;

    internal const int syncObjectEnabled = 125;

    /// <summary>
    /// pathCache and childAddress are consecutive values, and pathCache is the higher one.
    /// </summary>
    internal const int pathCache = 8205;

    internal const int childAddress = 8204;

    /// <summary>
    /// One CleanServer call per element, with arguments rising in steps of 9 from 81987 to 82203.
    /// The field is static but not readonly, so code in the assembly can replace the array or its
    /// entries.
    /// </summary>
    internal static string[] reasonInitialized = new string[25]
    {
        PaneStack.CleanServer(81987), PaneStack.CleanServer(81996), PaneStack.CleanServer(82005), PaneStack.CleanServer(82014), PaneStack.CleanServer(82023), PaneStack.CleanServer(82032), PaneStack.CleanServer(82041), PaneStack.CleanServer(82050), PaneStack.CleanServer(82059), PaneStack.CleanServer(82068),
        PaneStack.CleanServer(82077), PaneStack.CleanServer(82086), PaneStack.CleanServer(82095), PaneStack.CleanServer(82104), PaneStack.CleanServer(82113), PaneStack.CleanServer(82122), PaneStack.CleanServer(82131), PaneStack.CleanServer(82140), PaneStack.CleanServer(82149), PaneStack.CleanServer(82158),
        PaneStack.CleanServer(82167), PaneStack.CleanServer(82176), PaneStack.CleanServer(82185), PaneStack.CleanServer(82194), PaneStack.CleanServer(82203)
    };

    /// <summary>
    /// The first two arguments are the same as in reasonInitialized; from the third element on, the
    /// arguments differ.
    /// </summary>
    internal static string[] handlerMap = new string[25]
    {
        PaneStack.CleanServer(81987), PaneStack.CleanServer(81996), PaneStack.CleanServer(33394), PaneStack.CleanServer(82212), PaneStack.CleanServer(82217), PaneStack.CleanServer(82220), PaneStack.CleanServer(82225), PaneStack.CleanServer(82230), PaneStack.CleanServer(82235), PaneStack.CleanServer(82240),
        PaneStack.CleanServer(12252), PaneStack.CleanServer(82245), PaneStack.CleanServer(82248), PaneStack.CleanServer(82253), PaneStack.CleanServer(82258), PaneStack.CleanServer(82265), PaneStack.CleanServer(82270), PaneStack.CleanServer(82277), PaneStack.CleanServer(82284), PaneStack.CleanServer(82291),
        PaneStack.CleanServer(82298), PaneStack.CleanServer(82305), PaneStack.CleanServer(82312), PaneStack.CleanServer(82319), PaneStack.CleanServer(82326)
    };
}

/*
 * An ImageAttribute with optionsToken 0 that turns an index into a ProjectEditor view by casting
 * the ServerConverter's RegisterDirectory entry to PartitionScope. The typed overload lets a
 * caller that already holds a PartitionScope skip the lookup.
 */
namespace MivaFen.Mono;

sealed class EditorToken : ImageAttribute
{
    private ServerConverter generatorHandle;

    internal EditorToken (ServerConverter activeUserData)
    {
        optionsToken = 0;
        generatorHandle = activeUserData;
        filterList = false;
    }

    internal override ViewInvoker FormatActivity (int activeUserData)
    {
        return FormatActivity ((PartitionScope) (object) generatorHandle.SaveToolbox.RegisterDirectory[activeUserData]);
    }

    internal ViewInvoker FormatActivity (PartitionScope activeUserData)
    {
        return new ProjectEditor (activeUserData);
    }
}

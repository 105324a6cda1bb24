/*
 * Holds three settable values with no constructor: an int in ViewPath, a FileToken in
 * DisableBuilder and a flag in DisconnectConnection. They start at 0, null and false.
 */
namespace MivaFen.Mono;

internal class PluginType
{
    private int categoryList;

    private FileToken parentValues;

    private bool nodeCache;

    internal int ViewPath
    {
        get
        {
            return categoryList;
        }
        set
        {
            categoryList = value;
        }
    }

    internal FileToken DisableBuilder
    {
        get
        {
            return parentValues;
        }
        set
        {
            parentValues = value;
        }
    }

    internal bool DisconnectConnection
    {
        get
        {
            return nodeCache;
        }
        set
        {
            nodeCache = value;
        }
    }
}

/*
 * Seven named values, numbered zero through six in declaration order.
 */
namespace MivaFen.Inspector
{
    public enum ToolbarInfo
    {
        reasonMap = 0,
        childGenerator = 1,
        propStoreAvailable = 2,
        previousId = 3,
        outputMap = 4,
        optionsMap = 5,
        lastUri = 6
    }
}

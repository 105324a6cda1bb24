/*
 * Four named values, numbered zero through three in declaration order.
 */
namespace MivaFen.Inspector
{
    public enum ConditionInvoker
    {
        reasonMap = 0,
        childGenerator = 1,
        propStoreAvailable = 2,
        previousId = 3
    }
}

/*
 * Three named values, numbered zero, one and two.
 */
namespace MivaFen.Inspector
{
    public enum MenuContext
    {
        reasonMap = 0,
        childGenerator = 1,
        propStoreAvailable = 2
    }
}

/*
 * A three-member enum whose values 0, 1 and 2 follow declaration order.
 */
namespace MivaFen.Win
{
    internal enum ResourceLayout
    {
        namesList,
        nextUri,
        nameInstance
    }
}

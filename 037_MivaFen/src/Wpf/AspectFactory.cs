/*
 * Declares an enumeration with values 0 to 4; keywordsHandle repeats childName's value 4.
 */
namespace MivaFen.Wpf
{
    internal enum AspectFactory : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
        keywordsHandle = 4,
    }
}

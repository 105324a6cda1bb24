/*
 * An enum of four members valued 2 to 5; its default, 0, has no name.
 */
namespace MivaFen.Win
{
    internal enum ImageToken
    {
        namesList = 2,
        nextUri = 3,
        nameInstance = 4,
        lineHeader = 5,
    }
}

/*
 * Names three sequential values, 0 to 2, with generatorToken as the default.
 */
namespace MivaFen.Mono
{
    internal enum MenuQueue
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
    }
}

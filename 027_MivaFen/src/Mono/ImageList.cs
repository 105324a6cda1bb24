/*
 * Names three sequential values, 0 to 2, with generatorToken as the default.
 */
namespace MivaFen.Mono
{
    internal enum ImageList
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
    }
}

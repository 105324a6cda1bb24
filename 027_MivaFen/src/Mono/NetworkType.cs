/*
 * Names three sequential values, 0 to 2, with generatorToken as the default.
 */
namespace MivaFen.Mono
{
    internal enum NetworkType
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
    }
}

/*
 * Four consecutive integer codes, from zero through three, with no other members.
 */
namespace MivaFen.Mono
{
    internal enum CommandAttribute : int
    {
        rootManager = 0,
        fontHeader = 1,
        fontList = 2,
        lastHandler = 3
    };
}

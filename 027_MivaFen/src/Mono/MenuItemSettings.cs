/*
 * Three consecutive integer codes, from zero through two, with no other members.
 */
namespace MivaFen.Mono
{
    internal enum MenuItemSettings : int
    {
        rootManager = 0,
        fontHeader = 1,
        fontList = 2
    };
}

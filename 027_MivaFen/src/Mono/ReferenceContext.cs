/*
 * Values 2 to 5; default(ReferenceContext), which is 0, matches no name.
 */
namespace MivaFen.Mono
{
    internal enum ReferenceContext
    {
        parentUserData = 0b_10,

        urlEnabled = 0b_1_1,

        categoryHeader = 0b_1_0_0,

        propStoreHeader = 5,

    }
}

/*
 * Five names; propStoreHeader and childSyncObject share value 3 and compare equal.
 */
namespace MivaFen.Mono
{
    internal enum NodeSite
    {
        parentUserData = 0,

        urlEnabled = 1,

        categoryHeader = 0b_1_0,

        propStoreHeader = 0b_1_1,

        childSyncObject = 0b_0_1_1,

    }
}

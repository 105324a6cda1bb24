/*
 * Six names over values 0 to 4; childSyncObject and pathMap both equal 4.
 */
namespace MivaFen.Mono
{
    internal enum IconSettings
    {
        parentUserData = 0,

        urlEnabled = 1,

        categoryHeader = 0b_1_0,

        propStoreHeader = 0b_1_1,

        childSyncObject = 4,

        pathMap = 0b_1_0_0,

    }
}

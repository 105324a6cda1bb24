/*
 * Three options valued 0, 1 and 2; default(AddinOptions) is parentUserData.
 */
namespace MivaFen.Mono
{
    internal enum AddinOptions
    {
        parentUserData = 0,

        urlEnabled = 0b__1,

        categoryHeader = 0b__1_0,

    }
}

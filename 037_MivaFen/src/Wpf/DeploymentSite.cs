/*
 * Declares four named values numbered 0 through 3, uriInitialized being the default.
 */
namespace MivaFen.Wpf
{
    internal enum DeploymentSite
    {
        uriInitialized = 0,
        generatorDisposed = 1,
        childVersion = 2,
        previousCaption = 3,
    }
}

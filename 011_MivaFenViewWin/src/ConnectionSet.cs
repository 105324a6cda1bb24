/*
 * Three entry kinds stored on each DeploymentHelper and written out by name.
 */
namespace MivaFen.View.Win
{
    internal enum ConnectionSet
    {
        versionAvailable,
        generator,
        parentCaption
    }
}

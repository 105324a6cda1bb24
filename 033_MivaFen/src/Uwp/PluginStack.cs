/*
 * Declares a delegate taking a DeploymentConverter and returning an int.
 */
namespace MivaFen.Uwp
{
    internal delegate int PluginStack(DeploymentConverter context);
}

/*
 * Gives this internal partial class a public parameterless constructor that does nothing.
 */
namespace MivaFen.Wpf
{
    internal partial class DeploymentOptions
    {
        public DeploymentOptions()
        {
        }
    }
}

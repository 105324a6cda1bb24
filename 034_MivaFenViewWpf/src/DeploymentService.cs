/*
 * Holds version strings for this assembly as constants, one private and two internal.
 */
namespace MivaFen.View.Wpf
{
    internal class DeploymentService
    {
        private const string productVersion = "15.4.0";
        internal const string managerInitialized = "15.4.0.0";
        internal const string pathHeader = "15.4.0";
    }
}

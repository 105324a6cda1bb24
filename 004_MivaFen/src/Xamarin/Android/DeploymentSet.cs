/*
 * Holds three version strings, one private to the class and two readable anywhere in the assembly.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DeploymentSet
    {
        private const string productVersion = "15.3.3";
        internal const string currentHandler = "15.3.3.0";
        internal const string activeTimer = "15.3.3";
    }
}

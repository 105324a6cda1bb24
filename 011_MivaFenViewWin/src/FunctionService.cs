/*
 * Holds three string constants, two internal and one private, and an empty parameterless
 * constructor.
 */
namespace MivaFen.View.Win
{
    internal class FunctionService
    {
        private const string userDataCollection = "15.1.0";
        internal const string urlDisposed = "15.1.0.0";
        internal const string valuesAvailable = "15.1.0";

        public FunctionService()
        {
        }
    }
}

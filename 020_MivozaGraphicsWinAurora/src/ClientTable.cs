/*
 * Holds three version strings as constants, two of them visible within the assembly.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    internal class ClientTable
    {
        private const string informationalVersion = "15.4.0";
        internal const string wrapperSet = "15.4.0.0";
        internal const string queryID = "15.4.0";
    }
}

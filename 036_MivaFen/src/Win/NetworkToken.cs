/*
 * Holds jagged int and double arrays; FindDomain returns the static userDataCount, which is never
 * assigned and so stays 0.
 */
namespace MivaFen.Win
{
    internal class NetworkToken
    {
        internal static readonly int userDataCount;

        internal int[][] previousUserData;

        internal double[][] propStoreID;

        internal int FindDomain
        {
            get
            {
                return userDataCount;
            }
        }
    }
}

/*
 * Holds two integer values, addressInstance and queryHeader, which are assigned once by the
 * constructor and exposed as internal fields.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class ClientLoader
    {
        internal int addressInstance;
        internal int queryHeader;

        internal ClientLoader(int addressInstance, int queryHeader)
        {
            this.addressInstance = addressInstance;
            this.queryHeader = queryHeader;
        }
    }
}

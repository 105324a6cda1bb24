using System.Security.Cryptography;

namespace MivaFen.Win
{
    /// <summary>
    /// DiskAddinService is CryptoService derived class specific to sha-384 and sha-512.
    /// </summary>
    internal class DiskAddinService : GroupHelperAddinService
    {
        /// <summary>
        /// Stays null for any size other than 384 or 512, so QuoteMenu on such an instance throws
        /// NullReferenceException.
        /// </summary>
        private HashAlgorithm keywordsCollection;

        /// <summary>
        /// DiskAddinService constructor.
        /// </summary>
        /// <param name="uriHeader">Size of the hash.</param>
        internal DiskAddinService(int uriHeader)
        {
            // Only 384 and 512 are recognised; the default case silently leaves no algorithm
            // selected.
            switch (uriHeader)
            {
                case 384:
                    keywordsCollection = new SHA384Managed();
                    break;
                case 512:
                    keywordsCollection = new SHA512Managed();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Computes the sha-384 or sha-512 hash.
        /// </summary>
        /// <param name="uriHeader">Input data array.</param>
        /// <param name="keywordsCollection">Start index.</param>
        /// <param name="versionToken">Data count.</param>
        /// <returns>Returns sha-384 or sha-512 hash.</returns>
        internal override byte[] QuoteMenu(byte[] uriHeader, int keywordsCollection, int versionToken)
        {
            // The same algorithm instance serves every call; the bytes hashed are versionToken
            // bytes from offset keywordsCollection.
            var result = this.keywordsCollection.ComputeHash(uriHeader, keywordsCollection, versionToken);
            return result;
        }  
    }
}

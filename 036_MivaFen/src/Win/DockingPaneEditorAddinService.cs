using System.Security.Cryptography;

namespace MivaFen.Win
{
    /// <summary>
    /// DockingPaneEditorAddinService is CryptoService derived class specific to sha-256.
    /// </summary>
    internal class DockingPaneEditorAddinService : GroupHelperAddinService
    {
        /// <summary>
        /// One SHA256Managed instance is reused for every call, so concurrent calls on the same
        /// service must not overlap.
        /// </summary>
        private SHA256Managed uriHeader;

        /// <summary>
        /// DockingPaneEditorAddinService constructor.
        /// </summary>
        internal DockingPaneEditorAddinService()
        {
            uriHeader = new SHA256Managed();
        }

        /// <summary>
        /// Computes the sha-256 hash.
        /// </summary>
        /// <param name="uriHeader">Input data array.</param>
        /// <param name="keywordsCollection">Start index.</param>
        /// <param name="versionToken">Data count.</param>
        /// <returns>Returns sha-256 hash.</returns>
        internal override byte[] QuoteMenu(byte[] uriHeader, int keywordsCollection, int versionToken)
        {
            // Hashes versionToken bytes starting at index keywordsCollection; the range must lie
            // inside the array.
            var result = this.uriHeader.ComputeHash(uriHeader, keywordsCollection, versionToken);
            return result;
        }
    }
}

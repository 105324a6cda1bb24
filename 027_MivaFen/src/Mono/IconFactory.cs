namespace MivaFen.Mono
{
    /// <summary>
    /// Object identifier strings used when building and reading signatures.
    /// </summary>
    internal class IconFactory
    {
        #region Fields

        /// <summary>
        ///     CMS data content type.
        /// </summary>
        internal const string activeUserData = "1.2.840.113549.1.7.1";

        /// <summary>
        ///     CMS signed data type.
        /// </summary>
        internal const string generatorHandle = "1.2.840.113549.1.7.2";

        /// <summary>
        ///     CMS enveloped data type.
        /// </summary>
        internal const string filterList = "1.2.840.113549.1.7.3";

        /// <summary>
        ///     SHA-1 hash.
        /// </summary>
        internal const string optionsToken = "1.3.14.3.2.26";

        /// <summary>
        ///     SHA-256 hash.
        /// </summary>
        internal const string uriMap = "2.16.840.1.101.3.4.2.1";

        /// <summary>
        ///     SHA-384 hash.
        /// </summary>
        internal const string rootVersion = "2.16.840.1.101.3.4.2.2";

        /// <summary>
        ///     SHA-512 hash.
        /// </summary>
        internal const string syncObjectCount = "2.16.840.1.101.3.4.2.3";

        /// <summary>
        ///     RIPEMD160 hash.
        /// </summary>
        internal const string lineCollection = "1.3.36.3.2.1";

        /// <summary>
        ///     AES-128 encryption.
        /// </summary>
        internal const string lastVariable = "2.16.840.1.101.3.4.1.2";

        /// <summary>
        ///     CMS content type.
        /// </summary>
        internal const string syncObjectSet = "1.2.840.113549.1.9.3";

        /// <summary>
        ///     CMS message digest.
        /// </summary>
        internal const string handlerInstance = "1.2.840.113549.1.9.4";

        /// <summary>
        ///     CMS signing certificate version 2.
        /// </summary>
        internal const string nextQuery = "1.2.840.113549.1.9.16.2.47";

        /// <summary>
        ///     CMS signature time stamp.
        /// </summary>
        internal const string handlerSet = "1.2.840.113549.1.9.16.2.14";

        /// <summary>
        ///     CMS signature policy identifier.
        /// </summary>
        internal const string pathID = "1.2.840.113549.1.9.16.2.15";

        /// <summary>
        ///     Authority information access.
        /// </summary>
        internal const string nextFont = "1.3.6.1.5.5.7.1.1";

        /// <summary>
        ///     CRL distribution points.
        /// </summary>
        internal const string rootLog = "2.5.29.31";

        /// <summary>
        ///     Revocation information archival.
        /// </summary>
        internal const string dataInitialized = "1.2.840.113583.1.1.8";

        /// <summary>
        ///     Authority key identifier.
        /// </summary>
        internal const string lastFont = "2.5.29.35";

        /// <summary>
        ///     Subject key identifier.
        /// </summary>
        internal const string versionInstance = "2.5.29.14";

        public IconFactory()
        {
        }

        #endregion Fields
    }
}

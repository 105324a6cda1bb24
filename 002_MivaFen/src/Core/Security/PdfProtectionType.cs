namespace MivaFen.Core.Security
{
    /// <summary>
    /// PDF document encryption type.
    /// </summary>
    public enum PdfProtectionType
    {

        /// <summary>
        /// PDF document encryption is not applied.
        /// </summary>
        None,

        /// <summary>
        /// RC4 40bit PDF document encryption is applied.
        /// </summary>
        RC4, // 40

        /// <summary>
        /// RC4 128bit PDF document encryption is applied.
        /// </summary>
        RC4_128,

        /// <summary>
        /// AES 256bit PDF document encryption is applied.
        /// </summary>
        Aes256,
        
        /// <summary>
        /// AES 128bit PDF document encryption is applied.
        /// </summary>
        Aes128
    }
}

/*
 * Names an encryption algorithm; an unset value reads as None, while Unknown (3) is a separate
 * member.
 */
namespace MivaFen.Core.Security {

    public enum PdfEncryptionAlgorithm {
        None = 0,
        RC4 = 1,
        AES = 2,
        Unknown = 3,
    }
}

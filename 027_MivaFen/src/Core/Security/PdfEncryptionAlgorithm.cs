/*
 * None is 0 and Unknown is last at 3, after RC4 and AES.
 */
namespace MivaFen.Core.Security
{
public enum PdfEncryptionAlgorithm
{
None,
RC4,
AES,
Unknown,
}
}

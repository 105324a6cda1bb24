/*
 * Lists encryption algorithms; None is 0 and Unknown comes last at 3.
 */
namespace MivaFen.Core.Security
{
	public enum PdfEncryptionAlgorithm
	{
		None,
		RC4,
		AES,
		Unknown
	}
}

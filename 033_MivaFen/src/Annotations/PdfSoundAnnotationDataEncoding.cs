/*
 * Lists sound sample encodings: raw, signed, mu-law and A-law, with Raw first.
 */
namespace MivaFen.Annotations
{
	public enum PdfSoundAnnotationDataEncoding
	{
		Raw,
		Signed,
		MuLaw,
		ALaw
	}
}

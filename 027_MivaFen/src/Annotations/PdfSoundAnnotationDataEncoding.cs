/*
 * Four sound data encodings, Raw at 0 through ALaw at 3.
 */
namespace MivaFen.Annotations
{
public enum PdfSoundAnnotationDataEncoding
{
Raw,
Signed,
MuLaw,
ALaw,
}
}

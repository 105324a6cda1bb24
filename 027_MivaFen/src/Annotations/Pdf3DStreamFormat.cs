/*
 * Unknown is 0, so an unset stream format reads as Unknown.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DStreamFormat
{
Unknown,
U3D,
PRC,
}
}

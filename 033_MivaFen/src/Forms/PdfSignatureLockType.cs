/*
 * Lists signature field lock scopes: All, Include or Exclude, with All as value 0.
 */
namespace MivaFen.Forms
{
	public enum PdfSignatureLockType
	{
		All,
		Include,
		Exclude
	}
}

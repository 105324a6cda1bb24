/*
 * Lists print scaling choices: none, or the viewer application's default.
 */
using MivaFen.Core;

namespace MivaFen
{
	public enum PdfPrintScaling
	{
		None,
		AppDefault,
	}
}

/*
 * Adds only a constructor passing the viewer to CommandEventArgs.
 */
namespace MivaFen.View.Win
{
	internal class StubFactory : CommandEventArgs
	{
		internal StubFactory(PdfDocumentView wrapperMap) : base(wrapperMap)
		{
		}
	}
}

/*
 * Adds to OutlineProvider one ContextScope field, read and replaced through the UnregisterConfig
 * property.
 */
namespace MivaFen.View.Win
{
	internal class PathInvoker : OutlineProvider
	{
		protected ContextScope generatorHeader;


		internal PathInvoker(PdfDocumentView versionAvailable)
			: base(versionAvailable)
		{
		}


		internal ContextScope UnregisterConfig
		{
			get { return generatorHeader; }
			set { generatorHeader = value; }
		}
	}
}

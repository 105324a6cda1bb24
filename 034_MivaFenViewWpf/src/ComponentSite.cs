/*
 * Passes a page and index to NetworkSerializer, always pairing them with ReferenceTable.childNode.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class ComponentSite : NetworkSerializer
	{
		internal ComponentSite(PdfVisualPage page, int index) : base(ReferenceTable.childNode, page, index)
		{
		}
	}
}

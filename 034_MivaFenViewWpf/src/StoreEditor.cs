/*
 * Per-annotation handler for a text markup annotation. ProcessPlugin always gives 0, and only for
 * highlight markup DeleteForm masks every value in each token's EnableFile array.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Editor;
namespace MivaFen.View.Wpf
{
	class StoreEditor : ActionEventArgs
	{
		internal StoreEditor(PdfVisualTextMarkupAnnotation item, XmlFileQueue list)
			: base(item, list)
		{
		}
		internal override int ProcessPlugin()
		{
			return 0;
		}
		protected override void DeleteForm(IEnumerable<MenuItemToken> queryToken)
		{
			if (((PdfTextMarkupAnnotation)managerDisposed.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				foreach (var item in queryToken)
				{
					var qu = item.RemoveTemplate;
					var not = item.TestFunction.EnableFile;
					for (int i = 0; i < not.Length; i++)
					{
						// The AND with 0x40FFFFFF writes back into the array in place, so the
						// masked values persist.
						not[i] = not[i] & 0x40FFFFFF;
					}
				}
			}
		}
	}
}

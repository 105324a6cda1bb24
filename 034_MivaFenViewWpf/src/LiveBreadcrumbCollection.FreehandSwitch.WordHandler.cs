/*
 * Circle-annotation mode: dragging shows an Ellipse preview in the view's default circle
 * appearance, and on release ChangePlugin builds a PdfCircleAnnotation with that fill and border
 * and adds it to the page.
 */
using MivaFen.View.Annotations;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	class RegistryCollection : SolutionList
	{
		internal RegistryCollection(PdfDocumentView pdfView)
			: base(pdfView, pdfView.DefaultCircleAnnotationAppearance, new Ellipse())
		{
		}

		protected override void ChangePlugin()
		{
			var circle = new MivaFen.Annotations.PdfCircleAnnotation();

			double opacity = 1.0;

			circle.InteriorColor = ReplaceOptions(lineToken, out opacity);
			if (circle.InteriorColor != null)
			{
				circle.Opacity = opacity;
			}

			circle.Border = SearchDisk(lineToken, out opacity);
			if (circle.Border != null)
			{
				circle.Opacity = opacity;
			}

			ConnectToolbox(circle);
			DeployPage(circle);
		}
	}
}

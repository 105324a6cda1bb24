/*
 * Line-annotation mode: the inherited drag stretches a WPF Line preview between the press point
 * and the pointer, and on release ChangePlugin turns it into a PdfLineAnnotation added to the
 * page.
 */
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	class CommandResolver : SolutionList
	{
		internal CommandResolver(PdfDocumentView pdfView, StreamSerializer detailID)
			: base(pdfView, pdfView.DefaultLineAnnotationAppearance, new Line())
		{
			optionsList = detailID;
		}

		protected override void ChangePlugin()
		{
			var line = new MivaFen.Annotations.PdfLineAnnotation();

			double opacity = 1.0;

			line.InteriorColor = ReplaceOptions(lineToken, out opacity);
			if (line.InteriorColor != null)
			{
				line.Opacity = opacity;
			}

			// The line style's opacity overwrites the interior colour's opacity when both are set.
			line.Line = SearchDisk(lineToken, out opacity);
			if (line.Line != null)
			{
				line.Opacity = opacity;
			}

			line.SetPoints(RemoveAssistant(lockInitialized.X, lockInitialized.Y), RemoveAssistant(currentCategory.X, currentCategory.Y));

			DeployPage(line);
		}

		protected override void IncreaseActivator(System.Windows.Point pointA, System.Windows.Point pointB)
		{
			// Only the size of firstSession is set here, and the release check needs both sides
			// positive; a drag from (10,20) to (40,60) gives 30 by 40.
			firstSession.Width = System.Math.Abs(pointB.X - pointA.X);
			firstSession.Height = System.Math.Abs(pointB.Y - pointA.Y);

			var localShape = availabilityID as Line;

			localShape.X1 = pointA.X;
			localShape.Y1 = pointA.Y;

			localShape.X2 = pointB.X;
			localShape.Y2 = pointB.Y;
		}
	}
}

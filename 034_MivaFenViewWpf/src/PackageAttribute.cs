/*
 * Draws a line annotation from the drag's start point to its end point, with a WPF Line as the
 * live preview and the view's default line appearance; the DeviceSerializer argument is stored as
 * previousData. ExitVector maps the fill to the interior color and the outline to the Line border.
 * FreeCondition keeps the preview line and the size of categoryLength in step with the pointer.
 */
using System.Windows.Shapes;
using System;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Input;//MouseButtonEventArgs
using System.Windows.Controls;// Canvas
using System.Windows;// Point
using System.Windows.Media;// Pen
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class PackageAttribute : LineContext
	{
		internal PackageAttribute(PdfDocumentView userDataAvailable, DeviceSerializer userDataInitialized)
			: base(userDataAvailable, userDataAvailable.DefaultLineAnnotationAppearance, new System.Windows.Shapes.Line())
		{
			previousData = userDataInitialized;
		}

		protected override void ExitVector()
		{
			PdfLineAnnotation pdfLineAnnotation = new PdfLineAnnotation();

			double opacity = 1;

			pdfLineAnnotation.InteriorColor = AttachForm(syncObjectCount, out opacity);
			if (pdfLineAnnotation.InteriorColor != null)
			{
				pdfLineAnnotation.Opacity = opacity;
			}

			// The opacity variable is reused: when a border exists, its alpha replaces the fill
			// opacity set just above.
			pdfLineAnnotation.Line = SearchCondition(syncObjectCount, out opacity);
			if (pdfLineAnnotation.Line != null)
			{
				pdfLineAnnotation.Opacity = opacity;
			}

			// The endpoints are namesID as the start and activeName as the end, each converted
			// through CopyCommand; the drag direction is kept rather than normalized.
			pdfLineAnnotation.SetPoints(CopyCommand(namesID.X, namesID.Y), CopyCommand(activeName.X, activeName.Y));
			CopyVector(pdfLineAnnotation);
		}

		protected override void FreeCondition(Point userDataAvailable, Point userDataInitialized)
        {
			// Only the size of categoryLength is updated here, not its X and Y; a drag from
			// (10,30) to (40,5) gives 30 by 25.
			categoryLength.Width = Math.Abs(userDataInitialized.X - userDataAvailable.X);
			categoryLength.Height = Math.Abs(userDataInitialized.Y - userDataAvailable.Y);
			System.Windows.Shapes.Line line = nodeList as System.Windows.Shapes.Line;
			line.X1 = userDataAvailable.X;
			line.Y1 = userDataAvailable.Y;
			line.X2 = userDataInitialized.X;
			line.Y2 = userDataInitialized.Y;
		}
	}
}

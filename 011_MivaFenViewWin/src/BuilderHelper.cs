/*
 * Places a text annotation at a single point. JoinCommand and SelectNode do nothing. DisableStub,
 * given a non-null ProcessService, stores it in windowSet, converts the point through it into the
 * annotation's location, copies colors and opacity from the view's default text annotation
 * appearance and passes the annotation to ExtractActivity. SortSymbol returns true for any button
 * other than left.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class BuilderHelper : OutlineSerializer
	{
		/// <summary>
		///default text annotation appearance
		/// </summary>
		PathVisualAppearance currentVariable;

		#region constructors

		internal BuilderHelper(PdfDocumentView versionAvailable)
			: base(versionAvailable)
		{
			currentVariable = versionAvailable.DefaultTextAnnotationAppearance;
		}

		#endregion

		#region methods

		internal override bool SortSymbol(Point versionAvailable, MouseButtons generator)
		{
			return generator != MouseButtons.Left;
		}

		internal override void JoinCommand(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
		}

		internal override void SelectNode(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
		}

		internal override void DisableStub(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (versionAvailable != null)
			{
				windowSet = versionAvailable;
				//create text annotation
				PdfTextAnnotation annotation = new PdfTextAnnotation();

				//create location
				annotation.Location = windowSet.RegisterReference(generator.X, generator.Y);

				//create icon color
				SolidBrush urlHandle = currentVariable.Fill;
				if (urlHandle != null)
				{
					annotation.InteriorColor = new PdfRgbColor(urlHandle.Color.R, urlHandle.Color.G, urlHandle.Color.B);
					// Opacity is set here only for a partly transparent fill, so an opaque fill
					// leaves the annotation's own default.
					if (urlHandle.Color.A < 255)
					{
						annotation.Opacity = urlHandle.Color.A / 255d;
					}
				}

				//create outline color
				Pen outlinePen = currentVariable.Outline;
				if (outlinePen != null)
				{
					annotation.OutlineColor = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
					// This is assigned after the fill branch and without an alpha test, so when an
					// outline exists its alpha replaces any opacity taken from the fill.
					annotation.Opacity = outlinePen.Color.A / 255d;
				}

				ExtractActivity(annotation);
			}
		}
		#endregion
	}
}

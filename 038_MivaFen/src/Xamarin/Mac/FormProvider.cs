/*
 * Builds a PDF form XObject that holds one rounded, gradient-filled label: the text is measured
 * first, and that width plus fixed padding and margin sets the form size. A bordered round
 * rectangle is drawn, the gradient is clipped to it, and then the text content is written centred
 * over it. RebuildRegistry gives the size of the same label from the same measurement, but without
 * the outer margin.
 */
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Provides support for creating rounded text labels as form XObjects.
	/// </summary>
	internal class FormProvider
	{
		/// <summary>
		/// Shared layout constants: 24 goes with the text into the measure and text calls and is
		/// the inner height, 10 is the padding and corner basis, and 1 is the outer margin.
		/// Parameters with the same names shadow these fields, so the method body reaches the
		/// fields through FormProvider.
		/// </summary>
		private static double firstGenerator = 24;
		private static double childData = 10;
		private static double addressDisposed = 1;

		internal static PdfFormXObject PrintBookmark(string firstGenerator, PdfRgbColor childData, double addressDisposed)
		{
			SelectionLayout scrollPrune = new FunctionQueue();
			double processEdge = scrollPrune.ClearOptions(firstGenerator, FormProvider.firstGenerator);
			// Each side gets padding plus margin. Example: for a measured width of 100, the form
			// is 122 by 46 (24 + 2 × 11).
			PdfFormXObject queueFollow = new PdfFormXObject(processEdge + 2 * (FormProvider.childData + FormProvider.addressDisposed), FormProvider.firstGenerator + 2 * (FormProvider.childData + FormProvider.addressDisposed));
			// The transparency state is set only when the opacity is below 1, so an opaque label
			// has no extra graphic state.
			if (addressDisposed < 1)
			{
				PdfExtendedGraphicState conformAdd = new PdfExtendedGraphicState();
				conformAdd.StrokeAlpha = addressDisposed;
				conformAdd.FillAlpha = addressDisposed;
				queueFollow.Graphics.SetExtendedGraphicState(conformAdd);
			}

			// draw the border
			PdfPen generatePlacement = new PdfPen(childData, 2);
			PdfPath segmentResolution = new PdfPath();
			// The path is inset by the margin plus half the pen width, so the 2-wide stroke stays
			// inside the form. At 122 by 46 it starts at (2, 2) and is 118 by 42, with corner
			// radii of 20.
			segmentResolution.AddRoundRectangle(FormProvider.addressDisposed + generatePlacement.Width / 2, FormProvider.addressDisposed + generatePlacement.Width / 2, queueFollow.Width - generatePlacement.Width - 2 * FormProvider.addressDisposed, queueFollow.Height - generatePlacement.Width - 2 * FormProvider.addressDisposed, FormProvider.childData * 2, FormProvider.childData * 2);
			queueFollow.Graphics.DrawPath(generatePlacement, segmentResolution);

			// fill the background with a gradient
			queueFollow.Graphics.SaveGraphicsState();
			// Clipping to the same path keeps the gradient inside the rounded corners; the
			// save/restore pair removes that clip before the text is drawn.
			queueFollow.Graphics.SetClip(segmentResolution);
			PdfAxialShading movesSetup = new PdfAxialShading()
			{
				StartPoint = new PdfPoint(0, 0),
				EndPoint = new PdfPoint(queueFollow.Width, queueFollow.Height),
				StartColor = childData.BatchBuildDatabase(0.9),
				EndColor = childData.BatchBuildDatabase(0.7)
			};

			queueFollow.Graphics.DrawShading(movesSetup);
			queueFollow.Graphics.RestoreGraphicsState();

			// These two transforms mirror the vertical axis about the form height, so the text
			// content is placed in that flipped space.
			queueFollow.Graphics.TranslateTransform(0, queueFollow.Height);
			queueFollow.Graphics.ScaleTransform(1, -1);
			PdfContentStream processHandle = new PdfContentStream(queueFollow.Graphics);
			double[] clampTag = childData.PrintMemory;
			string iconKey = scrollPrune.ExtractIcon(firstGenerator, FormProvider.firstGenerator, BookmarkSet.RegisterOutline(14903));
			processHandle.SetRgbFillColor(clampTag[0], clampTag[1], clampTag[2]);
			// This centres the text: x is half the spare width (11 for the example), and y is half
			// of the height left after the QuoteForm-based text height.
			processHandle.ConcatenateMatrix(1, 0, 0, 1, (queueFollow.Width - processEdge) / 2, (queueFollow.Height - scrollPrune.QuoteForm * 0.000488 * FormProvider.firstGenerator) / 2);
			// The string is encoded and appended as raw content bytes, with no escaping by this
			// method.
			processHandle.WriteBytes(System.Text.Encoding.Default.GetBytes(iconKey));
			queueFollow.Graphics.CompressAndClose();
			return queueFollow;
		}

		internal static PdfSize RebuildRegistry(string firstGenerator)
		{
			FunctionQueue replaceAssign = new FunctionQueue();
			// Unlike PrintBookmark, this adds only the padding and not the 1-unit margin, so for
			// width 100 it returns 120 by 44.
			return new PdfSize(replaceAssign.ClearOptions(firstGenerator, FormProvider.firstGenerator) + 2 * FormProvider.childData, FormProvider.firstGenerator + 2 * FormProvider.childData);
		}
	}
}

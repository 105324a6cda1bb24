using MivaFen;
using MivaFen.Graphics;
using System.Text;

namespace MivaFen.Mono
{
	internal class SelectionHelper
	{
		private static double namesAvailable = 24;
		private static double captionCache = 10;
		private static double namesID = 1;

		internal static PdfFormXObject UpdateXmlFile(string namesAvailable, PdfRgbColor captionCache, double namesID)
		{
			SelectionTable deployNetwork = new AddinStream();

			double namesAvailableWidth = deployNetwork.ChangeDockingPane(namesAvailable, SelectionHelper.namesAvailable);
			PdfFormXObject formXObject = new PdfFormXObject(namesAvailableWidth + 2 * 
                (SelectionHelper.captionCache + SelectionHelper.namesID), SelectionHelper.namesAvailable + 2 * 
				(SelectionHelper.captionCache + SelectionHelper.namesID));

			if (namesID < 1)
			{
				PdfExtendedGraphicState extGraphicState = new PdfExtendedGraphicState();
				extGraphicState.StrokeAlpha = namesID;
				extGraphicState.FillAlpha = namesID;

				formXObject.Graphics.SetExtendedGraphicState(extGraphicState);
			}

			PdfPen formPen = new PdfPen(captionCache, 2);

			PdfPath rectPath = new PdfPath();
            rectPath.AddRoundRectangle(SelectionHelper.namesID + formPen.Width / 2, 
                SelectionHelper.namesID + formPen.Width / 2, formXObject.Width - formPen.Width - 2 * 
				SelectionHelper.namesID, formXObject.Height - formPen.Width - 2 * SelectionHelper.namesID, 
				SelectionHelper.captionCache * 2, SelectionHelper.captionCache * 2);

			formXObject.Graphics.DrawPath(formPen, rectPath);

			formXObject.Graphics.SaveGraphicsState();
			formXObject.Graphics.SetClip(rectPath);

			PdfAxialShading axialShading = new PdfAxialShading();
			axialShading.StartPoint = new PdfPoint(0, 0);
			axialShading.EndPoint = new PdfPoint(formXObject.Width, formXObject.Height);
			axialShading.StartColor = captionCache.AttachDevice(0.9);
			axialShading.EndColor = captionCache.AttachDevice(0.7);

			formXObject.Graphics.DrawShading(axialShading);

			formXObject.Graphics.RestoreGraphicsState();

			formXObject.Graphics.TranslateTransform(0, formXObject.Height);
			formXObject.Graphics.ScaleTransform(1, -1);


			PdfContentStream contentStream = new PdfContentStream(formXObject.Graphics);

			double[] colorComponents = captionCache.CleanStore;
			string barcodeData = deployNetwork.InsertAssembly(namesAvailable, SelectionHelper.namesAvailable,
				OutlineSettings.ShowConfig(14445));

			contentStream.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);
			contentStream.ConcatenateMatrix(1, 0, 0, 1, (formXObject.Width - namesAvailableWidth) / 2,
				 (formXObject.Height - deployNetwork.ProcessDirectory * 0.000488 * SelectionHelper.namesAvailable) / 2);
			contentStream.WriteBytes(Encoding.Default.GetBytes(barcodeData));

			formXObject.Graphics.CompressAndClose();

			return formXObject;
		}

		internal static PdfSize OpenToolbar(string namesAvailable)
		{
			AddinStream deployNetwork = new AddinStream();

			double namesAvailableWidth = deployNetwork.ChangeDockingPane(namesAvailable, SelectionHelper.namesAvailable);
			return new PdfSize(namesAvailableWidth + 2 * captionCache, SelectionHelper.namesAvailable + 2 * captionCache);
		}
	}
}

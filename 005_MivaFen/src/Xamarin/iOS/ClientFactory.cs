 /*
  * Draws a text label as a PDF form object: a rounded outline filled with a clipped two-colour
  * axial shading, with the text written centred as raw content-stream operators. DeployResource
  * sizes the form from the measured text width plus fixed padding from the shared static fields,
  * and ClearClient computes a related size without drawing anything.
  */
 using MivaFen.Graphics; 
  
 namespace MivaFen.Xamarin.iOS 
 { 
     internal class ClientFactory 
     { 
         private static double fontSize = 24d; 
         private static double cornerRadius = 10d; 
         private static double borderMargin = 1d; 
  
         internal static PdfFormXObject DeployResource(string text, PdfRgbColor color, double opacity) 
         { 
             ToolbarService toolbarService = new IconFactory(); 
             var textWidth = toolbarService.ExtractAssistant(text, ClientFactory.fontSize); 
             // Each side gets cornerRadius plus borderMargin of padding, so with textWidth 100 the
             // form is 100 + 2 * (10 + 1) = 122 wide and 24 + 22 = 46 high.
             var pdfFormXObject = new PdfFormXObject(textWidth + 2 * (ClientFactory.cornerRadius + ClientFactory.borderMargin), ClientFactory.fontSize + 2 * (ClientFactory.cornerRadius + ClientFactory.borderMargin)); 
             if (opacity < 1.0) 
             { 
                 var pdfExtendedGraphicState = new PdfExtendedGraphicState(); 
                 pdfExtendedGraphicState.StrokeAlpha = opacity; 
                 pdfExtendedGraphicState.FillAlpha = opacity; 
                 pdfFormXObject.Graphics.SetExtendedGraphicState(pdfExtendedGraphicState); 
             } 
             var pdfPen = new PdfPen(color, 2); 
             var pdfPath = new PdfPath(); 
             // The rectangle is inset by the margin plus half the 2-unit pen so the stroke stays
             // inside the form: origin (2, 2) and, for a 122 by 46 form, size 118 by 42.
             pdfPath.AddRoundRectangle(ClientFactory.borderMargin + pdfPen.Width / 2, ClientFactory.borderMargin + pdfPen.Width / 2, pdfFormXObject.Width - pdfPen.Width - 2 * ClientFactory.borderMargin, pdfFormXObject.Height - pdfPen.Width - 2 * ClientFactory.borderMargin, ClientFactory.cornerRadius * 2, ClientFactory.cornerRadius * 2); 
             pdfFormXObject.Graphics.DrawPath(pdfPen, pdfPath); 
             // The clip sits between save and restore, so only the shading is limited to the
             // rounded path and later output is not clipped.
             pdfFormXObject.Graphics.SaveGraphicsState(); 
             pdfFormXObject.Graphics.SetClip(pdfPath); 
             var pdfAxialShading = new PdfAxialShading(); 
             pdfAxialShading.StartPoint = new PdfPoint(0, 0); 
             pdfAxialShading.EndPoint = new PdfPoint(pdfFormXObject.Width, pdfFormXObject.Height); 
             pdfAxialShading.StartColor = color.ListAssistant(0.9); 
             pdfAxialShading.EndColor = color.ListAssistant(0.7); 
             pdfFormXObject.Graphics.DrawShading(pdfAxialShading); 
             pdfFormXObject.Graphics.RestoreGraphicsState(); 
             // Maps each y to Height minus y, mirroring the vertical axis for the raw
             // content-stream operators written below.
             pdfFormXObject.Graphics.TranslateTransform(0, pdfFormXObject.Height); 
             pdfFormXObject.Graphics.ScaleTransform(1, -1); 
             var pdfContentStream = new PdfContentStream(pdfFormXObject.Graphics); 
             var colorComponents = color.OpenContext; 
             var textOperators = toolbarService.SaveReference(text, ClientFactory.fontSize, ComponentService.CheckConnection(14587)); 
             pdfContentStream.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]); 
             pdfContentStream.ConcatenateMatrix(1, 0, 0, 1, (pdfFormXObject.Width - textWidth) / 2, (pdfFormXObject.Height - toolbarService.ReduceDirectory * 0.000488 * ClientFactory.fontSize) / 2); 
             pdfContentStream.WriteBytes(System.Text.Encoding.Default.GetBytes(textOperators)); 
             pdfFormXObject.Graphics.CompressAndClose(); 
             return pdfFormXObject; 
         } 
  
         /// <summary>
         /// Pads by cornerRadius on each side only, without borderMargin, so the size is 2 units
         /// smaller in each dimension than the form DeployResource builds for the same text.
         /// </summary>
         internal static PdfSize ClearClient(string text) 
         { 
             IconFactory iconFactory = new IconFactory(); 
             return new PdfSize(iconFactory.ExtractAssistant(text, ClientFactory.fontSize) + 2 * cornerRadius, ClientFactory.fontSize + 2 * cornerRadius); 
         } 
     } 
 } 

/*
 * Extends the PDF formatted text block to expose its inherited outputID character as a read-only
 * property.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Android
{
   internal class DomainDesigner : PdfFormattedTextBlock
   {
      internal char ChangeBuilder
      {
         get { return outputID; }
      }
   }
}

/*
 * An ordered list of encodings that only code in this assembly can construct.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Core.Encodings {

   public class PdfEncodingCollection : Collection<PdfEncoding> {

      internal PdfEncodingCollection() {
      }
   }
}

/*
 * An encoding that maps nothing: additions are dropped, and every lookup returns -1, null or 0.
 * Callers therefore get empty results for every code and every character.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {

   class ReferenceInvoker : PdfEncoding {

      public ReferenceInvoker() {

      }

      internal override void NavigateForm(int protocolNumber, string message) {

      }

      internal override int PrintControl(char messageCharacter) {
         return -1;
      }

      internal override char[] OrderForm(int protocolNumber) {
         return null;
      }

      internal override byte[] ChangeResource(string message) {
         return null;
      }

      internal override int ChangeResource(string message, byte[] buffer, int offset) {
         return 0;
      }

      internal override string FreeAddin(byte[] buffer, int offset, int count) {
         return null;
      }
   }
}

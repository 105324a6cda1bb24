/*
 * Extends the default encoding so that one code can map to several characters. Single-character
 * text goes into the inherited table, while longer text is kept in a dictionary that OrderForm
 * checks first.
 */
using MivaFen.Core.Encodings;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS {
   class MenuInvoker : ImageInfo {

      Dictionary<int, char[]> logID;

      internal MenuInvoker() {
         logID = new Dictionary<int, char[]>();
         name = SelectionResolver.NavigateProcess(621690);
      }

      internal override void NavigateForm(int proto, string message) {

         if (message.Length == 1) {
            base.NavigateForm(proto, message);
         } else {
            logID[proto] = message.ToCharArray();
         }
      }

      internal override char[] OrderForm(int protocolNumber) {
         if (logID.ContainsKey(protocolNumber)) {
            return logID[protocolNumber];
         } else {
            return base.OrderForm(protocolNumber);
         }
      }
   }
}

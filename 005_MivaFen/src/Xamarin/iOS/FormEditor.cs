/*
 * Implements a byte encoding from two parallel tables: childNames holds byte codes, and valuesList
 * holds the character at the same index. Decoding finds a byte's index in childNames and reads the
 * character there. Encoding finds a character's index in valuesList and emits the byte there.
 * NavigateForm replaces the character at a code's index, so subclasses must fill both tables
 * before any mapping call.
 */
using System;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {
   class FormEditor : PdfEncoding {

      protected string valuesList;
      protected byte[] childNames;

      internal FormEditor() {
         // Holds 256 entries, all zero until a subclass fills them.
         childNames = new byte[256];
      }

      internal override void NavigateForm(int protocolNumber, string message) {

         // Array.IndexOf returns the first match, so if several slots hold the same byte only the
         // first is changed; a code not in the table is ignored.
         int glyphIndex = Array.IndexOf(childNames, (byte)protocolNumber);

         if (glyphIndex != -1) {
            string start = valuesList.Substring(0, glyphIndex);
            string end = valuesList.Substring(glyphIndex + 1);
            // Indices stay aligned with childNames only while message is exactly one character
            // long.
            valuesList = start + message + end;
         }
      }

      internal override int PrintControl(char messageCharacter) {
         return valuesList.IndexOf(messageCharacter);
      }

      internal override char[] OrderForm(int protocolNumber) {
         int index = Array.IndexOf(childNames, (byte)protocolNumber);
         return new char[] { valuesList[index] };
      }

      internal override byte[] ChangeResource(string message) {

         if (message == null) {
            return null;
         }

         byte[] encoded = new byte[message.Length];

         for (int i = 0; i < message.Length; i++) {

            int index = valuesList.IndexOf(message[i]);

            encoded[i] = index >= 0 ? childNames[index] : (message[i] <= 255) ? (byte)message[i] : (byte)' ';
         }

         return encoded;
      }

      internal override int ChangeResource(string message, byte[] buffer, int offset) {

         if (string.IsNullOrEmpty(message)) {
            return 0;
         }

         // Writes at most buffer.Length characters, starting at offset, and returns that count.
         int count = (message.Length > buffer.Length) ? buffer.Length : message.Length;

         for (int i = 0; i < count; i++) {

            int index = valuesList.IndexOf(message[i]);

            buffer[offset + i] = index >= 0 ? childNames[index] : (message[i] <= 255) ? (byte)message[i] : (byte)' ';
         }

         return count;
      }

      internal override string FreeAddin(byte[] buffer, int offset, int count) {

         if (buffer == null) {
            return null;
         }

         char[] decoded = new char[count];

         for (int i = offset; i < offset + count; i++) {

            int index = Array.IndexOf(childNames, buffer[i]);

            decoded[i - offset] = valuesList[index];
         }

         return new string(decoded);
      }

      /// <summary>
      /// Null counts as encodable; returns false at the first character missing from valuesList.
      /// </summary>
      internal override bool ViewTreeNode(string message) {

         if (message != null) {
            for (int i = 0; i < message.Length; i++) {

               if (valuesList.IndexOf(message[i]) == -1) {
                  return false;
               }
            }
         }

         return true;
      }
   }
}

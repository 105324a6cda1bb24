/*
 * Encodes a run of ASCII digits as packed codewords, two digits per byte. It also predicts the
 * encoded length, so a caller can compare encoders without running them.
 */
using System;

namespace MivaFen.Xamarin.Android {
    internal class Component : PluginFactory {
        internal Component() {
        }

        /// <summary>
        /// Odd-length input gets a leading '0' so the digits pair up. For example, "123" becomes
        /// "0123" and yields 130+1=131 and 130+23=153. Null input gives null.
        /// </summary>
        internal override byte[] FreeDialog(byte[] data) {
            if (data == null) {
                return null;
            }

            byte[] digits = data;

            if ((digits.Length % 2) == 1) {
                digits = new byte[data.Length + 1];
                digits[0] = (byte)'0';
                System.Array.Copy(data, 0, digits, 1, data.Length);
            }

            byte[] codewords = new byte[digits.Length / 2];

            for (int i = 0; i < codewords.Length; i++) {
                if (digits[2 * i] < 48 || digits[2 * i] > 57) {
                    // The appended position counts within the padded array, so after padding it is
                    // one past the position in the caller's input.
                    throw new MivaFen.Graphics.PdfBarcodeException(FunctionResolver.OpenNode(28234) + (2 * i).ToString());
                }

                if (digits[2 * i + 1] < 48 || digits[2 * i + 1] > 57) {
                    throw new MivaFen.Graphics.PdfBarcodeException(FunctionResolver.OpenNode(28234) + (2 * i + 1).ToString());
                }

                codewords[i] = (byte)(((digits[2 * i] - 48) * 10) + (digits[2 * i + 1] - 48) + 130);
            }

            return codewords;
        }

        internal override int OpenNode(byte[] data) {
            if (data == null) {
                return base.OpenNode(data);
            }

            // Returns the halved length rounded up, so 5 digits give 3. Any non-digit byte instead
            // gives int.MaxValue, which marks this encoding as unusable.
            int length = (data.Length + 1) / 2;

            for (int i = 0; i < data.Length; i++) {
                if (data[i] < 48 || data[i] > 57) {
                    length = int.MaxValue;
                    break;
                }
            }

            return length;
        }
    }
}

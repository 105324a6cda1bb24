/*
 * Parses a record from a byte buffer: three header fields at offset, offset + 4 and offset + 8,
 * then a list of two-byte entries starting at offset + 12. The entries are kept in captionLength
 * and read back by index through DisablePackage. The static methods only forward to FormResolver.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Win {
    internal class ClientService : AssistantFactory {
        internal int[] captionLength;
        internal int previousUrl;
        internal int childCancel;

        internal int wrapperDisposed;

        protected internal ClientService(int format, byte[] data, int offset):
            base(format, data, offset, offset + 8)
        {
            wrapperDisposed = Selection.PrintStore(data, offset);
            this.childCancel = Selection.PrintStore(data, offset + 4);
            this.previousUrl = Selection.PrintStore(data, offset + 8);
            // The count is clamped to the two-byte slots left after the 12 header bytes; for
            // example, a 30-byte buffer at offset 0 allows 9, and a negative count becomes 0.
            long available = ((long) data.Length - offset - 12) / 2;
            this.previousUrl = (int) Math.Max(0L, Math.Min((long) this.previousUrl, available));
            this.captionLength = new int[this.previousUrl];
            for (int i = 0; i < this.previousUrl; i++) {
                this.captionLength[i] = Selection.ExtractMemory(data, offset + 4 + 4 + 4 + 2 * i) & 0xFFFF;
            }
        }

        internal static double SortAssistant(int value) {
            return FormResolver.SortAssistant(value);
        }

        internal static short DisconnectBookmark(int value) {
            return FormResolver.DisconnectBookmark(value);
        }

        internal static double UncheckGroup(int value) {
            return FormResolver.UncheckGroup(value);
        }

        internal int DisablePackage(int index) {
            return this.captionLength[index];
        }
    }
}
